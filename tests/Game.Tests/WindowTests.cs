using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class WindowTests
{
    const int Wheat = 4, Bread = 6;

    public WindowTests(GameFixture _game)
    {
        _game.FreshStart();
    }

    static PlayerItems Items
    {
        get { return Player.Current.Items; }
    }

    static T Window<T>() where T : WindowBase
    {
        return GUIManager.Instance.GetWindow<T>();
    }

    static bool Click(Component _target)
    {
        return GameHost.Click(GameHost.PathOf(_target.transform));
    }

    static T Field<T>(object _owner, string _name)
    {
        var field = _owner.GetType().GetField(_name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
            ?? _owner.GetType().BaseType.GetField(_name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
        return (T)field.GetValue(_owner);
    }

    [Fact]
    public void StorageListsTheItemsAndSellingOneTakesItAndPaysCoins()
    {
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/storageButton"));
        EngineLoop.Run(0.5f);
        var storage = Window<UINewStorage>();
        Assert.True(storage.IsOpened);
        var cells = storage.GetComponentsInChildren<StorageItem>();
        Assert.Single(cells);
        Assert.Contains(": \"" + Items.ItemCount(Wheat) + "\"", GameHost.Screen());

        int wheat = Items.ItemCount(Wheat), coins = (int)Items.Coins.Count;
        Assert.True(Click(cells[0]));
        var sale = Window<UISaleItem>();
        Assert.True(sale.IsOpened);
        Assert.False(storage.IsOpened);
        Assert.True(Click(Field<UnityEngine.UI.Button>(sale, "saleButton")));

        int sold = wheat - Items.ItemCount(Wheat);
        Assert.True(sold > 0);
        Assert.Equal(coins + sold * ItemDatabase.instance[Wheat].BasicPrice, Items.Coins.Count);
        Assert.False(sale.IsOpened);
        Assert.True(storage.IsOpened);
    }

    [Fact]
    public void NeedItemDialogPaysWhenThePlayerHasTheItemsAndDeclinesWhenShort()
    {
        string result = null;
        var need = new List<Item> { new Item(Wheat, 2) };
        var dialog = WindowBase.Open<UIDefaultNeedItem>();
        dialog.Set(need, () => result = "paid", () => result = "declined", "build_title", "build_text", StatisticTag.REPAIR, null);
        Assert.True(dialog.IsOpened);
        Assert.True(Click(Field<UnityEngine.UI.Button>(dialog, "okButton")));
        Assert.Equal("paid", result);
        Assert.Equal(1, Items.ItemCount(Wheat));
        Assert.False(dialog.IsOpened);

        result = null;
        UINeedItem.Show(new List<Item> { new Item(Bread, 1) }, "build_title", StatisticTag.REPAIR, null);
        var needItem = Window<UINeedItem>();
        Assert.True(needItem.IsOpened);
        Assert.True(Click(Field<UnityEngine.UI.Button>(needItem, "okButton")));
        Assert.Equal(0, Items.ItemCount(Bread));

        dialog = WindowBase.Open<UIDefaultNeedItem>();
        dialog.Set(new List<Item> { new Item(Bread, 1) }, () => result = "paid", () => result = "declined", "build_title", "build_text", StatisticTag.REPAIR, null);
        Assert.True(Click(Field<UnityEngine.UI.Button>(dialog, "okButton")));
        Assert.Equal("declined", result);
        Assert.Equal(1, Items.ItemCount(Wheat));
    }
}
