using System;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The tourist centre: its transport brings tourists in turn (a job of its recipe), as many as its arrive stat, up to
    ///     its capacity; both stats are raised by paid upgrades. Works from the level of its entry; keeps the stats' levels
    ///     in the player's data.
    /// </summary>
    public class EntityTouristController : EntityBase
    {
        /// <summary>A stat of the centre: its value at its level (entry value "key": values by level, "key_price": coins by
        ///     level)</summary>
        public class Stat
        {
            private readonly EntityData data;
            private readonly string key;
            public int Level;

            public Stat(EntityData _data, string _key)
            {
                data = _data;
                key = _key;
            }

            private int At(string _key, int _level)
            {
                return int.Parse(data.GetValue(_key, "0").Split(',')[_level]);
            }

            public int Value
            {
                get { return At(key, Level); }
            }

            public bool CanUpgrade
            {
                get { return Level < data.GetValue(key, "").Split(',').Length - 1; }
            }

            /// <summary>Asks to pay the next level's price; paying raises the stat</summary>
            public void TryUpgradeDialog(StatisticTag _tag, GameObject _source, object _a, object _b, DisplayType _display, string _key)
            {
                if (!CanUpgrade)
                {
                    return;
                }
                var _price = new Item(ItemDatabase.instance.basicCurrencyId, At(key + "_price", Level));
                UIDialog.Show(Language.Get("upgrade_" + _key), new UIDialog.Label(Language.Get("upgrade_" + _key + "_text", At(key, Level + 1).ToString())),
                    new UIDialog.ButtonConfirm(() => Payment.Pay(_price, _tag, () => Level++, null, _source), false, _price));
            }
        }

        public Stat Capacity { get; private set; }
        public Stat SpawnCount { get; private set; }
        public ComponentJobQueueData Job { get; private set; }

        public static EntityTouristController Current
        {
            get { return Player.Current.Entities.GetEntity<EntityTouristController>(); }
        }

        public bool IsRepaired
        {
            get { return Player.level >= EntityData.GetValue("level", 1); }
        }

        protected override void Init()
        {
            Capacity = new Stat(EntityData, "capacity");
            SpawnCount = new Stat(EntityData, "arrive");
            Job = GetData<ComponentJobQueueData>();
            Job.OnProduceFinish += (_data, _job) =>
            {
                if (!Player)
                {
                    return; // the entity of a game that has ended
                }
                Job.ClaimDropAll(true);
                TouristSpawner.Instance.Spawn(this);
                Job.AddJob(_job.Recipe);
            };
            GetData<ComponentMapObjectData>().OnSelectFirst += _selected =>
            {
                if (_selected && !IsRepaired)
                {
                    SoaringText.instance.Init(EntityData.GetValue("level", 1));
                }
                return !IsRepaired;
            };
        }

        /// <summary>The transport runs from the start</summary>
        public override void Start()
        {
            if (!Job.GotJob())
            {
                Job.AddJob(Job.Settings.RecipeList[0]);
            }
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            _json.Add("c", Capacity.Level);
            _json.Add("a", SpawnCount.Level);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            Capacity.Level = JSONHelper.Get(_data, "c", 0);
            SpawnCount.Level = JSONHelper.Get(_data, "a", 0);
        }
    }
}
