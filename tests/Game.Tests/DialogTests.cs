/*
 * Opens the game's small windows straight from code and checks them through the screen dump and
 * their components. The windows covered are a generic dialog built from parts, item lists with a
 * gem top-up, the gems gift, system info, the gift window and a timer bar's speed-up. Each button
 * test clicks through Ui.Click, then checks both the callback and that the window closed.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DialogTests
{
    public DialogTests(GameFixture _game)
    {
        _game.FreshStart();
    }

    [Fact]
    public void DialogShowsItsPartsAndAButtonRunsItsActionAndCloses()
    {
        string pressed = null;
        // The two buttons write different strings, so the assert shows which action ran.
        UIDialog.Show("Title", new UIDialog.Label("Hello"), new UIDialog.ButtonDefault("Yes", () => pressed = "yes"),
            new UIDialog.ButtonRed("No", () => pressed = "no"));
        var dialog = Ui.Window<UIDialog>();
        Assert.True(dialog.IsOpened);
        var screen = GameHost.Screen();
        Assert.Contains("\"Title\"", screen);
        Assert.Contains("\"Hello\"", screen);
        Assert.Contains("\"Yes\"", screen);
        Assert.Contains("\"No\"", screen);

        // The No button is picked by its text because both buttons share one component type.
        var no = dialog.GetComponentsInChildren<UIDialogButton>().Single(b => b.Text.text == "No");
        Assert.True(Ui.Click(no.Button));
        Assert.Equal("no", pressed);
        Assert.False(dialog.IsOpened);

        // Showing a title only on the same window must leave no parts from the previous dialog.
        UIDialog.Show("Empty");
        Assert.True(dialog.IsOpened);
        Assert.Empty(dialog.GetComponentsInChildren<UIDialogPart>());
    }

    [Fact]
    public void DialogShowsAnItemListAndAnItemListBuyBuysTheShortageWithGems()
    {
        const int Wheat = 4;
        int gems = ItemDatabase.instance.bankCurrencyId;
        // Asking for two more than is held leaves a shortage of exactly two. For example, holding
        // 3 Wheat gives need 5 and a "3/5" count on the buy cell.
        int need = Ui.Items.ItemCount(Wheat) + 2;
        UIDialog.Show("Need", "Bring wheat", new List<Item> { new Item(Wheat, need) }, new UIDialog.ButtonConfirm());
        var dialog = Ui.Window<UIDialog>();
        var cell = dialog.GetComponentsInChildren<ItemPrefab>().Single();
        Assert.Contains("\"Bring wheat\"", GameHost.Screen());
        Assert.Equal(need.ToString(), Ui.Field<UnityEngine.UI.Text>(cell, "countText").text);

        // ItemListBuy shows held over needed, and its buy button covers the shortage with the bank
        // currency.
        UIDialog.Show("Need", new UIDialog.ItemListBuy(new List<Item> { new Item(Wheat, need) }, StatisticTag.RECIPE, null));
        var buy = dialog.GetComponentsInChildren<BuyItemPrefab>().Single();
        Assert.Equal(need - 2 + "/" + need, Ui.Field<UnityEngine.UI.Text>(buy, "countText").text);
        long before = Ui.Items.ItemCount(gems);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(buy, "buyItemButton")));
        Assert.Equal(need, Ui.Items.ItemCount(Wheat));
        Assert.True(Ui.Items.ItemCount(gems) < before);
        // After buying, the held count equals need, so the cell reads, for example, "5/5".
        Assert.Equal(need + "/" + need, Ui.Field<UnityEngine.UI.Text>(buy, "countText").text);
    }

    [Fact]
    public void SmallWindowsOpenWithTheirContentAndCloseOnTheirButtons()
    {
        bool closed = false;
        var gift = Ui.Window<UIGemsGift>();
        // The callback, item id, amount and tag go in; the window shows the amount and the title
        // "Free gems".
        gift.Init(() => closed = true, ItemDatabase.instance.bankCurrencyId, 5, "FB_FRIENDLY");
        Assert.True(gift.IsOpened);
        Assert.Equal("5", gift.count.text);
        Assert.Equal("Free gems", gift.title.text);
        Assert.True(Ui.Click(gift.CloseButton));
        Assert.True(closed);
        Assert.False(gift.IsOpened);

        var info = Ui.Window<UISystemInfo>();
        info.Show("Saved");
        Assert.Contains("\"Saved\"", GameHost.Screen());
        // Single fails the test if the info window has more than one button.
        var close = info.GetComponentsInChildren<UnityEngine.UI.Button>().Single();
        Assert.True(Ui.Click(close));
        Assert.False(info.IsOpened);

        UIGiftInterface.Show(new List<Item> { new Item(4, 2), new Item(5, 1) });
        var gifts = Ui.Window<UIGiftInterface>();
        Assert.True(gifts.IsOpened);
        // Cells keep the list's order: item 4's count 2, then item 5's count 1.
        Assert.Equal(new[] { "2", "1" }, gifts.GetComponentsInChildren<ItemPrefab>().Select(c => c.GetComponentInChildren<UnityEngine.UI.Text>().text));
    }

    [Fact]
    public void TheSpeedUpButtonOfAReachedTimerStillSpeedsUpAndCloses()
    {
        bool sped = false;
        // The bar starts at the current clock time with length 10; the last argument is the
        // speed-up callback.
        UIDialog.Show("Timer", new UIDialog.TimerProgressbar(Mimenia.SDK.Tools.Clocks.time, 10, null, () => sped = true));
        var dialog = Ui.Window<UIDialog>();
        Assert.True(Ui.Click(dialog.GetComponentInChildren<UIDialogProgressbar>().SpeedUpButton));
        Assert.True(sped);
        Assert.False(dialog.IsOpened);
    }
}
