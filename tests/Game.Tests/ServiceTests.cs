/*
 * Covers the bank, the timed special offer, remote config and the analytics queue on a fresh
 * profile that has already run one second. The store declines each purchase unless
 * StoreStandIn.PayNext was called just before. Gems stay at 5 on a declined purchase and rise by
 * the bundle's amount on a paid one. StartOffer levels the player up and closes the windows that
 * cover the offer button. The analytics tests follow the player-prefs keys built from the value
 * stored under "A_PN".
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Mimenia.SDK;
using Mimenia.SDK.Config;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[Collection("Game")]
public class ServiceTests
{
    const int Gems = 2, Exp = 3;
    /// <summary>
    /// Paths of the bank's item list, the main screen's offer button and the offer window in the
    /// printed screen.
    /// </summary>
    const string Bank = "GUIManager/UIBank/items/", OfferButton = "GUIManager/UIMainInterface/SpecialOfferButton", Offer = "GUIManager/UISuperOfferInterface/";
    readonly GameFixture game;

    public ServiceTests(GameFixture _game)
    {
        game = _game;
        _game.FreshStart();
        EngineLoop.Run(1f);
    }

    static void OpenGemsPage()
    {
        UIBank.ShowPage(Gems);
        EngineLoop.Run(0.5f);
    }

    static void Click(string _path)
    {
        // The screen is passed as the failure message, so a missing path shows what was on screen.
        Assert.True(GameHost.Click(_path), GameHost.Screen());
        EngineLoop.Run(0.6f);
    }

    static void StartOffer()
    {
        // Ten experience brings the level-up at which the offer starts. The level-up and item-drop
        // windows are then closed so the button can be reached.
        Ui.Items.AddItem(Exp, 10);
        EngineLoop.Run(0.6f);
        Ui.Window<UILevelUpInterface>().Close();
        Ui.Window<ItemDropInterface>().Close();
        EngineLoop.Run(0.6f);
    }

    [Fact]
    public void TheBankListsItsBundlesAndGrantsOneOnlyWhenTheStorePays()
    {
        OpenGemsPage();
        var screen = GameHost.Screen();
        Assert.Contains(Bank + "BankItem0/amountText: \"50\"", screen);
        Assert.Contains(Bank + "BankItem0/priceText: \"$0.99\"", screen);
        Assert.Contains(Bank + "BankItem1/buyButton [button]", screen);

        // Without PayNext the store declines, so gems stay at 5.
        Click(Bank + "BankItem0/buyButton");
        Assert.Equal(5, Ui.Items.ItemCount(Gems));

        // A paid second bundle gives 5 + 300 = 305. An unpaid second click adds nothing, and
        // BuyCount stays at 1.
        StoreStandIn.PayNext();
        Click(Bank + "BankItem1/buyButton");
        Assert.Equal(305, Ui.Items.ItemCount(Gems));
        Click(Bank + "BankItem1/buyButton");
        Assert.Equal(305, Ui.Items.ItemCount(Gems));
        Assert.Equal(1, BankBundles.BuyCount);
    }

    [Fact]
    public void APurchaseBeforeTheStoreHasAnsweredIsMadeOnceWhenItAnswers()
    {
        // a first start of the game: no store has answered yet
        game.Restart(() => typeof(IAPUnityWrapper).GetField("m_Controller", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null));
        UIBank.ShowPage(Gems);
        EngineLoop.Run(0.3f);
        StoreStandIn.PayNext();
        // The purchase is made before the store answers, so no gems arrive yet.
        Assert.True(GameHost.Click(Bank + "BankItem0/buyButton"));
        Assert.Equal(5, Ui.Items.ItemCount(Gems));

        // Two seconds later the store answers and the held purchase is made once: 5 + 50 = 55.
        EngineLoop.Run(2f);
        Assert.Equal(55, Ui.Items.ItemCount(Gems));
    }

    [Fact]
    public void ASpecialOfferStartsAtItsLevelShowsItsTimeAndOpensItsWindow()
    {
        Assert.False(GameHost.Find(OfferButton).activeInHierarchy);
        StartOffer();
        // The timer may read 1:00:00, 59:59 or 59:58, allowing for the second or two already run.
        Assert.Matches(OfferButton + "/offerTimeText: \"(1:00:00|59:5[89])\"", GameHost.Screen());

        Click(OfferButton);
        var screen = GameHost.Screen();
        Assert.Contains(Offer + "saleValueText: \"300\"", screen);
        Assert.Contains(Offer + "oldPrice: \"$4.99\"", screen);
        Assert.Contains(Offer + "newPrice: \"$1.99\"", screen);
        // $4.99 down to $1.99 is 3.00 / 4.99, about 60.1 %, shown as -60%.
        Assert.Contains(Offer + "salePercent: \"-60%\"", screen);

        // the store declines: nothing is granted, the offer runs on
        Click(Offer + "buyNowButton");
        // The window closes even though the purchase was declined.
        Assert.False(Ui.Window<UISuperOfferInterface>().IsOpened);
        Assert.Equal(5, Ui.Items.ItemCount(Gems));
        Assert.True(GameHost.Find(OfferButton).activeInHierarchy);
    }

    [Fact]
    public void ABoughtOfferEndsAndDoesNotComeBackBeforeItsCooldown()
    {
        StartOffer();
        Click(OfferButton);
        StoreStandIn.PayNext();
        Click(Offer + "buyNowButton");
        // Paid, the offer gives 5 + 300 = 305 gems, and the button disappears.
        Assert.Equal(305, Ui.Items.ItemCount(Gems));
        Assert.False(GameHost.Find(OfferButton).activeInHierarchy);

        // 30 more experience takes the player to level 3, and the bought offer still does not
        // return.
        Ui.Items.AddItem(Exp, 30);
        EngineLoop.Run(3f);
        Assert.Equal(3, Player.Current.level);
        Assert.False(GameHost.Find(OfferButton).activeInHierarchy);
    }

    [Fact]
    public void AnOfferIsKeptOverARestartAndAfterItsTimeIsUpSoIsItsCooldown()
    {
        StartOffer();
        game.Restart();
        EngineLoop.Run(0.5f);
        Assert.True(GameHost.Find(OfferButton).activeInHierarchy);

        // 3610 s runs ten seconds past the hour on the offer's timer, so the offer has ended.
        EngineLoop.Run(3610f, 1f);
        Assert.False(GameHost.Find(OfferButton).activeInHierarchy);
        game.Restart();
        EngineLoop.Run(3f);
        // After another restart the button stays hidden, so the cooldown was saved as well.
        Assert.False(GameHost.Find(OfferButton).activeInHierarchy);
    }

    [Fact]
    public void RemoteConfigDoesNothingWhileTheLegalityCheckFails()
    {
        // A fresh profile holds no remote data.
        Assert.False(PlayerPrefs.HasKey("remote_data"));
        var data = "{\"level_01_exp\":\"5\"}";
        // The data and its Md5Sum are written before the game starts again. The config is still
        // not applied: the first level keeps its 10 experience, and no group id is set.
        game.Restart(() =>
        {
            PlayerPrefs.SetString("remote_data", data);
            PlayerPrefs.SetString("remote_group", StringUtils.Md5Sum(data, "remoteConfig"));
        });
        Assert.Equal(10, PlayerExperience.instance.levels[0].experience);
        Assert.Null(RemoteConfig.groupID);
    }

    [Fact]
    public void AnalyticsEventsAreKeptOverARestartAndPostedWithTheirSession()
    {
        var pocket = PlayerPrefs.GetString("A_PN");
        // From the start, the pocket's data already holds an "@1@" entry.
        Assert.Contains("@1@", PlayerPrefs.GetString("PD_" + pocket));

        // kept over the restart, they are posted (again, when they went out at the quit) each time with their session
        game.Restart();
        var file = Path.Combine(game.ServerDir, "analytics3.txt");
        var posted = new string[0];
        // Polls up to 50 rounds of save, short sleep and one engine second. It stops once at least
        // two lines for this pocket are posted and the pocket's data key is gone.
        for (int i = 0; i < 50 && (posted.Length < 2 || PlayerPrefs.HasKey("PD_" + pocket)); i++)
        {
            Player.Current.Save();
            Thread.Sleep(20);
            EngineLoop.Run(1f);
            if (File.Exists(file))
                posted = File.ReadAllLines(file).Select(Uri.UnescapeDataString).Where(l => l.Contains("&PN=" + pocket + "&")).ToArray();
        }
        Assert.NotEmpty(posted);
        Assert.All(posted, line => Assert.Contains("&SN=", line));
        Assert.All(posted, line => Assert.Contains("@1@", line));
        // Once posted, the pocket's data key is removed from player prefs.
        Assert.False(PlayerPrefs.HasKey("PD_" + pocket));
    }

    [Fact]
    public void TheSessionsHeadersAreStoredWithItsPocket()
    {
        // The pocket's PK_ entry holds the session headers, including "IT" and "LV".
        var header = PlayerPrefs.GetString("PK_" + PlayerPrefs.GetString("A_PN"));
        Assert.Contains("\"IT\"", header);
        Assert.Contains("\"LV\"", header);
    }

    [Fact]
    public void AQuitRecordsTheSessionsEnd()
    {
        EngineLoop.Quit();
        // The session-end tag, wrapped in @ signs, is queued in the pocket's data.
        Assert.Contains("@" + (uint)AnalyticsTag.SESSION_END + "@", PlayerPrefs.GetString("PD_" + PlayerPrefs.GetString("A_PN")));
    }
}
