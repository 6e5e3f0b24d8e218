using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     A story quest's definition: its title and text, the icon of its HUD button, the character who gives it and its
    ///     acts (Order, made anew each time the quest begins).
    /// </summary>
    public class QuestData : ScriptableObject
    {
        public StringLocale Title;
        public StringLocale Description;
        public Sprite icon;
        public GameObject GiverPrefab;
        public QuestActionsOrder Order;
    }
}
