using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     All entity kinds of the game, and the database components and the window of each category, loaded by the DataManager.
    /// </summary>
    public class EntityDatabase : Database
    {
        [Serializable]
        public class CategorySettings
        {
            public EntityCategory category;
            public List<ScriptableObject> Components = new List<ScriptableObject>();

            /// <summary>The window that a tap on an entity of the category opens</summary>
            public TypeSerialized Window;
        }

        /// <summary>An entity that is locked until it is repaired</summary>
        public interface IUnlockable
        {
            bool IsRepaired { get; }

            /// <summary>The level from which it can be repaired</summary>
            int GetUnlockLevel();
        }

        /// <summary>What a level brings: new buildings, new items, more buildings of a kind, buildings now open to repair</summary>
        public class NewsReport
        {
            public class EntityCapacity
            {
                public EntityData Entity;
                public int Count;
            }

            public List<EntityData> NewEntities;
            public List<ItemData> NewReceipes;
            public List<EntityCapacity> IncreasedCapacity;
            public IEnumerable<EntityBase> Unlocked;
        }

        public List<CategorySettings> categorySettings = new List<CategorySettings>();

        public static EntityDatabase instance
        {
            get { return DataManager.entities; }
        }

        public new EntityData this[int _id]
        {
            get { return base[_id] as EntityData; }
        }

        /// <summary>The news of the level: kinds whose first shop pack opens at it, kinds with more packs from it, items whose
        /// recipe opens at it, and the player's locked entities that can be repaired from it</summary>
        public static NewsReport GetNews(int _level)
        {
            var _kinds = instance.entries.OfType<EntityData>().ToList();
            return new NewsReport
            {
                NewEntities = _kinds.Where(e => e.shopPacks.Length > 0 && e.shopPacks[0].level == _level).ToList(),
                IncreasedCapacity = _kinds.Select(e => new NewsReport.EntityCapacity { Entity = e, Count = e.shopPacks.Skip(1).Count(p => p.level == _level) })
                    .Where(c => c.Count > 0).ToList(),
                NewReceipes = ItemDatabase.instance.entries.OfType<ItemData>().Where(i => i.Recipe != null && i.Recipe.Level == _level).ToList(),
                Unlocked = Player.Current.Entities.GetEntities(e => e is IUnlockable && !((IUnlockable)e).IsRepaired && ((IUnlockable)e).GetUnlockLevel() == _level)
            };
        }

        public DatabaseEntry GetByName(string _name)
        {
            return entries.Find(e => e.name == _name);
        }

        public override string GetCategory(byte _index)
        {
            return ((EntityCategory)_index).ToString();
        }
    }
}
