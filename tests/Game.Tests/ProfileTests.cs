/*
 * Checks the player profile on a freshly started game: starting items, saving on quit and loading
 * on restart, loading from the server when local prefs are gone, levelling up, payment and a full
 * storage. Several tests pass a setup to game.Restart that changes stored or server data before
 * the game comes back up. One test plants a saved profile of version 0.5 and adds a VCReactor with
 * target 1.0 to see the version change handled on load.
 */
using System.Collections.Generic;
using System.IO;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ProfileTests
{
    const int Wheat = 4;
    readonly GameFixture game;

    public ProfileTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    [Fact]
    public void NewPlayerStartsWithTheStartingItems()
    {
        Assert.True(Player.Current.Loaded);
        Assert.False(Player.HaveSaves);
        Assert.Equal(1, Player.Current.level);
        // Each starting item's count must be in the inventory exactly, with nothing taken or added
        // by the start.
        foreach (var item in ItemDatabase.instance.startItems)
            Assert.Equal(item.Count, Ui.Items.ItemCount(item.id));
    }

    [Fact]
    public void ProfileSavedOnQuitIsThereAfterRestart()
    {
        Ui.Items.AddItem(Wheat, 7);
        PlayerData.Set("motto", "Snowtown");
        int wheat = Ui.Items.ItemCount(Wheat);

        // The restart saves on quit, so the added wheat and the custom PlayerData key come back.
        game.Restart();

        Assert.True(Player.HaveSaves);
        Assert.Equal(wheat, Ui.Items.ItemCount(Wheat));
        Assert.Equal("Snowtown", PlayerData.Get<string>("motto"));
    }

    [Fact]
    public void WithEmptyPlayerPrefsTheProfileComesBackFromTheServer()
    {
        Ui.Items.AddItem(Wheat, 11);
        int wheat = Ui.Items.ItemCount(Wheat);
        // 61 of game time runs before the restart; the test relies on the profile being on the
        // server once PlayerPrefs are wiped.
        EngineLoop.Run(61f);

        game.Restart(() => PlayerPrefs.DeleteAll());

        Assert.True(Player.HaveSaves);
        Assert.Equal(wheat, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void ExperiencePastTheNeedRaisesTheLevelAndGivesItsReward()
    {
        int need = PlayerExperience.maxExp;
        int levelUps = 0;
        System.Action<Player> onLevelUp = p => levelUps++;
        Player.OnLevelUp += onLevelUp;
        // Adding 3 more experience than PlayerExperience.maxExp raises the level from 1 to 2 once
        // and leaves 3 experience over.
        Ui.Items.AddItem(ItemDatabase.instance.expId, need + 3);
        Player.OnLevelUp -= onLevelUp;

        Assert.Equal(2, Player.Current.level);
        Assert.Equal(1, levelUps);
        Assert.Equal(3, Ui.Items.Experience.Count);

        int coins = (int)Ui.Items.Coins.Count;
        PlayerExperience.TakeReward();
        // The reward is looked up at index 1 of the level data and its coin entry compared with
        // the coins gained after TakeReward.
        var reward = DataManager.levelData.levels[1].reward.Find(i => i.id == ItemDatabase.instance.basicCurrencyId);
        Assert.Equal(coins + reward.Count, Ui.Items.Coins.Count);
    }

    [Fact]
    public void PaymentTakesTheItemsOrDeclinesWhenShort()
    {
        int wheat = Ui.Items.ItemCount(Wheat);
        string result = null;
        // Asking one wheat more than held declines and takes nothing; asking exactly the count
        // held pays and leaves 0.
        Payment.Pay(new List<Item> { new Item(Wheat, wheat + 1) }, StatisticTag.DEFAULT, () => result = "paid", () => result = "declined");
        Assert.Equal("declined", result);
        Assert.Equal(wheat, Ui.Items.ItemCount(Wheat));

        Payment.Pay(new List<Item> { new Item(Wheat, wheat) }, StatisticTag.DEFAULT, () => result = "paid", () => result = "declined");
        Assert.Equal("paid", result);
        Assert.Equal(0, Ui.Items.ItemCount(Wheat));
    }

    class MigrationTo1 : VCReactor
    {
        /// <summary>
        /// Static so the test can read which players were migrated after the restart; it is cleared
        /// at the start of the test.
        /// </summary>
        public static readonly List<Player> Migrated = new List<Player>();

        protected override void OnVersionChanged(Player _player)
        {
            Migrated.Add(_player);
        }
    }

    [Fact]
    public void VersionReactorSeesAProfileOfAnOlderVersion()
    {
        MigrationTo1.Migrated.Clear();
        game.Restart(() =>
        {
            // The stored profile has level 3 and version 0.5, older than the reactor's target 1.0,
            // so loading it calls OnVersionChanged once.
            new zipLoader().saveToPref(SystemInfo.deviceUniqueIdentifier, new Dictionary<string, string> { { "pl", "{\"l\":3,\"v\":\"0.5\"}" } });
            var reactor = new GameObject("reactor").AddComponent<MigrationTo1>();
            reactor.TargetVersion = new GameVersion(1, 0);
        });

        Assert.Equal(new[] { Player.Current }, MigrationTo1.Migrated);
        Assert.Equal(3, Player.Current.level);
        Assert.Equal(new GameVersion(0, 5), Player.Current.VersionLoaded);
    }

    [Fact]
    public void AFullStorageTakesNoMoreGoodsAndATappedItemStaysOnTheMapTillThereIsRoom()
    {
        // Fills the storage to its size, so the single wheat add that follows is refused.
        Assert.True(Ui.Items.AddItem(Wheat, (int)Ui.Items.Size - Ui.Items.totalCount()));
        int wheat = Ui.Items.ItemCount(Wheat);
        var spot = new Vector3(3f, 0f, 3f);
        var item = ItemObject.Create(new Item(Wheat, 1), spot);
        Assert.False(Ui.Items.AddItem(Wheat, 1));
        Ui.Tap(spot);
        Assert.Equal(wheat, Ui.Items.ItemCount(Wheat));
        // The item object is still there; with a full storage the tap leaves it on the map.
        Assert.True(item != null);

        Assert.True(Ui.Items.RemoveItem(Wheat, 1));
        Ui.Tap(spot);
        Assert.Equal(wheat, Ui.Items.ItemCount(Wheat));
        // After one wheat is removed the tap collects the item, restoring the count, and the
        // destroyed object compares equal to null under Unity's overloaded equality.
        Assert.True(item == null);
    }

    [Fact]
    public void AServerThatAnswersAPlusLetsTheStartGoOnAsANewPlayer()
    {
        game.Restart(() =>
        {
            PlayerPrefs.DeleteAll();
            // The server file for this device holds only a plus sign, and with PlayerPrefs wiped
            // the start loads as a new player with no saves.
            File.WriteAllText(Path.Combine(game.ServerDir, "profile_" + SystemInfo.deviceUniqueIdentifier + ".zip"), "+");
        });
        Assert.True(Player.Current.Loaded);
        Assert.False(Player.HaveSaves);
    }
}
