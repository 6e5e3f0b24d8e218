using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     A quest's definition asset (a window may name the quest it waits for).
    /// </summary>
    public class QuestData : ScriptableObject
    {
    }
}
