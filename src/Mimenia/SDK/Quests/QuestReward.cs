/*
 * Holds one quest reward as an item id, count, reward type and visibility. It builds Item and
 * ItemData views from the id and stores itself as a JSON object under the short keys t, i, c and
 * v.
 */
using Mimenia.SDK.Items;
using SimpleJSON;
using System;

namespace Mimenia.SDK.Quests
{
    [Serializable]
    public class QuestReward
    {
        public QuestRewardType type;
        public QuestRewardVisibility visibility;

        [TypeSwitch(typeof(ItemDatabase))]
        public int itemID;
        public int itemCount = 1;

        public QuestReward() { }

        /// <summary>
        /// The item constructors all end here and set the type to Items; the empty constructor
        /// keeps the enum defaults and a count of 1.
        /// </summary>
        public QuestReward(int _itemId, int _count)
        {
            itemID = _itemId;
            itemCount = _count;
            type = QuestRewardType.Items;
        }

        public QuestReward(Item _item) : this(_item.id, (int)_item.Count) { }

        public QuestReward(ItemData _item, int _count) : this(_item.id, _count) { }

        public ItemData Data
        {
            get { return ItemDatabase.instance[itemID]; }
        }

        public Item Item
        {
            // Each read builds a new Item, so changing it does not change this reward.
            get { return new Item(itemID, itemCount); }
        }

        public override string ToString()
        {
            return type + ", recieve " + ItemDatabase.instance[itemID].name + " x " + itemCount;
        }

        #region Serialization

        public virtual void Deserialize(JsonObject data)
        {
            if (data == null) return;

            // A missing key reads as 0, so an absent "c" gives a count of 0, not 1.
            type = (QuestRewardType)JSONHelper.Get(data, "t", (byte)0);
            itemID = JSONHelper.Get(data, "i", 0);
            itemCount = JSONHelper.Get(data, "c", 0);
            visibility = (QuestRewardVisibility)JSONHelper.Get(data, "v", (byte)0);
        }

        public virtual JsonObject Serialize()
        {
            JsonObject task = new JsonObject();

            task.Add("t", type);
            task.Add("i", itemID);
            task.Add("c", itemCount);
            task.Add("v", visibility);

            return task;
        }

        #endregion
    }
}
