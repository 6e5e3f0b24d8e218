using System;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The port: its order (one of its recipes, in turn) asks for the recipe's items, one request per box on the quay,
    ///     each a quest of the citizens' quests (Player.Tasks) while the box waits; once every box is loaded the ship sails
    ///     for the recipe's time and comes back with the recipe's goods, which a tap on the port takes; then the next order
    ///     comes. The view (DeskShipController) shows the boxes and sends and summons the ship. Keeps the order, the loaded
    ///     boxes and the voyage in the player's data.
    /// </summary>
    public class EntityPort : EntityBase
    {
        /// <summary>A box's request: its quest, the items it asks for and whether they are loaded</summary>
        public class Request
        {
            public QuestInfo BaseQuest;
            public Item Item;
            public bool IsComplete;
        }

        public event Action OnShipSend;
        public event Action OnShipReturn;
        public event Action OnGotReward;
        public event Action OnRewardTaken;

        public Request[] Requests { get; private set; }

        public long NextArriveTime { get; set; }

        private ComponentJobQueueData job;
        private int order;

        public int Level
        {
            get { return EntityData.GetValue("level", 1); }
        }

        /// <summary>Whether the player's level lets the port work</summary>
        public bool IsAvailible
        {
            get { return Player.level >= Level; }
        }

        public FlyingShip Ship
        {
            get { return GetViewComponent<FlyingShip>(); }
        }

        protected override void Init()
        {
            NextArriveTime = -1;
            job = GetData<ComponentJobQueueData>();
            job.OnProduceFinish += (_data, _job) => OnShipReturn.Execute();
            GetData<ComponentMapObjectData>().OnSelectFirst += _selected =>
            {
                if (_selected && job.GotDrop())
                {
                    TakeReward();
                }
                else if (_selected)
                {
                    UISpeedUpPortInterface.Show(Ship);
                }
                return true;
            };
            SetOrder(0, 0);
        }

        private void SetOrder(int _order, int _loaded)
        {
            var _recipes = job.Settings.RecipeList;
            order = _order % _recipes.Count;
            var _items = _recipes[order].Components;
            Requests = new Request[_items.Count];
            for (int _i = 0; _i < _items.Count; _i++)
            {
                var _item = new Item(_items[_i].id, (int)_items[_i].Count);
                var _quest = new QuestInfo { questGiver = Giver, ID = (short)_i };
                _quest.tasks.Add(new QuestTask(_item));
                Requests[_i] = new Request { BaseQuest = _quest, Item = _item, IsComplete = (_loaded & (1 << _i)) != 0 };
            }
        }

        private byte Giver
        {
            get { return (byte)EntityData.id; }
        }

        /// <summary>The quests of the boxes still waiting are held in Player.Tasks: the ones held before a restart again, else new ones</summary>
        private void HoldQuests()
        {
            foreach (var _request in Requests)
            {
                var _held = Player.Tasks.ActiveQuests.Find(q => q.questGiver == Giver && q.ID == _request.BaseQuest.ID);
                if (_held != null)
                {
                    _request.BaseQuest = _held;
                }
                else if (!_request.IsComplete)
                {
                    Player.Tasks.AddQuest(_request.BaseQuest);
                }
            }
        }

        public override void Start()
        {
            HoldQuests();
        }

        public bool IsAllCompleted()
        {
            return Array.TrueForAll(Requests, r => r == null || r.IsComplete);
        }

        /// <summary>Sends the ship on its voyage when every box is loaded and the ship is in with no goods aboard</summary>
        public bool TrySendShip()
        {
            if (!IsAllCompleted() || job.GotJob() || job.GotDrop())
            {
                return false;
            }
            NextArriveTime = job.AddJob(job.Settings.RecipeList[order]).endingTime;
            OnShipSend.Execute();
            return true;
        }

        /// <summary>Sends the ship at once, as if every box were loaded</summary>
        public void ForceStart()
        {
            foreach (var _request in Requests)
            {
                if (!_request.IsComplete)
                {
                    Player.Tasks.QuestComplete(_request.BaseQuest);
                }
                _request.IsComplete = true;
            }
            TrySendShip();
        }

        /// <summary>The voyage's goods go to the player and the next order comes</summary>
        private void TakeReward()
        {
            job.ClaimDropAll(false, ViewGameObject);
            SetOrder(order + 1, 0);
            HoldQuests();
            OnRewardTaken.Execute();
            OnGotReward.Execute();
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            int _loaded = 0;
            for (int _i = 0; _i < Requests.Length; _i++)
            {
                _loaded |= Requests[_i].IsComplete ? 1 << _i : 0;
            }
            _json.Add("o", order);
            _json.Add("l", _loaded);
            _json.Add("t", NextArriveTime);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            SetOrder(JSONHelper.Get(_data, "o", 0), JSONHelper.Get(_data, "l", 0));
            NextArriveTime = JSONHelper.Get(_data, "t", -1L);
        }
    }
}
