using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
///     The festival window of a trader: the goods it sells (a tap buys one) and its sell boxes (empty: a tap picks goods
///     from the storage; goods: on sale, they can be unloaded; coins: a tap takes them), shown anew each second.
/// </summary>
public class UINewFestivalInterface : WindowBase
{
    [SerializeField]
    private GUIList goods;

    [SerializeField]
    private GUIList boxes;

    public EntityTrader Trader { get; private set; }

    public override bool Open(EntityBase _entity)
    {
        // An entity that is not an EntityTrader throws here.
        Trader = (EntityTrader)_entity;
        return base.Open(_entity);
    }

    public override void OnOpen()
    {
        Clocks.OnTick += Refresh;
        // The window subscribes before the first Refresh, and then shows anew on every tick while
        // it is open.
        Refresh();
    }

    public override void OnClose()
    {
        // Closing shares the unsubscribing with OnDestroy. Removing a handler that is not
        // subscribed does nothing, so closing and then destroying is harmless.
        OnDestroy();
    }

    /// <summary>A window destroyed while open (the game starts anew) stops showing</summary>
    private void OnDestroy()
    {
        Clocks.OnTick -= Refresh;
    }

    public void Refresh()
    {
        var _goods = Trader.Goods;
        for (int i = 0; i < _goods.Count; i++)
        {
            var _cell = (FestivalSellBoxItem)goods.getElement(i);
            _cell.Owner = this;
            _cell.ShowItem(_goods[i]);
        }
        goods.Clear(_goods.Count);
        for (int i = 0; i < Trader.BoxCount; i++)
        {
            var _box = (FestivalBoxItem)boxes.getElement(i);
            _box.Owner = this;
            var _item = Trader.Box(i);
            if (_item == null)
            {
                _box.ShowEmpty();
            }
            else if (_item.id == Player.Current.Items.Coins.id)
            {
                _box.ShowCoin(_item);
            }
            else
            {
                _box.ShowItem(_item);
            }
        }
    }

    /// <summary>The goods of the box at the index go back to the storage</summary>
    public void AddItem(Item _item, int _index)
    {
        Trader.GetReward(_item);
        Refresh();
    }

    /// <summary>Goods of the storage go into the box at the index</summary>
    public void Load(Item _item, int _index)
    {
        Trader.Load(_item, _index);
        Refresh();
    }
}
