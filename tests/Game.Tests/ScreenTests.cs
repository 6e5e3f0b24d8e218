/*
 * Checks single windows and the command host directly, outside a full play flow. Each test opens a
 * window through its static Show or Open call, clicks its buttons through the Ui helpers, and
 * reads item counts or the printed screen. The last test feeds GameHost's private Run loop a
 * script through swapped console streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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

    [Fact]
    public void TapJoyCreditsItsGemsOnceAndOnlyOnTheRewardButton()
    {
        var tapJoy = Ui.Window<UITapJoy>();
        long gems = Ui.Items.Gems.Count;
        // Closing the window credits nothing, so the gem count is unchanged.
        tapJoy.Show(3);
        Ui.Click(tapJoy.CloseButton);
        Assert.Equal(gems, Ui.Items.Gems.Count);

        // Shown twice before the claim, the window still pays 3 gems once, then closes.
        tapJoy.Show(3);
        tapJoy.Show(3);
        Ui.Click(tapJoy.GetRewardButton);
        Assert.Equal(gems + 3, Ui.Items.Gems.Count);
        Assert.False(tapJoy.IsOpened);
    }

    [Fact]
    public void LastSeedRunsTheChosenAction()
    {
        string chosen = null;
        // The first callback is for yes and the second for no. Clicking "noButton" runs only the
        // second and closes the window.
        UILastSeed.Show(() => chosen = "ok", () => chosen = "no", new List<Item> { new Item(Wheat, 1) });
        var window = Ui.Window<UILastSeed>();
        Assert.True(window.IsOpened);
        Assert.True(Ui.Click(Ui.Field<Button>(window, "noButton")));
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
        long gems = Ui.Items.Gems.Count;
        // The price is read before buying, so the gem drop can be checked against it.
        int price = Payment.GetHardPrice(new Item(Bread, 1));

        Assert.True(Ui.Click(Ui.Field<Button>(cell, "buyItemButton")));
        // Buying the missing bread adds it and costs its gem price. Ok then runs the accept
        // callback, which uses up the bread.
        Assert.Equal(1, Ui.Items.ItemCount(Bread));
        Assert.Equal(gems - price, Ui.Items.Gems.Count);

        Assert.True(Ui.Click(Ui.Field<Button>(dialog, "okButton")));
        Assert.True(accepted);
        Assert.Equal(0, Ui.Items.ItemCount(Bread));
    }

    [Fact]
    public void RepairDialogRunsTheUpgradeOnOk()
    {
        bool upgraded = false;
        UIRepairShip.Show(new List<Item> { new Item(Wheat, 1) }, () => upgraded = true, StatisticTag.REPAIR, null);
        var window = Ui.Window<UIRepairShip>();
        Assert.True(window.IsOpened);
        Assert.Contains("\"Repair the ship\"", GameHost.Screen());
        Assert.True(Ui.Click(Ui.Field<Button>(window, "okButton")));
        Assert.True(upgraded);
        Assert.False(window.IsOpened);
    }

    [Fact]
    public void StorageTabsSwitchTheListedCategoryAndExtendOpensItsWindow()
    {
        Ui.Items.AddItem(Bread, 2);
        UINewStorage.Show();
        EngineLoop.Run(0.5f);
        var storage = Ui.Window<UINewStorage>();
        // With two bread added, the first tab lists three storage items and TabItem1 lists one.
        Assert.Equal(3, storage.GetComponentsInChildren<StorageItem>().Length);

        Assert.True(GameHost.Click("GUIManager/UINewStorage/tabs/TabItem1"));
        EngineLoop.Run(0.5f);
        Assert.Single(storage.GetComponentsInChildren<StorageItem>());

        // Extend closes the storage window and opens the extend-storage window in its place.
        Assert.True(Ui.Click(Ui.Field<Button>(storage, "extendButton")));
        Assert.False(storage.IsOpened);
        Assert.True(Ui.Window<UIExtendStorageInterface>().IsOpened);
    }

    [Fact]
    public void TheMapLeavesOutWhatLiesBehindTheCamera()
    {
        var camera = GameCamera.CameraActive.transform;
        // Places a collider five units behind the camera along its forward axis. The name is
        // matched with spaces around it, so only an entry named exactly "behind" counts.
        new GameObject("behind", typeof(BoxCollider)).transform.position = camera.position - camera.forward * 5f;
        Assert.DoesNotContain("  behind ", GameHost.Screen());
    }

    [Fact]
    public void ALineShortOfItsArgumentsIsAnsweredAndTheHostRunsOn()
    {
        var input = Console.In;
        var output = Console.Out;
        var printed = new StringWriter();
        // "click" has no target, and "wait" and "tap 5 x" are malformed; "quit" ends the loop
        // after all three have been answered.
        Console.SetIn(new StringReader("click\nwait\ntap 5 x\nquit\n"));
        Console.SetOut(printed);
        try
        {
            // Run is private and static, so it is found and called by reflection.
            typeof(GameHost).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }
        finally
        {
            // The finally block restores the real console streams even if Run throws, so later
            // tests do not write into this reader and writer.
            Console.SetIn(input);
            Console.SetOut(output);
        }
        // Trimming and removing carriage returns makes the check independent of the platform's
        // line endings.
        Assert.Equal("nothing to click at \nbad line: wait\nbad line: tap 5 x", printed.ToString().Trim().Replace("\r", ""));
    }
}
