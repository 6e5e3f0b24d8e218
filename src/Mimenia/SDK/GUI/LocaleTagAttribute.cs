using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     Marks a string field that holds a locale tag (a key of Language).
    /// </summary>
    public class LocaleTagAttribute : PropertyAttribute
    {
    }
}
