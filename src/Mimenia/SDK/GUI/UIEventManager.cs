using System;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     The UI's drag events (a recipe dragged out of a feed window, an order dragged from the mobs menu) and the HUD hidden.
    /// </summary>
    public static class UIEventManager
    {
        public static event Action<int> onReciepeDragStart;
        public static event Action onReciepeDragEnd;

        /// <summary>Hides the HUD, or shows it again as the open windows let it</summary>
        public static void SetUIHidden(bool _hidden, object _arg)
        {
            GUIManager.Instance.MainUIHidden = _hidden;
            GUIManager.Instance.RefreshMainInterface();
        }

        internal static void ReciepeDragStart(int _itemId)
        {
            if (onReciepeDragStart != null)
            {
                onReciepeDragStart(_itemId);
            }
        }

        internal static void ReciepeDragEnd()
        {
            if (onReciepeDragEnd != null)
            {
                onReciepeDragEnd();
            }
        }
    }
}
