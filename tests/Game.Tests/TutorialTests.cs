/*
 * Follows the first tutorial of the scene's TutorialFirst object from a fresh start through
 * restarts, checking which taps and clicks it lets through and what it keeps. The constructor does
 * not reset the game; each test calls FreshStart(true) itself, and game.Restart reloads from
 * whatever was saved.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using Xunit;

[Collection("Game")]
public class TutorialTests
{
    const int Bread = 6;
    const string Hud = "GUIManager/UIMainInterface/";
    readonly GameFixture game;

    public TutorialTests(GameFixture _game)
    {
        game = _game;
    }

    static Tutorial First
    {
        // Read anew each time it is used, including after Restart.
        get { return (Tutorial)GameHost.Find("TutorialFirst").GetComponent(typeof(Tutorial)); }
    }

    static EntityBase Entity(int _eID)
    {
        return Player.Current.Entities.GetEntityByID((ushort)_eID);
    }

    static void TapOn(int _eID)
    {
        Ui.Tap(Entity(_eID).ViewObjectPosition);
    }

    [Fact]
    public void ANewPlayersFirstTutorialLeadsToTheBakerysBreadAndTheStorageRefusingOtherTapsAndClicksAndDoesNotStartAgain()
    {
        game.FreshStart(true);
        Assert.True(Tutorials.IsPlaying(First));
        Assert.IsType<TutorialStageClickEntity>(First.currentStage);
        Assert.Equal(new[] { Entity(60) }, First.Targets);
        Assert.Contains("hud", GameHost.Screen());

        // While the first stage waits on entity 60, a tap on entity 2 opens no window and the
        // stage stays.
        TapOn(2);
        Assert.False(GUIManager.Instance.AnyWindowsOpened());
        Assert.IsType<TutorialStageClickEntity>(First.currentStage);

        // Tapping 60 opens the factory, moves on to the item condition and leaves the job's drop
        // ready.
        TapOn(60);
        Assert.True(Ui.Window<UIFactory>().IsOpened);
        Assert.IsType<TutorialConditionsOnItemCollected>(First.currentStage);
        Assert.True(Entity(60).GetData<ComponentJobQueueData>().GotDrop());

        // The second tap collects the drop, giving one bread.
        TapOn(60);
        Assert.Equal(1, Ui.Items.ItemCount(Bread));
        Assert.NotNull(Entity(60).ViewObject.GetComponentInChildren<IconBubble>());
        // The quit button is refused, while the storage button is let through and ends the
        // tutorial.
        Assert.False(GameHost.Click(Hud + "quitButton"));
        Assert.True(Tutorials.IsPlaying(First));
        Assert.True(GameHost.Click(Hud + "storageButton"));
        Assert.True(Ui.Window<UINewStorage>().IsOpened);
        Assert.False(Tutorials.IsPlaying(First));
        Assert.Equal(1, Tutorials.PlayCount(First));

        // After a restart the finished tutorial does not play again and taps act normally.
        game.Restart();
        Assert.False(Tutorials.IsPlaying(First));
        Assert.Equal(1, Tutorials.PlayCount(First));
        TapOn(2);
        Assert.True(GUIManager.Instance.AnyWindowsOpened());
    }

    [Fact]
    public void AStrongTutorialIsNotSavedAndStartsAnewWhileAWeakOneGoesOnAtItsSavedStage()
    {
        game.FreshStart(true);
        // Moving a strong tutorial past its first stage writes no save, so after the restart there
        // is no save and it starts at its first stage again.
        TapOn(60);
        game.Restart();
        Assert.False(Player.HaveSaves);
        Assert.IsType<TutorialStageClickEntity>(First.currentStage);

        TapOn(60);
        // Marked weak, it is saved with its stage and resumes at the item condition after the
        // restart.
        First.IsWeak = true;
        game.Restart();
        Assert.True(Player.HaveSaves);
        Assert.IsType<TutorialConditionsOnItemCollected>(First.currentStage);
        TapOn(60);
        Assert.Equal(1, Ui.Items.ItemCount(Bread));
        Assert.IsType<TutorialConditionWindowOpened>(First.currentStage);
    }
}
