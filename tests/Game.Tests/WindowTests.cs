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

    [Fact]
    public void StorageListsTheItemsAndSellingOneTakesItAndPaysCoins()
    {
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/storageButton"));
        EngineLoop.Run(0.5f);
        var storage = Ui.Window<UINewStorage>();
        Assert.True(storage.IsOpened);
        var cells = storage.GetComponentsInChildren<StorageItem>();
        Assert.Equal(2, cells.Length);
        Assert.Contains(": \"" + Ui.Items.ItemCount(Wheat) + "\"", GameHost.Screen());

        int wheat = Ui.Items.ItemCount(Wheat), coins = (int)Ui.Items.Coins.Count;
        Assert.True(Ui.Click(cells[0]));
        var sale = Ui.Window<UISaleItem>();
        Assert.True(sale.IsOpened);
        Assert.False(storage.IsOpened);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(sale, "saleButton")));

        int sold = wheat - Ui.Items.ItemCount(Wheat);
        Assert.True(sold > 0);
        Assert.Equal(coins + sold * ItemDatabase.instance[Wheat].BasicPrice, Ui.Items.Coins.Count);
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
        dialog.Set(need, () => result = "paid", () => result = "declined", "build_title", "build_text", StatisticTag.REPAIR, null);
        Assert.True(dialog.IsOpened);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(dialog, "okButton")));
        Assert.Equal("paid", result);
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        Assert.False(dialog.IsOpened);

        result = null;
        UINeedItem.Show(new List<Item> { new Item(Bread, 1) }, "build_title", StatisticTag.REPAIR, null);
        var needItem = Ui.Window<UINeedItem>();
        Assert.True(needItem.IsOpened);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(needItem, "okButton")));
        Assert.Equal(0, Ui.Items.ItemCount(Bread));

        dialog = WindowBase.Open<UIDefaultNeedItem>();
        dialog.Set(new List<Item> { new Item(Bread, 1) }, () => result = "paid", () => result = "declined", "build_title", "build_text", StatisticTag.REPAIR, null);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(dialog, "okButton")));
        Assert.Equal("declined", result);
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void ATapWhileAWindowIsOpenClosesItUnlessTheWindowKeepsTheTapsFromTheBack()
    {
        var centre = Player.Current.Entities.GetEntityByID((ushort)131).ViewObjectPosition;
        Ui.Tap(centre);
        var window = Ui.Window<UITouristCenter>();
        Assert.True(window.IsOpened);
        Ui.Tap(centre);
        Assert.False(window.IsOpened);

        var levelUp = WindowBase.Open<UILevelUpInterface>();
        Ui.Tap(centre);
        Assert.True(levelUp.IsOpened);
        Assert.False(window.IsOpened);
    }
}
