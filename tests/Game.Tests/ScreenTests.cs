using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class ScreenTests
{
    const int Wheat = 4, Bread = 6;

    public ScreenTests(GameFixture _game)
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
        for (var type = _owner.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(_name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (field != null)
                return (T)field.GetValue(_owner);
        }
        return default(T);
    }

    [Fact]
    public void TapJoyCreditsItsGemsOnceAndOnlyOnTheRewardButton()
    {
        var tapJoy = Window<UITapJoy>();
        long gems = Items.Gems.Count;
        tapJoy.Show(3);
        Click(tapJoy.CloseButton);
        Assert.Equal(gems, Items.Gems.Count);

        tapJoy.Show(3);
        tapJoy.Show(3);
        Click(tapJoy.GetRewardButton);
        Assert.Equal(gems + 3, Items.Gems.Count);
        Assert.False(tapJoy.IsOpened);
    }

    [Fact]
    public void LastSeedRunsTheChosenAction()
    {
        string chosen = null;
        UILastSeed.Show(() => chosen = "ok", () => chosen = "no", new List<Item> { new Item(Wheat, 1) });
        var window = Window<UILastSeed>();
        Assert.True(window.IsOpened);
        Assert.True(Click(Field<Button>(window, "noButton")));
        Assert.Equal("no", chosen);
        Assert.False(window.IsOpened);
    }

    [Fact]
    public void ANeedItemCellBuysTheShortageWithGems()
    {
        bool accepted = false;
        var dialog = WindowBase.Open<UIDefaultNeedItem>();
        dialog.Set(new List<Item> { new Item(Bread, 1) }, () => accepted = true, null, "build_title", "build_text", StatisticTag.REPAIR, null);
        var cell = dialog.GetComponentsInChildren<BuyItemPrefab>().Single();
        long gems = Items.Gems.Count;
        int price = Payment.GetHardPrice(new Item(Bread, 1));

        Assert.True(Click(Field<Button>(cell, "buyItemButton")));
        Assert.Equal(1, Items.ItemCount(Bread));
        Assert.Equal(gems - price, Items.Gems.Count);

        Assert.True(Click(Field<Button>(dialog, "okButton")));
        Assert.True(accepted);
        Assert.Equal(0, Items.ItemCount(Bread));
    }

    [Fact]
    public void RepairDialogRunsTheUpgradeOnOk()
    {
        bool upgraded = false;
        UIRepairShip.Show(new List<Item> { new Item(Wheat, 1) }, () => upgraded = true, StatisticTag.REPAIR, null);
        var window = Window<UIRepairShip>();
        Assert.True(window.IsOpened);
        Assert.Contains("\"Repair the ship\"", GameHost.Screen());
        Assert.True(Click(Field<Button>(window, "okButton")));
        Assert.True(upgraded);
        Assert.False(window.IsOpened);
    }

    [Fact]
    public void StorageTabsSwitchTheListedCategoryAndExtendOpensItsWindow()
    {
        Items.AddItem(Bread, 2);
        UINewStorage.Show();
        EngineLoop.Run(0.5f);
        var storage = Window<UINewStorage>();
        Assert.Equal(2, storage.GetComponentsInChildren<StorageItem>().Length);

        Assert.True(GameHost.Click("GUIManager/UINewStorage/tabs/TabItem1"));
        EngineLoop.Run(0.5f);
        Assert.Empty(storage.GetComponentsInChildren<StorageItem>());

        Assert.True(Click(Field<Button>(storage, "extendButton")));
        Assert.False(storage.IsOpened);
        Assert.True(Window<UIExtendStorageInterface>().IsOpened);
    }
}
