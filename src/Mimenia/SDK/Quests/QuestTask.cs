/*
 * Represents a quest requirement for a count of one item, identified by an ID that is resolved
 * through the item database. Depending on the task type, progress is either stored on the task or
 * read live from QuestConnections.
 */
using System;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.Quests
{
    [Serializable]
    public class QuestTask
    {
        public QuestTaskType type;

        [TypeSwitch(typeof(ItemDatabase))]
        public int itemID;

        /// <summary>
        /// Not serialized, so stored progress starts at zero again after deserialization.
        /// </summary>
        [NonSerialized]
        protected int _progress;

        public int itemCount = 1;

        public QuestTask() { }

        public QuestTask(int _itemId, int _count)
        {
            itemID = _itemId;
            itemCount = _count;

            // The other constructors chain here, so every task built from an item or an ID gets
            // the Items_Get type.
            type = QuestTaskType.Items_Get;
        }

        public QuestTask(Item _item) : this(_item.id, (int)_item.Count) { }

        public QuestTask(ItemData _item, int _count) : this(_item.id, _count) { }

        public ItemData Data { get { return ItemDatabase.instance[itemID]; } }

        /// <summary>
        /// Each read builds a new Item from the database entry.
        /// </summary>
        public Item Item { get { return new Item(Data, itemCount); } }

        public int progress
        {
            get
            {
                // Progress is returned from the stored field or recomputed by QuestConnections on
                // every read.
                if (QuestConnections.NeedSaveProgress(type))
                {
                    return _progress;
                }
                else
                {
                    return QuestConnections.GetTaskProgress(this);
                }
            }

            set
            {
                // For computed types, writes are silently ignored.
                if (QuestConnections.NeedSaveProgress(type))
                {
                    _progress = value;
                }
            }
        }

        public override string ToString()
        {
            return type + ", need " + ItemDatabase.instance[itemID].name + " x " + itemCount + ". Progress: " + progress;
        }

        public static explicit operator Item(QuestTask _info)
        {
            // A null task casts to a null item instead of throwing.
            if (_info == null)
                return null;

            return new Item(_info.itemID, _info.itemCount);
        }
    }
}
