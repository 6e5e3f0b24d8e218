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

        /// <summary>An order of the mobs menu is dragged: the mob of that index waits for it</summary>
        public static event Action<byte> onMobMenuDragStart;

        /// <summary>The order was dropped on the mob of that index</summary>
        public static Action<int> onUnitOrderComplete;

        /// <summary>The drag of the order ended on its mob</summary>
        public static Action onMobMenuDragEnd;

        internal static void MobMenuDragStart(byte _index)
        {
            onMobMenuDragStart.Execute(_index);
        }

        /// <summary>Hides the HUD, or shows it again as the open windows let it</summary>
        public static void SetUIHidden(bool _hidden, object _arg)
        {
            GUIManager.Instance.MainUIHidden = _hidden;
            GUIManager.Instance.RefreshMainInterface();
        }

        internal static void ReciepeDragStart(int _itemId)
        {
            onReciepeDragStart.Execute(_itemId);
        }

        internal static void ReciepeDragEnd()
        {
            onReciepeDragEnd.Execute();
        }
    }
}
