/*
 * Covers the seasonal entities. Santa and the snowman each hold a premade quest, the sleigh holds
 * gifts that a tap collects, and handing Santa his requested item decorates the snowman. Entities
 * are found by type, and items are handed over by dragging the first cell of the mobs window onto
 * the NPC's screen point. Restarts check what the save keeps.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class SantaTests
{
    /// <summary>
    /// Item ids read through ItemCount and compared with quest task item ids.
    /// </summary>
    const int Coins = 1, Wheat = 4, Hat = 170, Carrot = 171;
    readonly GameFixture game;

    public SantaTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static T Get<T>() where T : EntityBase
    {
        return Player.Current.Entities.GetEntity<T>();
    }

    static Vector2 PointOf(EntityBase _entity)
    {
        return GameCamera.CameraActive.WorldToScreenPoint(_entity.ViewObjectPosition);
    }

    static SpriteRenderer Part(string _name)
    {
        // Named child sprite renderers of the snowman's view; whether each is enabled shows if
        // that decoration is on.
        return Get<EntitySnowman>().ViewObjectTransform.Find(_name).GetComponent<SpriteRenderer>();
    }

    static string MobsTitle()
    {
        return Ui.Field<Text>(Ui.Window<UIMobsInterface>(), "titleText").text;
    }

    /// <summary>Drags the first item of the open mobs window onto the NPC, as a player hands the order over.</summary>
    static void HandOver(EntityBase _npc)
    {
        var need = Ui.Field<GUIList>(Ui.Window<UIMobsInterface>(), "needList").getElement(0);
        Assert.True(GameHost.Drag(GameHost.PathOf(need.transform), new[] { PointOf(_npc) }));
    }

    [Fact]
    public void SantaAndTheSnowmanGiveTheirDesignersQuests()
    {
        Assert.Equal(Hat, Get<EntitySanta>().Quest.tasks[0].itemID);
        Assert.Equal(Wheat, Get<EntitySnowman>().Quest.tasks[0].itemID);
        // Exactly two active quests are premade quests with a giver id of 170 or more.
        Assert.Equal(2, Player.Current.Tasks.ActiveQuests.FindAll(q => q is Mimenia.SDK.Quests.PremadeQuest && q.questGiver >= 170).Count);
    }

    [Fact]
    public void ATapOnTheSleighCollectsItsGiftsOnce()
    {
        var sleds = Get<EntitySleds>();
        var point = GameCamera.CameraActive.WorldToScreenPoint(sleds.Vehicle.transform.position);
        // ObjectAt confirms that the sleigh's vehicle is what a tap at that point hits.
        Assert.Same(sleds.Vehicle.gameObject, GameCamera.instance.ObjectAt(point));
        Assert.True(sleds.Vehicle.RewardEffect.isPlaying);
        Ui.Tap(sleds.Vehicle.transform.position);
        Assert.False(sleds.Vehicle.RewardEffect.isPlaying);
        Assert.Equal(1, Ui.Items.ItemCount(Hat));
        Assert.Equal(1, Ui.Items.ItemCount(Carrot));
        // The tap stops the effect, grants one hat and one carrot, and empties the sleigh's reward
        // list.
        Assert.Empty(sleds.Rewards);

        game.Restart();
        // After the restart a second tap grants nothing more, so there is still one hat.
        Ui.Tap(Get<EntitySleds>().ViewObjectPosition);
        Assert.Equal(1, Ui.Items.ItemCount(Hat));
    }

    [Fact]
    public void ATapOnTheSnowmanBeingDecoratedShowsSantasRequestAndServingSantaDecoratesItForGood()
    {
        // The sleigh's hat is collected first, so there is something to hand to Santa.
        Ui.Tap(Get<EntitySleds>().ViewObjectPosition);
        Assert.False(Part("hat").enabled);
        Ui.Tap(Get<EntitySnowman>().ViewObjectPosition);
        // While the snowman is being decorated, tapping it shows Santa's request, so the window is
        // titled "Santa".
        Assert.Equal("Santa", MobsTitle());
        HandOver(Get<EntitySanta>());

        // Serving Santa pays coins and uses up the hat. The snowman records the hat, shows it but
        // not the nose yet, and Santa's next quest asks for the carrot.
        Assert.Equal(120, Ui.Items.ItemCount(Coins));
        Assert.Equal(0, Ui.Items.ItemCount(Hat));
        Assert.Equal(new[] { Hat }, Get<EntitySnowman>().ItemsAcquired);
        Assert.True(Part("hat").enabled);
        Assert.False(Part("nose").enabled);
        Assert.Equal(Carrot, Get<EntitySanta>().Quest.tasks[0].itemID);

        game.Restart();
        Assert.True(Part("hat").enabled);
        Assert.False(Part("nose").enabled);
    }

    [Fact]
    public void OutOfItsDecorationTheSnowmanShowsAndTakesItsOwnRequest()
    {
        var snowman = Get<EntitySnowman>();
        // Setting the state to NONE takes the snowman out of its decoration, so a tap shows its
        // own request.
        snowman.StateChange(EntityState.NONE);
        Ui.Tap(snowman.ViewObjectPosition);
        Assert.Equal("Snowman", MobsTitle());
        HandOver(snowman);

        // Handing over the wheat leaves two and pays coins, and the snowman has no quest left.
        Assert.Equal(110, Ui.Items.ItemCount(Coins));
        Assert.Equal(2, Ui.Items.ItemCount(Wheat));
        Assert.Null(snowman.Quest);
    }

    [Fact]
    public void WithSantaNotYetOnTheMapTheSnowmanPointsAtTheSleigh()
    {
        Get<EntitySanta>().ViewObjectDestroy();
        // One frame lets the destroyed view take effect before the snowman is tapped.
        EngineLoop.Frame(GameHost.FrameTime);
        Ui.Tap(Get<EntitySnowman>().ViewObjectPosition);

        Assert.False(Ui.Window<UIMobsInterface>().IsOpened);
        Assert.Contains("Santa first", GameHost.Screen());
        // The mobs window stays closed, and the camera moves so the sleigh's screen point lies
        // within one pixel of (640, 360); the point is printed if not.
        Assert.True(Vector2.Distance(PointOf(Get<EntitySleds>()), new Vector2(640, 360)) < 1f, PointOf(Get<EntitySleds>()).ToString());
    }

    [Fact]
    public void SantaServedBeforeItsViewIsMadeTakesItsNextQuest()
    {
        var santa = Get<EntitySanta>();
        var data = santa.EntityData;
        santa.Destroy();
        // Santa is destroyed and made again from its data at the origin, with no view, before
        // being served.
        santa = (EntitySanta)EntityBase.Create(data, Vector3.zero);

        // TryCompleteQuest succeeds without a view and moves Santa on to the carrot quest.
        Assert.True(santa.TryCompleteQuest());
        Assert.Equal(Carrot, santa.Quest.tasks[0].itemID);
    }
}
