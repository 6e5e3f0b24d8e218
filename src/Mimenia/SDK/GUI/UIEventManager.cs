using System;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     The UI's drag events: a recipe dragged out of a feed window, an order dragged from the mobs menu.
    /// </summary>
    public static class UIEventManager
    {
        public static event Action<int> onReciepeDragStart;
        public static event Action onReciepeDragEnd;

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
