/*
 * Checks the port's ship cycle on a freshly started game: each BoatBoxes child of the port view is
 * loaded by a tap at its collider's centre, the ship sails once every request is done, and returns
 * with a reward taken by a tap on the port. Requests are tied to active quests whose giver is 130;
 * loading a box takes its items and removes its quest. Port.NextArriveTime is -1 while the ship is
 * docked and positive during a voyage, and the tests check this state, the speed-up window's order
 * list and their survival over restarts.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PortTests
{
    const int Coins = 1, Exp = 3, Wheat = 4, Milk = 5, Bread = 6;
    readonly GameFixture game;

    public PortTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static EntityPort Port
    {
        get { return Player.Current.Entities.GetEntity<EntityPort>(); }
    }

    static BoatBoxes[] Boxes
    {
        // The true argument includes inactive boxes, so boxes hidden during a voyage are still
        // found.
        get { return Port.ViewObject.GetComponentsInChildren<BoatBoxes>(true); }
    }

    static void LoadAll()
    {
        // Boxes are tapped in the order GetComponentsInChildren returns them; a box whose items
        // are short stays unloaded.
        foreach (var box in Boxes)
            Ui.Tap(box.GetComponent<BoxCollider>().bounds.center);
    }

    static int[] Shown(GroupLayoutPool _pool)
    {
        return _pool.GetComponentsInChildren<ItemPrefab>().Select(p => p.ItemId).ToArray();
    }

    [Fact]
    public void EachBoxIsLoadedWithItsItemsThenTheShipSailsAndComesBackWithTheRewardThatATapTakes()
    {
        Ui.Items.AddItem(Milk, 1);
        Ui.Items.AddItem(Bread, 1);
        var ship = Port.Ship;
        var dock = ship.transform.position;
        var quests = Port.Requests.Select(r => r.BaseQuest).ToArray();
        Assert.All(quests, q => Assert.Contains(q, Player.Current.Tasks.ActiveQuests));
        LoadAll();
        // Starting from 3 wheat, the wheat box takes 2 and leaves 1; milk and bread, added one
        // each above, are used up.
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        Assert.Equal(0, Ui.Items.ItemCount(Milk) + Ui.Items.ItemCount(Bread));
        Assert.All(quests, q => Assert.DoesNotContain(q, Player.Current.Tasks.ActiveQuests));
        Assert.Equal(-1, Port.NextArriveTime);
        // The ship has not left at the moment of loading; 1.5 of game time later it has sailed and
        // the boxes are hidden.
        EngineLoop.Run(1.5f);
        Assert.True(Port.NextArriveTime > 0);
        Assert.All(Boxes, b => Assert.False(b.gameObject.activeSelf));
        EngineLoop.Run(5f);
        Assert.True(ship.transform.position.z < dock.z - 5f);

        // A further 60 brings the ship back: arrival time is -1 again, the ship is at the dock and
        // its mode is 2 until the reward is tapped.
        EngineLoop.Run(60f);
        Assert.Equal(-1, Port.NextArriveTime);
        Assert.Equal(dock, ship.transform.position);
        Assert.Equal(2, ((Snowcar)ship).Modes.Mode);
        Ui.Tap(Port.ViewObjectPosition);
        Assert.Equal(0, ((Snowcar)ship).Modes.Mode);
        // The reward takes coins from the starting 100 to 150.
        Assert.Equal(150, Ui.Items.ItemCount(Coins));
        // After the voyage the next requests are wheat and milk, and only two boxes are shown.
        Assert.Equal(new[] { Wheat, Milk }, Port.Requests.Select(r => r.Item.id));
        Assert.Equal(2, Boxes.Count(b => b.gameObject.activeSelf));
    }

    [Fact]
    public void TheSpeedUpWindowShowsTheItemsOfTheNextOrdersOnly()
    {
        Ui.Tap(Port.ViewObjectPosition);
        var window = Ui.Window<UISpeedUpPortInterface>();
        var orders = Ui.Field<GroupLayoutPool>(window, "nextOrders");
        Assert.True(window.IsOpened);
        Assert.Equal(new[] { Wheat, Milk, Bread }, Shown(orders));
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(window, "closeButton")));

        Port.ForceStart();
        EngineLoop.Run(61f);
        // The first tap after the return takes the reward; the second opens the speed-up window
        // again.
        Ui.Tap(Port.ViewObjectPosition);
        Ui.Tap(Port.ViewObjectPosition);
        Assert.Equal(new[] { Wheat, Milk }, Shown(orders));
    }

    [Fact]
    public void ABoxShortOfItsItemsStaysUnloadedAndTheShipIn()
    {
        LoadAll();
        // With only the starting wheat, only the first request, wheat, is complete; milk and bread
        // are missing, so TrySendShip fails.
        Assert.Equal(new[] { true, false, false }, Port.Requests.Select(r => r.IsComplete));
        Assert.Equal(-1, Port.NextArriveTime);
        Assert.False(Port.TrySendShip());
    }

    [Fact]
    public void TheLoadedBoxesAndTheVoyageAreKeptOverARestart()
    {
        LoadAll();
        game.Restart();
        Assert.True(Port.Requests[0].IsComplete);
        // The unfinished requests keep their quests active under giver 130 after a restart, in the
        // same order.
        Assert.Equal(Port.Requests.Skip(1).Select(r => r.BaseQuest), Player.Current.Tasks.ActiveQuests.Where(q => q.questGiver == 130));
        Assert.True(Boxes[0].TargetRequest.IsComplete);

        Port.ForceStart();
        var arrive = Port.NextArriveTime;
        game.Restart();
        // The arrival time is kept as stored, not restarted, so 61 of game time later the voyage
        // ends and pays 50 coins as in the first test.
        Assert.Equal(arrive, Port.NextArriveTime);
        Assert.False(Boxes[0].gameObject.activeSelf);
        EngineLoop.Run(61f);
        Ui.Tap(Port.ViewObjectPosition);
        Assert.Equal(150, Ui.Items.ItemCount(Coins));
    }
}
