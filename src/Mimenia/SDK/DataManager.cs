using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     Loads the game's databases from Resources and hands them out.
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        public static ItemDatabase items;
        public static PlayerExperience levelData;

        private void Awake()
        {
            items = Resources.Load<ItemDatabase>("Items");
            foreach (var _entry in items.entries)
            {
                _entry.Owner = items;
            }
            levelData = Resources.Load<PlayerExperience>("Levels");
        }
    }
}
