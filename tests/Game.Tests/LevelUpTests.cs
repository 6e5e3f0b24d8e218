/*
 * Raises the player's level by adding experience items and checks the level-up window: its texts,
 * its single reward and new item, one payment on closing, whether by the reward or the close
 * button, a single window for two levels, and waiting until another open window closes.
 * GainExperience runs one frame so the level change is handled before asserting.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LevelUpTests
{
    const int Coins = 1, Gems = 2, Pickaxe = 72, Star = 90;

    public LevelUpTests(GameFixture _game)
    {
        _game.FreshStart();
    }

    static UILevelUpInterface LevelUp
    {
        get { return Ui.Window<UILevelUpInterface>(); }
    }

    static void GainExperience(int _count)
    {
        Ui.Items.AddItem(ItemDatabase.instance.expId, _count);
        EngineLoop.Frame(GameHost.FrameTime);
    }

    [Fact]
    public void ExperiencePastTheNeedOpensTheLevelUpWindowWithTheRewardAndNewItemsAndClosingItPaysOnce()
    {
        // Two past the need of the first level gives level 2, with 2 experience left over.
        GainExperience(PlayerExperience.maxExp + 2);
        Assert.Equal(2, Player.Current.level);
        Assert.True(LevelUp.IsOpened);
        var screen = GameHost.Screen();
        Assert.Contains("UILevelUpInterface/levelText: \"2\"", screen);
        Assert.Contains("UILevelUpInterface/congratsText: \"You reached level         !\"", screen);
        Assert.Contains("rewardItems/Reward0/countText: \"100\"", screen);
        // Only one reward cell is shown: 100 coins.
        Assert.DoesNotContain("Reward1", screen);
        Assert.Equal(Pickaxe, LevelUp.GetComponentInChildren<NewItemsPrefab>().ItemId);

        int coins = (int)Ui.Items.Coins.Count;
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(LevelUp, "rewardButton")));
        Assert.False(LevelUp.IsOpened);
        Assert.True(UIMainInterface.MainInterface.LvlUpWindowCompleted);
        // Half a second more shows no reopening and no second payment.
        EngineLoop.Run(0.5f);
        Assert.False(LevelUp.IsOpened);
        Assert.Equal(coins + 100, Ui.Items.Coins.Count);
        // the level's unique item shows in its popup
        Assert.True(Ui.Window<ItemDropInterface>().IsOpened);
        Assert.Equal(1, Ui.Items.ItemCount(Star));
    }

    [Fact]
    public void TwoLevelsAtOnceOpenOneWindowThatPaysTheReachedLevelOnce()
    {
        int coins = (int)Ui.Items.Coins.Count, gems = (int)Ui.Items.Gems.Count;
        // The needs of the first two levels add up to exactly level 3.
        GainExperience(DataManager.levelData.levels[0].experience + DataManager.levelData.levels[1].experience);
        Assert.Equal(3, Player.Current.level);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(LevelUp, "closeButton")));
        EngineLoop.Run(0.5f);
        Assert.False(LevelUp.IsOpened);
        // The test name states that only the reached level is paid, once: 150 coins and 2 gems.
        Assert.Equal(coins + 150, Ui.Items.Coins.Count);
        Assert.Equal(gems + 2, Ui.Items.Gems.Count);
    }

    [Fact]
    public void ALevelUpWaitsForTheOpenWindowToClose()
    {
        var storage = WindowBase.Open<UINewStorage>();
        GainExperience(PlayerExperience.maxExp);
        Assert.False(LevelUp.IsOpened);
        storage.Close();
        // Closing the storage opens the waiting level-up window right away, with no frame in
        // between.
        Assert.True(LevelUp.IsOpened);
    }
}
