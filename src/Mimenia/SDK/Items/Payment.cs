using System.Collections.Generic;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     Payments with the player's items.
    /// </summary>
    public static class Payment
    {
        public delegate void EventHandler();

        /// <summary>Takes the items and runs onAccepted; when the player is short of them, takes nothing and runs onDeclined</summary>
        public static void Pay(IList<Item> _items, StatisticTag _tag, EventHandler _onAccepted, EventHandler _onDeclined = null,
            GameObject ViewGameObject = null)
        {
            if (Player.Current.Items.RemoveItems(_items, ViewGameObject, _tag))
            {
                if (_onAccepted != null)
                {
                    _onAccepted();
                }
            }
            else if (_onDeclined != null)
            {
                _onDeclined();
            }
        }
    }
}
