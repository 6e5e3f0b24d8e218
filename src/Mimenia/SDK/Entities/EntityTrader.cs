using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The festival's trader on the map: a tap opens its window. It sells the festival manager's goods at its prices and
    ///     keeps the sell boxes: goods loaded from the storage are sold in the festival's sale, and once the sale is over a
    ///     box holds the coins they fetched until the player takes them. The boxes are saved with it.
    /// </summary>
    public class EntityTrader : Festival
    {
        /// <summary>A good of the festival manager as the trader offers it</summary>
        public class ItemFlagged : Item
        {
            public readonly FestivalManager.ItemFlagged Good;

            public ItemFlagged(FestivalManager.ItemFlagged _good) : base(_good)
            {
                Good = _good;
            }

            public bool IsBought
            {
                get { return Good.IsBought; }
            }
        }

        private Item[] boxes;

        private static FestivalManager Manager
        {
            get { return FestivalManager.Instance; }
        }

        private static int CoinsId
        {
            get { return ItemDatabase.instance.basicCurrencyId; }
        }

        public List<ItemFlagged> Goods
        {
            get { return Manager.Items.ConvertAll(g => new ItemFlagged(g)); }
        }

        public int BoxCount
        {
            get { return boxes.Length; }
        }

        protected override void Init()
        {
            base.Init();
            boxes = new Item[Manager.MaxBuyItemsCount];
            GetData<ComponentMapObjectData>().OnSelectFirst += s => WindowBase.Open<UINewFestivalInterface>(this) != null;
        }

        public Item GetBuyPrice(Item _item)
        {
            return Manager.GetBuyPrice(_item);
        }

        public Item GetSellPrice(Item _item)
        {
            return Manager.GetSellPrice(_item);
        }

        public bool Buy(ItemFlagged _item)
        {
            return Manager.Buy(_item.Good);
        }

        /// <summary>The goods in the box, or the coins they fetched once the sale is over; null when it is empty</summary>
        public Item Box(int _index)
        {
            if (boxes[_index] != null && boxes[_index].id != CoinsId && !GotJob())
            {
                boxes[_index] = new Item(CoinsId, GetSellPrice(boxes[_index]).Count);
            }
            return boxes[_index];
        }

        /// <summary>Goods of the storage go into an empty box and on sale; false when the box is taken or the player lacks them</summary>
        public bool Load(Item _item, int _index)
        {
            if (boxes[_index] != null || !Manager.Sell(new[] { _item }))
            {
                return false;
            }
            boxes[_index] = _item;
            return true;
        }

        /// <summary>What a box holds, its goods or its coins, goes to the player and the box is emptied</summary>
        public bool GetReward(Item _item)
        {
            int _index = Array.IndexOf(boxes, _item);
            if (_index < 0 || !Manager.GetReward(_item))
            {
                return false;
            }
            Manager.RewardCount -= (int)(_item.id == CoinsId ? _item.Count : GetSellPrice(_item).Count);
            boxes[_index] = null;
            return true;
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            var _boxes = new JsonArray();
            for (int i = 0; i < boxes.Length; i++)
            {
                if (boxes[i] != null)
                {
                    var _box = boxes[i].Serialize();
                    _box.Add("x", i);
                    _boxes.Add(_box);
                }
            }
            _json.Add("bx", _boxes);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            foreach (JsonObject _box in JSONHelper.Get(_data, "bx", new JsonArray()))
            {
                boxes[JSONHelper.Get(_box, "x", 0)] = new Item(_box);
            }
        }
    }
}
