using System;
using System.Collections.Generic;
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
