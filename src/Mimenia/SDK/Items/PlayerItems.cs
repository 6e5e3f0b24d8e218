using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     The player's inventory: item counts, their changes and events; saved with the profile.
    /// </summary>
    public class PlayerItems : PlayerStored
    {
        /// <summary>
        /// These hide PlayerStored's constants, naming this store in the profile.
        /// </summary>
        public new const string NameShort = "it";
        public new const string NameFull = "Items";

        /// <summary>Gains whose showing was put off: played later with EffectDelayExecute</summary>
        public class EffectStack
        {
            public List<OnItemUpdateStack> Stack = new List<OnItemUpdateStack>();
        }

        /// <summary>One gain to show: item, count, where it came from, how it shows, first item of that id</summary>
        public class OnItemUpdateStack
        {
            public OnItemUpdateStack(int _id, int _count, GameObject _object, DisplayType _type, bool _isFirstItem = false)
            {
                ID = _id;
                Count = _count;
                Object = _object;
                Type = _type;
                IsFirstItem = _isFirstItem;
            }

            public int ID { get; private set; }
            public int Count { get; set; }
            public GameObject Object { get; set; }
            public DisplayType Type { get; private set; }
            public bool IsFirstItem { get; private set; }
        }

        public delegate void ItemUpdatedEndHandler(int _id, int _count, GameObject _obj, DisplayType _type, bool _isFirst);

        public delegate void ItemUpdatedEndGlobalHandler(Player _player, int _id, int _count, GameObject _obj, DisplayType _type, bool _isFirst);

        /// <summary>Any change of a count: id, change, reason</summary>
        public event Action<int, int, StatisticTag> ItemsUpdatedEvent;

        /// <summary>A change of a count to show: id, change, source object, display, first item of that id</summary>
        public event ItemUpdatedEndHandler ItemUpdatedEventEnd;

        public static event ItemUpdatedEndGlobalHandler ItemUpdatedEventEndGlobal;

        /// <summary>A bundle of the bank was bought and granted</summary>
        public static event Action<VirtualGood> OnGlobalPurchased;

        /// <summary>
        /// Counts by item id; ItemCount reads an id never added as 0.
        /// </summary>
        private readonly Dictionary<int, long> counts = new Dictionary<int, long>();
        /// <summary>
        /// Capacity added by ExtendStorage, saved as "s".
        /// </summary>
        private long extended;
        private EffectStack delayed;

        public Item Coins
        {
            get { return Get(ItemDatabase.instance.basicCurrencyId); }
        }

        public Item Gems
        {
            get { return Get(ItemDatabase.instance.bankCurrencyId); }
        }

        public Item Experience
        {
            get { return Get(ItemDatabase.instance.expId); }
        }

        /// <summary>Storage capacity: how many items with weight the player can keep</summary>
        public long Size
        {
            // E.g. a storage size of 100 extended twice by a step of 20 gives 140.
            get { return ItemDatabase.instance.storageSize + extended; }
        }

        /// <summary>Raises the capacity by the database's step</summary>
        public void ExtendStorage()
        {
            extended += ItemDatabase.instance.storageExtendStep;
        }

        private Item Get(int _id)
        {
            // A new Item of the current count; changing it doesn't change the inventory.
            return new Item(_id, ItemCount(_id));
        }

        /// <summary>The player's count of the item of that name (null when no item has the name)</summary>
        public Item GetItem(string _name)
        {
            var _data = ItemDatabase.instance.GetItemDataByName(_name);
            return _data != null ? Get(_data.id) : null;
        }

        public int ItemCount(int _id)
        {
            long _count;
            return counts.TryGetValue(_id, out _count) ? (int)_count : 0;
        }

        /// <summary>How many items with weight the player keeps (weightless ones, like the currencies, don't fill the storage)</summary>
        public int totalCount()
        {
            long _total = 0;
            foreach (var _pair in counts)
            {
                // Ids missing from the database are skipped along with weightless ones.
                var _data = ItemDatabase.instance[_pair.Key];
                if (_data != null && !_data.Weightless)
                {
                    _total += _pair.Value;
                }
            }
            return (int)_total;
        }

        /// <summary>Every item type of the category with the player's count of it (0 when the player has none)</summary>
        public List<Item> GetItemTypesByCategory(ItemCategory _category)
        {
            var _result = new List<Item>();
            foreach (var _entry in ItemDatabase.instance.GetByCategory((byte)_category))
            {
                _result.Add(Get(_entry.id));
            }
            return _result;
        }

        /// <summary>How many of the count the player lacks</summary>
        public int NotEnought(int _id, int _count)
        {
            // E.g. needing 5 with 2 held lacks 3; with 7 held it lacks 0.
            return System.Math.Max(0, _count - ItemCount(_id));
        }

        /// <summary>What the player lacks of each of the items; those there are enough of are left out</summary>
        public Item[] NotEnought(Item[] _items)
        {
            return _items.Select(i => new Item(i.id, NotEnought(i.id, (int)i.Count))).Where(i => i.Count > 0).ToArray();
        }

        public bool AddItem(int _id, int _count, GameObject _source = null, StatisticTag _tag = StatisticTag.NONE,
            ProcessMethod _method = ProcessMethod.Reject, DisplayType _display = DisplayType.Automatic)
        {
            long _have = ItemCount(_id);
            // A change that would take the count below zero fails; only gains are checked against
            // the storage.
            if (_have + _count < 0 || _count > 0 && !CanAddItems(new[] { new Item(_id, _count) }, _method))
            {
                return false;
            }

            // The count is written before the events fire, so handlers read the new count.
            counts[_id] = _have + _count;
            if (ItemsUpdatedEvent != null)
            {
                ItemsUpdatedEvent(_id, _count, _tag);
            }
            if (_count > 0)
            {
                // Only gains are shown; the first-item flag is set when the player held none
                // before.
                ShowGain(_id, _count, _source, _display, _have == 0);
            }
            // Levels are checked only on exp gains of the current player.
            if (_id == ItemDatabase.instance.expId && _count > 0 && Player != null && Player.IsCurrent())
            {
                PlayerExperience.check();
            }
            return true;
        }

        /// <summary>Grants the current player the bank's bundle with this store id and adds it to the purchase history</summary>
        public static void purchase(string _productId)
        {
            var _good = BankBundles.getBySKU(_productId);
            if (_good == null)
            {
                Debug.LogError("Unknown bundle " + _productId);
                return;
            }
            // Purchase skips the storage check, so a bought bundle always goes in.
            Player.Current.Items.AddItem(_good.id, _good.amount, null, StatisticTag.NONE, ProcessMethod.Purchase);
            // The purchase history is updated after the grant.
            BankBundles.AddBuy(_productId);
            if (OnGlobalPurchased != null)
            {
                OnGlobalPurchased(_good);
            }
        }

        public bool AddItem(Item _item, GameObject _source, StatisticTag _tag, ProcessMethod _method)
        {
            return AddItem(_item.id, (int)_item.Count, _source, _tag, _method);
        }

        /// <summary>Adds the item unless Reject finds no room for it in the storage</summary>
        public bool AddItem(Item _item, GameObject _source, ProcessMethod _method)
        {
            return CanAddItems(new[] { _item }, _method) && AddItem(_item, _source, StatisticTag.DEFAULT, _method);
        }

        public bool CanAddItem(int _id, int _count)
        {
            return CanAddItems(new[] { new Item(_id, _count) }, ProcessMethod.Reject);
        }

        /// <summary>The items with the counts of one id summed, added to the list given (a new one when null)</summary>
        public static List<Item> AddItemsToListWithoutDuplicates(IList<Item> _source, List<Item> _target)
        {
            _target = _target ?? new List<Item>();
            foreach (var _item in _source)
            {
                // Matched by id; a match in the target is changed in place, while new ids go in as
                // copies.
                var _same = _target.Find(i => i.id == _item.id);
                if (_same != null)
                {
                    _same.Count += _item.Count;
                }
                else
                {
                    _target.Add(new Item(_item));
                }
            }
            return _target;
        }

        /// <summary>Gains from now on are kept, not shown, until EffectDelayEnd hands them over</summary>
        public void EffectDelayBegin()
        {
            // A fresh stack drops any gains kept by an earlier begin that was never ended.
            delayed = new EffectStack();
        }

        public EffectStack EffectDelayEnd()
        {
            // Ends the delay; with none begun, the stack handed back is empty.
            var _stack = delayed ?? new EffectStack();
            delayed = null;
            return _stack;
        }

        /// <summary>Shows the gains that were put off</summary>
        public void EffectDelayExecute(EffectStack _effects)
        {
            foreach (var _gain in _effects.Stack)
            {
                // Called while another delay is running, these are put onto that delay's stack.
                ShowGain(_gain.ID, _gain.Count, _gain.Object, _gain.Type, _gain.IsFirstItem);
            }
        }

        private void ShowGain(int _id, int _count, GameObject _source, DisplayType _display, bool _isFirst)
        {
            // While delaying, neither show event fires; ItemsUpdatedEvent in AddItem still fires
            // at once.
            if (delayed != null)
            {
                delayed.Stack.Add(new OnItemUpdateStack(_id, _count, _source, _display, _isFirst));
                return;
            }
            if (ItemUpdatedEventEnd != null)
            {
                ItemUpdatedEventEnd(_id, _count, _source, _display, _isFirst);
            }
            if (ItemUpdatedEventEndGlobal != null)
            {
                ItemUpdatedEventEndGlobal(Player, _id, _count, _source, _display, _isFirst);
            }
        }

        public bool AddItems(IList<Item> _items, GameObject _source = null, StatisticTag statisticTag = StatisticTag.NONE,
            ProcessMethod _method = ProcessMethod.Reject, DisplayType _display = DisplayType.Automatic)
        {
            bool _all = true;
            foreach (var _item in _items)
            {
                // &= doesn't short-circuit: every item is tried after a failure, so some may be
                // added while false is returned.
                _all &= AddItem(_item.id, (int)_item.Count, _source, statisticTag, _method, _display);
            }
            return _all;
        }

        /// <summary>Adds the items, as AddItems of a list</summary>
        public bool AddItems(Item[] _items, GameObject _source, StatisticTag tag)
        {
            return AddItems((IList<Item>)_items, _source, tag);
        }

        /// <summary>Whether the storage takes the items: Reject refuses what would overfill it, the other methods take all</summary>
        public bool CanAddItems(IList<Item> _items, ProcessMethod _method)
        {
            long _weight = 0;
            foreach (var _item in _items)
            {
                // Weightless items add nothing, e.g. 30 wood with 100 coins weighs 30.
                _weight += _item.Data.Weightless ? 0 : _item.Count;
            }
            // Reaching Size exactly still fits; only going over it is refused.
            return _method != ProcessMethod.Reject || totalCount() + _weight <= Size;
        }

        public bool RemoveItem(int _id, int _count)
        {
            // Fails without any change when the player holds too few.
            return CanRemoveItem(_id, _count) && AddItem(_id, -_count);
        }

        public bool RemoveItem(Item _item, GameObject _source, StatisticTag _tag)
        {
            return CanRemoveItem(_item.id, (int)_item.Count) && AddItem(_item.id, -(int)_item.Count, _source, _tag);
        }

        public bool RemoveItem(Item _item, int _count, GameObject _source)
        {
            return RemoveItem(new Item(_item.id, _count), _source, StatisticTag.DEFAULT);
        }

        public bool RemoveItem(Item _item, GameObject _source, string _reason)
        {
            return RemoveItem(_item, _source, StatisticTag.DEFAULT);
        }

        public bool CanRemoveItem(int _id, int _count)
        {
            return ItemCount(_id) >= _count;
        }

        public bool CanRemoveItem(Item _item)
        {
            return ItemCount(_item.id) >= _item.Count;
        }

        public bool CanRemoveItems(IList<Item> _items, int _multiplier = 1)
        {
            var _need = new Dictionary<int, long>();
            foreach (var _item in _items)
            {
                // Entries of one id are summed, then scaled, e.g. two entries of 3 at multiplier 2
                // need 6 + 6 = 12.
                _need[_item.id] = _need.GetOrDefault(_item.id) + _item.Count * _multiplier;
            }
            foreach (var _pair in _need)
            {
                if (ItemCount(_pair.Key) < _pair.Value)
                {
                    return false;
                }
            }
            return true;
        }

        public bool RemoveItems(IList<Item> _items, GameObject _source, StatisticTag _tag)
        {
            // Everything is checked first, with duplicates summed, so either all items are removed
            // or none.
            if (!CanRemoveItems(_items))
            {
                return false;
            }
            foreach (var _item in _items)
            {
                // Removals need no storage check, since only gains are checked.
                AddItem(_item.id, -(int)_item.Count, _source, _tag);
            }
            return true;
        }

        public override JsonObject Serialize()
        {
            var _list = new JsonArray(counts.Count);
            foreach (var _pair in counts)
            {
                _list.Add(new Item(_pair.Key, _pair.Value).Serialize());
            }
            var _result = new JsonObject();
            _result.Add("i", _list);
            // "i" holds the item list and "s" the storage extension.
            _result.Add("s", extended);
            return _result;
        }

        public override void Deserialize(JsonObject _data)
        {
            counts.Clear();
            extended = JSONHelper.Get(_data, "s", 0L);
            // No saved data means a new player, who gets the database's start items.
            if (_data == null)
            {
                foreach (var _item in ItemDatabase.instance.startItems)
                {
                    // Summed, so a start list that names an id twice gives the total.
                    counts[_item.id] = ItemCount(_item.id) + _item.Count;
                }
                return;
            }
            foreach (var _entry in JSONHelper.Get<JsonArray>(_data, "i", new JsonArray()))
            {
                var _item = new Item(_entry as JsonObject);
                // A saved id overwrites any earlier one; a repeated id keeps the last count.
                counts[_item.id] = _item.Count;
            }
        }
    }
}
