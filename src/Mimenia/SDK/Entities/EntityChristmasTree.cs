using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The Christmas tree: decor hung on it (its recipes: the decor item taken, the joy items given) brings the player
    ///     joy; the joy a level needs raises the tree's level and readies its reward, which a tap collects into the storage.
    ///     A tap with no reward ready opens the decor window. Its level and a ready reward are saved with it.
    /// </summary>
    public class EntityChristmasTree : EntityBase
    {
        public event Action OnRewardReady;
        public event Action<Item[], int> OnBeforeRewardCollected;
        public event Action<Item[], int> OnRewardCollected;
        public event Action<int> OnLevelUp;
        public event Action OnProduceBegin;
        public event Action OnRequrementsUpdated;
        public event Action<bool> OnThisEntityDestroy;

        public int TreeLevel { get; private set; }
        public bool RewardReady { get; private set; }

        /// <summary>The item that is the player's joy</summary>
        public int JoyItemId
        {
            get { return EntityData.GetValue("joy", 0); }
        }

        /// <summary>The joy the next level takes: the entry's "need" for each level</summary>
        public int JoyNeeded
        {
            get { return EntityData.GetValue("need", 10) * (TreeLevel + 1); }
        }

        public Transform BubbleNode
        {
            get { return Bubbles.GetBubbleNode(ViewObjectTransform); }
        }

        /// <summary>The present boxes of the view, each for a kind of decor</summary>
        public IEnumerable<ChristmasTreePresent> Presents
        {
            get { return ViewObject != null ? ViewObject.GetComponentsInChildren<ChristmasTreePresent>(true) : new ChristmasTreePresent[0]; }
        }

        protected override void Init()
        {
            base.Init();
            GetData<ComponentMapObjectData>().OnSelectFirst += OnTap;
        }

        /// <summary>The tree takes decor while no reward waits</summary>
        public bool GotAvailiableSlot()
        {
            return !RewardReady;
        }

        private bool OnTap(bool _selected)
        {
            if (!CollectReward())
            {
                WindowBase.Open<UIChristmasTree>(this);
            }
            return true;
        }

        /// <summary>Takes the recipe's decor from the player and gives its joy; false when the tree or the player can't</summary>
        public bool Decorate(ItemCraftData _recipe)
        {
            if (_recipe == null || !GotAvailiableSlot() || !Player.Items.RemoveItem(_recipe.Item, ViewGameObject, StatisticTag.RECIPE))
            {
                return false;
            }
            Player.Items.AddItems(_recipe.Components, ViewGameObject, StatisticTag.RECIPE);
            OnProduceBegin?.Invoke();
            OnRequrementsUpdated?.Invoke();
            CheckLevel();
            return true;
        }

        /// <summary>Enough joy takes it, raises the level and readies the reward</summary>
        private void CheckLevel()
        {
            if (RewardReady || !Player.Items.RemoveItem(JoyItemId, JoyNeeded))
            {
                return;
            }
            TreeLevel++;
            RewardReady = true;
            OnLevelUp?.Invoke(TreeLevel);
            OnRewardReady?.Invoke();
            OnRequrementsUpdated?.Invoke();
        }

        /// <summary>The ready reward (the entry's "reward" item, "count" for each level) goes to the storage</summary>
        public bool CollectReward()
        {
            if (!RewardReady)
            {
                return false;
            }
            var _items = new[] { new Item(EntityData.GetValue("reward", 0), EntityData.GetValue("count", 1) * TreeLevel) };
            int _level = Mathf.Clamp(TreeLevel - 1, 0, 3);
            OnBeforeRewardCollected?.Invoke(_items, _level);
            Player.Items.AddItems(_items, ViewGameObject, StatisticTag.DEFAULT, ProcessMethod.NoCheck);
            RewardReady = false;
            OnRewardCollected?.Invoke(_items, _level);
            CheckLevel();
            return true;
        }

        public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
        {
            OnThisEntityDestroy?.Invoke(_isClearing);
            base.Destroy(_isClearing, _removeViewObject);
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            _json.Add("tl", TreeLevel);
            _json.Add("rr", RewardReady);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            TreeLevel = JSONHelper.Get(_data, "tl", 0);
            RewardReady = JSONHelper.Get(_data, "rr", false);
        }
    }
}
