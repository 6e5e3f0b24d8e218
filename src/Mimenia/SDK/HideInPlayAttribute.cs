using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     Marks a field that the inspector hides while the game plays.
    /// </summary>
    public class HideInPlayAttribute : PropertyAttribute
    {
    }
}
