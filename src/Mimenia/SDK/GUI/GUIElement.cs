using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     Base of the GUI's elements of one kind: the open ones and the close event of the kind.
    /// </summary>
    public abstract class GUIElement<T> : MonoBehaviour where T : GUIElement<T>
    {
        public static event Action<T> OnClosed;

        public static List<T> Opened = new List<T>();

        protected static void CallClosed(T _element)
        {
            Opened.Remove(_element);
            if (OnClosed != null)
            {
                OnClosed(_element);
            }
        }
    }
}
