/*
 * Tests the quit button's two paths, the friends window's level gate and social log-in, and
 * downloading a profile by user id. The quit window opens only when banner content has been loaded
 * from the fixture's server directory; without it, a click quits at once. After a quit,
 * EngineLoop.Reset and GameHost.Start bring the game back so saved values can be checked.
 */
using System.IO;
using Mimenia.SDK;
using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class SocialTests
{
    const int Coins = 1;
    readonly GameFixture game;

    public SocialTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static QuitWindow Quit
    {
        get { return Ui.Window<QuitWindow>(); }
    }

    [Fact]
    public void QuitWithoutBannerContentSavesAndQuits()
    {
        // Adds 7 coins, then reads the total so it can be compared after the game comes back.
        Ui.Items.AddItem(Coins, 7);
        int coins = (int)Ui.Items.Coins.Count;

        Assert.True(GameHost.Click("GUIManager/UIMainInterface/quitButton"));
        // Without banner content the click requests the quit at once, and the window never opens.
        Assert.True(EngineLoop.QuitRequested);
        Assert.False(Quit.IsOpened);

        EngineLoop.Reset();
        GameHost.Start();
        EngineLoop.Run(0.5f);
        // The coin total survives the restart, so the quit saved the profile.
        Assert.Equal(coins, Ui.Items.Coins.Count);
    }

    [Fact]
    public void WithBannerContentTheQuitWindowOpensWithItsButtonsAndBanners()
    {
        // Writes a one-banner file to the server directory. ResetTimer and one frame let the
        // banner router load it before the quit click.
        File.WriteAllText(Path.Combine(game.ServerDir, "banners_twist.json"), "{ \"banners\": [ { \"title\": \"Farm Story\" } ] }");
        BannerRouter.ResetTimer();
        EngineLoop.Frame(GameHost.FrameTime);

        Assert.True(GameHost.Click("GUIManager/UIMainInterface/quitButton"));
        Assert.True(Quit.IsOpened);
        Assert.False(EngineLoop.QuitRequested);
        var screen = GameHost.Screen();
        Assert.Contains("QuitWindow/closeButton [button]", screen);
        Assert.Contains("QuitWindow/QuitButton [button]", screen);
        // The screen has close and quit buttons and the loaded banner, but no more-apps button.
        Assert.DoesNotContain("MoreAppsButton", screen);
        Assert.Contains("Banner0: \"Farm Story\"", screen);

        // Closing the window does not quit; its QuitButton does.
        Assert.True(GameHost.Click("GUIManager/QuitWindow/closeButton"));
        Assert.False(Quit.IsOpened);
        Assert.False(EngineLoop.QuitRequested);
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/quitButton"));
        Assert.True(GameHost.Click("GUIManager/QuitWindow/QuitButton"));
        Assert.True(EngineLoop.QuitRequested);
        Quit.Close(); // the vignette's requests outlive the game in the test run
    }

    [Fact]
    public void FriendsWindowRefusesBelowItsLevelAndItsFacebookLogInEndsCancelled()
    {
        var friends = Ui.Window<UIFriendsInterface>();
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/friendsButton"));
        Assert.False(friends.IsOpened);
        // Below Player.FBLevel the window stays closed, and the soaring text names the level
        // needed.
        Assert.Contains("SoaringText/label: \"Reach level " + Player.FBLevel + "\"", GameHost.Screen());

        Player.Current.level = Player.FBLevel;
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/friendsButton"));
        Assert.True(friends.IsOpened);
        var facebook = Ui.Field<Button>(friends, "facebookButton");
        // The log-in ends cancelled: not logged in, the button still shown, no friends, and the
        // window still open.
        Assert.True(Ui.Click(facebook));
        Assert.False(SocialManager.facebookLoggedIn);
        Assert.True(facebook.gameObject.activeSelf);
        Assert.Empty(SocialManager.friends);
        Assert.True(friends.IsOpened);
    }

    [Fact]
    public void AFriendsIslandIsAvailableOnlyWhenTheServerHoldsIt()
    {
        // Saves the profile and runs a frame, so the server holds it before the download.
        Player.Current.Save();
        EngineLoop.Frame(GameHost.FrameTime);
        var saved = new SocialManager.SocialData { id = Player.Current.UserId };
        var stranger = new SocialManager.SocialData { id = "nobody" };
        SocialManager.DownLoadProfile(saved);
        SocialManager.DownLoadProfile(stranger);
        // Both requests start by waiting for a response. After 0.2 s the saved user's profile is
        // available and the unknown id's is not.
        Assert.Equal(SocialManager.SocialData.SaveStatus.WaitingForResponse, saved.Status);

        EngineLoop.Run(0.2f);
        Assert.Equal(SocialManager.SocialData.SaveStatus.Available, saved.Status);
        Assert.Equal(SocialManager.SocialData.SaveStatus.NotAvailable, stranger.Status);
    }
}
