using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A cell of a GUIList.
    /// </summary>
    public abstract class GUIItem : MonoBehaviour
    {
        public static Color GoodColor = Color.green;
        public static Color BadColor = Color.red;

        public int index;
    }
}
