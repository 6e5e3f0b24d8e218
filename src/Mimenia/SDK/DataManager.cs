/*
 * On Awake it loads the item, entity, level and task databases from Resources into static fields
 * that other code reads. Each item and entity entry is pointed back at the database that holds it.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     Loads the game's databases from Resources and hands them out.
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        public static ItemDatabase items;
        public static EntityDatabase entities;
        public static PlayerExperience levelData;
        public static TaskDatabase tasks;

        /// <summary>
        /// The static fields stay null until this Awake has run, so code reading them has to run
        /// after it.
        /// </summary>
        private void Awake()
        {
            items = Resources.Load<ItemDatabase>("Items");
            foreach (var _entry in items.entries)
            {
                _entry.Owner = items;
            }
            entities = Resources.Load<EntityDatabase>("Entities");
            foreach (var _entry in entities.entries)
            {
                _entry.Owner = entities;
            }
            levelData = Resources.Load<PlayerExperience>("Levels");
            tasks = Resources.Load<TaskDatabase>("Tasks");
        }
    }
}
