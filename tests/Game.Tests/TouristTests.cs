/*
 * Drives the tourist centre, the transport and a tourist's window through taps and clicks, then
 * checks counts, costs and what survives a restart. Tourists arrive about once a minute of game
 * time, which is why the tests run 61 seconds of frames per tourist.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class TouristTests
{
    /// <summary>
    /// Item ids for coins and gems in Ui.Items.
    /// </summary>
    const int Coins = 1, Gems = 2;
    readonly GameFixture game;

    public TouristTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static EntityTouristController Centre
    {
        get { return EntityTouristController.Current; }
    }

    static int Tourists
    {
        get { return Player.Current.Entities.GetEntities<EntityTourist>().Count; }
    }

    static string Text(WindowBase _window, string _field)
    {
        return Ui.Field<Text>(_window, _field).text;
    }

    static void Confirm()
    {
        // Clicks the one active button of the confirm dialog.
        var button = Ui.Window<UIDialog>().GetComponentsInChildren<UIDialogButton>().Single(b => b.gameObject.activeSelf);
        Assert.True(Ui.Click(button.Button));
    }

    static void TapEntity(int _eID)
    {
        Ui.Tap(Player.Current.Entities.GetEntityByID((ushort)_eID).ViewObjectPosition);
    }

    [Fact]
    public void TheCentreListsItsTouristsAndItsCapacityUpgradePaysAndRaisesIt()
    {
        // 61 seconds bring the first tourist.
        EngineLoop.Run(61f);
        Assert.Equal(1, Tourists);
        TapEntity(131);
        var window = Ui.Window<UITouristCenter>();
        Assert.True(window.IsOpened);
        // One tourist of a capacity of 3.
        Assert.Equal("1/3", Text(window, "touristCount"));
        Assert.Single(window.GetComponentsInChildren<TouristLine>());

        Assert.True(Ui.Click(Ui.Field<Button>(window, "upgradeButton")));
        Confirm();
        // The counts asserted here and in the coin-short test fit a start of 100 coins (40 left
        // after removing 60), so this upgrade costs 50 and raises capacity from 3 to 5, after
        // which no further upgrade is offered.
        Assert.Equal(50, Ui.Items.ItemCount(Coins));
        Assert.Equal(5, Centre.Capacity.Value);
        Assert.False(Centre.Capacity.CanUpgrade);
    }

    [Fact]
    public void TheTransportsSpeedUpPaysGemsAndBringsATouristAndItsUpgradePaysAndBringsMore()
    {
        TapEntity(132);
        var window = Ui.Window<UITouristTransport>();
        Assert.True(window.IsOpened);
        Assert.Equal("1", Text(window, "currentCapacity"));
        Assert.True(Ui.Click(Ui.Field<Button>(window, "speedUpButton")));
        // The speed-up spends gems and brings a tourist at once, without running frames.
        Assert.True(Ui.Items.ItemCount(Gems) < 5);
        Assert.Equal(1, Tourists);

        TapEntity(132);
        Assert.True(Ui.Click(Ui.Field<Button>(window, "upgradeButton")));
        Confirm();
        // Coins go from 100 to 70, so the transport upgrade costs 30; SpawnCount becomes 2.
        Assert.Equal(70, Ui.Items.ItemCount(Coins));
        Assert.Equal(2, Centre.SpawnCount.Value);
        EngineLoop.Run(61f);
        // The speed-up's tourist plus two more after a minute makes 3.
        Assert.Equal(3, Tourists);
    }

    [Fact]
    public void ATouristsWindowShowsItsRequests()
    {
        EngineLoop.Run(61f);
        var tourist = Player.Current.Entities.GetEntities<EntityTourist>().Single();
        Ui.Tap(tourist.ViewObjectPosition);
        var window = Ui.Window<UITourist>();
        Assert.True(window.IsOpened);
        Assert.Equal(tourist.Name, Text(window, "mobName"));
        var lines = window.GetComponentsInChildren<UITouristRequest>().Select(l => Ui.Field<Text>(l, "countText").text).ToArray();
        // One line per request as have/need, followed by one more line shown as "0/2".
        Assert.Equal(tourist.Requests.Select(r => Ui.Items.ItemCount(r.Item.id) + "/" + r.Item.Count).Append("0/2"), lines);
    }

    [Fact]
    public void TheCentreTakesNoMoreTouristsThanItsCapacityAndKeepsThemOverARestart()
    {
        // 241 seconds is time for four arrivals, but capacity 3 caps them at 3.
        EngineLoop.Run(60f * 4 + 1f);
        Assert.Equal(3, Tourists);
        var requests = Player.Current.Entities.GetEntities<EntityTourist>().Select(t => t.Requests.Count).ToArray();
        game.Restart();
        // Compared by request count per tourist, in list order.
        Assert.Equal(requests, Player.Current.Entities.GetEntities<EntityTourist>().Select(t => t.Requests.Count));
    }

    [Fact]
    public void AnUpgradeShortOfCoinsIsDeclined()
    {
        Ui.Items.RemoveItem(Coins, 60);
        TapEntity(131);
        Assert.True(Ui.Click(Ui.Field<Button>(Ui.Window<UITouristCenter>(), "upgradeButton")));
        Confirm();
        // 100 minus 60 leaves 40, short of the 50 cost, so confirming charges nothing and capacity
        // stays 3.
        Assert.Equal(40, Ui.Items.ItemCount(Coins));
        Assert.Equal(3, Centre.Capacity.Value);
    }

    [Fact]
    public void AMetRequestStaysMetOverARestart()
    {
        EngineLoop.Run(61f);
        Player.Current.Entities.GetEntities<EntityTourist>().Single().Requests[0].IsComplete = true;
        game.Restart();
        var tourist = Player.Current.Entities.GetEntities<EntityTourist>().Single();
        // The tourist has two requests; only the first, marked met, stays met.
        Assert.Equal(new[] { true, false }, tourist.Requests.Select(r => r.IsComplete));
    }
}
