using System;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     The orders board: its "orders" places hold orders made by its generator (the entry's values). An order whose items
    ///     the player has is sent: the items are taken, its reward paid, and the board's ship carries it for "time" seconds,
    ///     while the board sends nothing; a deleted order's place waits as long. Then a new order comes; gems end a wait at
    ///     once. Kept with the entity.
    /// </summary>
    public class EntityBoard : EntityBase
    {
        public event Action OnAvailable;
        public event Action<EntityBoard> OnGenerateTasks;
        public event Action<EntityBoard, QuestInfo> OnQuestComplete;

        public QuestInfo[] Tasks { get; private set; }

        /// <summary>The ship is at the board: no sent order is on its way</summary>
        public bool IsAvailable
        {
            // A sent order keeps the board unavailable until Refresh puts a new order in its place
            // once its wait has ended.
            get { return !Array.Exists(Tasks, q => q != null && q.state == QuestState.Complete); }
        }

        private int Delay
        {
            get { return EntityData.GetValue("time", 60); }
        }

        protected override void Init()
        {
            // The number of places is fixed here from "orders" (3 when unset). Deserialize fills
            // at most this many places.
            Tasks = new QuestInfo[EntityData.GetValue("orders", 3)];
        }

        public override void Start()
        {
            Refresh();
        }

        protected override void OnViewEnable()
        {
            Refresh();
            // Refresh runs once when the view shows and then on every tick. While the view is
            // hidden, nothing refreshes.
            Clocks.OnTick += Refresh;
        }

        protected override void OnViewDisable()
        {
            Clocks.OnTick -= Refresh;
        }

        /// <summary>Sends the order when its items are there (else a toast): its items are taken and its reward paid</summary>
        public bool TryCompleteQuest(QuestInfo _quest, GameObject _source)
        {
            // A time above 0 means the order has already been sent or deleted and is waiting, so
            // it cannot be sent again.
            if (!IsAvailable || _quest.time > 0)
            {
                return false;
            }
            if (!_quest.ready)
            {
                SoaringText.instance.Init("order_short");
                return false;
            }
            _quest.TryExchangeItems(() =>
            {
                _quest.SetComplete();
                // The time is an absolute Clocks time. For example, a Delay of 60 at Clocks.time
                // 1000 gives 1060.
                _quest.time = Clocks.time + Delay;
                OnQuestComplete.Execute(this, _quest);
            }, Player, _source);
            return true;
        }

        /// <summary>Deletes the order, when it may be skipped: its place waits for a new one</summary>
        public bool TryRejectQuest(QuestInfo _quest)
        {
            if (!_quest.IsSkipable || _quest.time > 0)
            {
                return false;
            }
            // The deleted order stays in its place with a wait set. Refresh replaces it once time
            // <= Clocks.time.
            _quest.time = Clocks.time + Delay;
            return true;
        }

        /// <summary>Gems end the order's wait at once</summary>
        public void SpeedUp(QuestInfo _quest)
        {
            Payment.Pay(new Item(ItemDatabase.instance.bankCurrencyId, GamePricing.SpeedUpPrice(_quest.type, _quest.time)), StatisticTag.SPEEDUP, () =>
            {
                // Setting the time to now makes the wait already over, so the Refresh below puts a
                // new order in the place at once.
                _quest.time = Clocks.time;
                Refresh();
            }, viewObject: ViewGameObject);
        }

        // A new order in each place that is empty or whose wait has ended; the ship back makes the board available
        private void Refresh()
        {
            // Availability is read before any place is renewed, so OnAvailable fires only when the
            // board goes from unavailable to available.
            bool _wasAvailable = IsAvailable, _changed = false;
            for (int _i = 0; _i < Tasks.Length; _i++)
            {
                var _quest = Tasks[_i];
                // A place is renewed when it is empty, or when it waits (time set, or sent) and
                // its end time has passed.
                if (_quest == null || ((_quest.time > 0 || _quest.state == QuestState.Complete) && _quest.time <= Clocks.time))
                {
                    Tasks[_i] = TaskDatabase.instance[EntityData.GetValue("generator", 0)].Generate();
                    _changed = true;
                }
            }
            // When nothing changed, no event fires, so ordinary ticks stay silent.
            if (!_changed)
            {
                return;
            }
            OnGenerateTasks.Execute(this);
            if (!_wasAvailable && IsAvailable)
            {
                OnAvailable.Execute();
            }
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            var _orders = new JsonArray();
            // Every place must hold an order here, or the lambda throws. Start's Refresh fills the
            // empty places.
            _orders.AddRange(Array.ConvertAll(Tasks, q => q.Serialize()));
            _json.Add("o", _orders);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            var _orders = JSONHelper.Get(_data, "o", new JsonArray());
            // Saved orders beyond the number of places are dropped. Places beyond the saved count
            // keep what they held.
            for (int _i = 0; _i < Tasks.Length && _i < _orders.Count; _i++)
            {
                Tasks[_i] = new QuestInfo();
                Tasks[_i].Deserialize((JsonObject)_orders[_i]);
            }
        }
    }
}
