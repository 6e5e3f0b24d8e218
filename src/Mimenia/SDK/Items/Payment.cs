using System;
using System.Collections.Generic;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     Payments with the player's items, and shortages bought with gems (the bank currency).
    /// </summary>
    public static class Payment
    {
        public delegate void EventHandler();

        /// <summary>Whether the player has paid real money; only a real-money purchase sets it</summary>
        public static bool DidPaid;

        /// <summary>Takes the items and runs onAccepted; when the player is short of them, takes nothing and runs onDeclined</summary>
        public static void Pay(IList<Item> _items, StatisticTag _tag, EventHandler _onAccepted, EventHandler _onDeclined = null,
            GameObject ViewGameObject = null)
        {
            // RemoveItems checks the whole list first, so a shortage takes nothing.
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

        /// <summary>Pays the items, as Pay of a list</summary>
        public static void Pay(Item[] _items, StatisticTag _tag, EventHandler _onAccepted, EventHandler _onDeclined = null,
            GameObject target = null)
        {
            Pay((IList<Item>)_items, _tag, _onAccepted, _onDeclined, target);
        }

        /// <summary>Pays one item, as Pay of a list</summary>
        public static void Pay(Item _item, StatisticTag _tag, EventHandler _onAccepted, EventHandler _onDeclined = null,
            GameObject viewObject = null)
        {
            Pay(new List<Item> { _item }, _tag, _onAccepted, _onDeclined, viewObject);
        }

        /// <summary>Pays one item, as Pay of a list, for the reason given</summary>
        public static void Pay(Item _item, EventHandler _onAccepted, EventHandler _onDeclined, GameObject _viewObject, string _reason)
        {
            Pay(_item, StatisticTag.DEFAULT, _onAccepted, _onDeclined, _viewObject);
        }

        /// <summary>Gems for an amount: its worth (BasicPrice × count) over one gem's BasicPrice, rounded up, at least 1</summary>
        public static int GetHardPrice(Item _item)
        {
            if (_item == null || _item.Count <= 0)
            {
                return 0;
            }
            // Kept at least 1 so the division never divides by zero.
            long _gemWorth = Math.Max(1, ItemDatabase.instance[ItemDatabase.instance.bankCurrencyId].BasicPrice);
            long _worth = _item.Data.BasicPrice * _item.Count;
            // Adding gemWorth − 1 rounds up, e.g. worth 250 at a gem worth 100 gives (250 + 99) /
            // 100 = 3.
            return (int)Math.Max(1, (_worth + _gemWorth - 1) / _gemWorth);
        }

        /// <summary>Buys what the player lacks of the item with gems, then runs onDone; does nothing when the gems are short</summary>
        public static void FastPurchaseShortage(Item _item, StatisticTag _tag, EventHandler _onDone, GameObject _source)
        {
            BuyShortage(new List<Item> { _item }, _tag, _onDone, _source);
        }

        /// <summary>Buys what the player lacks of the items with gems, then runs onDone; does nothing when the gems are short</summary>
        public static void PurchaseShortage(List<Item> _items, StatisticTag _tag, EventHandler _onDone)
        {
            BuyShortage(_items, _tag, _onDone, null);
        }

        private static void BuyShortage(IList<Item> _items, StatisticTag _tag, EventHandler _onDone, GameObject _source)
        {
            var _inventory = Player.Current.Items;
            int _gemsId = ItemDatabase.instance.bankCurrencyId;
            var _shortage = new List<Item>();
            int _price = 0;
            foreach (var _item in _items)
            {
                // Needed minus held, e.g. need 10 and have 4 means buying 6; enough means nothing
                // to buy.
                long _lack = _item.Count - _inventory.ItemCount(_item.id);
                if (_lack <= 0)
                {
                    continue;
                }
                // Gems can't be bought with gems: a gem shortage ends the purchase, taking nothing
                // and running nothing.
                if (_item.id == _gemsId)
                {
                    return;
                }
                var _bought = new Item(_item.id, _lack);
                _shortage.Add(_bought);
                // Each item is rounded up on its own, so the sum can exceed one rounding of the
                // whole.
                _price += GetHardPrice(_bought);
            }
            // Gems are taken before anything is given; at price 0 nothing is taken and onDone
            // still runs.
            if (_price > 0 && !_inventory.RemoveItems(new List<Item> { new Item(_gemsId, _price) }, _source, _tag))
            {
                return;
            }
            // Purchase skips the storage check, so bought items go in even past capacity.
            _inventory.AddItems(_shortage, _source, _tag, ProcessMethod.Purchase);
            if (_onDone != null)
            {
                _onDone();
            }
        }
    }
}
