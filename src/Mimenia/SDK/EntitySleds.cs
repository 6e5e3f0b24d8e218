using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;

namespace Mimenia.SDK
{
    /// <summary>
    ///     Santa's sleigh on the island: it comes loaded with the gifts its entry names (value "rewards": item ids, one of
    ///     each), which a tap on it collects when the storage takes them all; the gifts still on it are kept in the profile.
    /// </summary>
    public class EntitySleds : EntityBase
    {
        public readonly List<Item> Rewards = new List<Item>();

        /// <summary>The gifts are about to be collected</summary>
        public event Action OnBeforeCollectReward;

        /// <summary>The collecting ended: true when the gifts were taken</summary>
        public event Action<bool> OnCollectReward;

        /// <summary>The sleigh of the view, its tappable part; null without a view</summary>
        public Sleds Vehicle
        {
            get { return GetViewComponent<Sleds>(); }
        }

        protected override void Init()
        {
            // Empty parts are dropped, so a missing or empty value gives no gifts; each id gives
            // one item.
            foreach (var _id in EntityData.GetValue("rewards", "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                Rewards.Add(new Item(int.Parse(_id), 1));
            }
            GetData<ComponentMapObjectData>().OnSelectFirst += Collect;
        }

        /// <summary>A tap collects the gifts on it; with none the tap goes on</summary>
        private bool Collect(bool _selected)
        {
            if (Rewards.Count == 0)
            {
                return false;
            }
            OnBeforeCollectReward.Execute();
            // All or nothing: Reject checks the whole load first, so a full storage keeps every
            // gift on the sleigh.
            bool _collected = Player.Items.CanAddItems(Rewards, ProcessMethod.Reject) && Player.Items.AddItems(Rewards, ViewGameObject, StatisticTag.DEFAULT);
            if (_collected)
            {
                Rewards.Clear();
            }
            // Fired whether or not the gifts were taken; the tap is used up either way.
            OnCollectReward.Execute(_collected);
            return true;
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            var _rewards = new JsonArray();
            _rewards.AddRange(Rewards.ConvertAll(r => r.Serialize()));
            _json.Add("r", _rewards);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            // The saved gifts replace those Init read from the entry, so collected gifts don't
            // return on load.
            Rewards.Clear();
            foreach (JsonObject _reward in JSONHelper.Get(_data, "r", new JsonArray()))
            {
                Rewards.Add(new Item(_reward));
            }
        }
    }
}
