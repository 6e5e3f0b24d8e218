/*
 * Exercises repairable buildings on a fresh profile. It covers the dialog that pays for a repair,
 * the tent shown while the repair job runs, and the tap that claims it. It also covers what
 * follows, such as a barn that becomes a working farm or a tower replaced by another entity.
 * Entities are fetched by fixed ids and tapped at their view position, and Repair chains the pay,
 * wait and claim steps. Restarts check that a claimed repair is saved.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class RepairTests
{
    /// <summary>
    /// Item ids go to ItemCount and AddItem, entity ids to GetEntityByID, and Workshop is compared
    /// with EntityData.id.
    /// </summary>
    const int Coins = 1, Exp = 3, Wheat = 4, Barn = 101, Tower = 102, Workshop = 103;
    readonly GameFixture game;

    public RepairTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static T Entity<T>(int _eID) where T : EntityBase
    {
        // The cast throws if the id belongs to another entity type. It passes null through for an
        // id with no entity, as after the tower is replaced.
        return (T)Player.Current.Entities.GetEntityByID((ushort)_eID);
    }

    static void TapOn(EntityBase _entity)
    {
        Ui.Tap(_entity.ViewObjectPosition);
    }

    static bool ClickOk()
    {
        return Ui.Click(Ui.Field<Button>(Ui.Window<UIDefaultNeedItem>(), "okButton"));
    }

    static TentGenerator Tent(EntityBase _entity)
    {
        // Null once the tent is removed from the view, which the tests assert.
        return _entity.ViewObject.GetComponent<TentGenerator>();
    }

    [Fact]
    public void ABrokenBarnIsPaidRepairedInATentWhoseProgressATapShowsAndClaimedRepairedForGood()
    {
        var barn = Entity<EntityRepairableBusiness>(Barn);
        TapOn(barn);
        // The dialog shows 100 coins held against 30 asked. Paying leaves 70 coins and takes all
        // the wheat: three, since the next test is left with two after removing one.
        Assert.Contains("countText: \"100/30\"", GameHost.Screen());
        Assert.True(ClickOk());
        Assert.Equal(70, Ui.Items.ItemCount(Coins));
        Assert.Equal(0, Ui.Items.ItemCount(Wheat));
        Assert.True(barn.IsRepairing);
        // The ribbon stays hidden while the job runs and shows once the repair is done.
        Assert.False(Tent(barn).Ribbon.activeSelf);

        TapOn(barn);
        Assert.True(Ui.Window<UIProgressInterface>().IsOpened);
        // the repair's 30 s, less the part of a second the clock may have turned since it began
        float left = barn.GetData<ComponentJobQueueData>().GetCurrentJob().Timer;
        Assert.InRange(left, 29f, 30f);
        Assert.Contains("timeText: \"" + Mimenia.SDK.Tools.Clocks.SecToTime(left) + "\"", GameHost.Screen());
        // 31 s runs past the 30 s repair.
        EngineLoop.Run(31f);
        Assert.True(Tent(barn).Ribbon.activeSelf);
        // The balloons are captured before the claim, so their detaching and later destruction can
        // be checked.
        var balloons = Tent(barn).GetComponentsInChildren<BalloonController>();

        TapOn(barn);
        Assert.True(barn.IsRepaired);
        Assert.Equal(5, Ui.Items.ItemCount(Exp));
        Assert.All(balloons, b => Assert.Null(b.transform.parent));
        EngineLoop.Run(1f);
        // A second after the claim the tent component is gone, and the view's mode switcher is at
        // mode 1.
        Assert.Null(barn.ViewObject.GetComponent<TentGenerator>());
        Assert.Equal(1, barn.ViewObject.GetComponent<EntityModeSwitcher>().Mode);
        EngineLoop.Run(6f);
        // Unity's overloaded == makes a destroyed object compare equal to null, which Assert.Null
        // would not detect.
        Assert.All(balloons, b => Assert.True(b == null));

        game.Restart();
        Assert.True(Entity<EntityRepairableBusiness>(Barn).IsRepaired);
        TapOn(Entity<EntityBase>(Barn));
        // Once repaired, even after a restart, a tap opens the factory window instead of the
        // repair dialog.
        Assert.True(Ui.Window<UIFactory>().IsOpened);
    }

    [Fact]
    public void ShortOfTheRepairItemsTheRepairIsDeclined()
    {
        // One wheat short, three becomes two, so Ok declines: no job, no tent, and neither coins
        // nor wheat are taken.
        Ui.Items.RemoveItem(Wheat, 1);
        var barn = Entity<EntityRepairableBusiness>(Barn);
        TapOn(barn);
        Assert.True(ClickOk());
        Assert.False(barn.IsRepairing);
        Assert.Equal(100, Ui.Items.ItemCount(Coins));
        Assert.Equal(2, Ui.Items.ItemCount(Wheat));
        Assert.Null(Tent(barn));
    }

    [Fact]
    public void TheWizardTowerIsReplacedByItsNextEntityAfterRepair()
    {
        var tower = Entity<EntityWizardTower>(Tower);
        var place = tower.ViewObjectPosition;
        TapOn(tower);
        Assert.True(ClickOk());
        // 11 s lets the tower's repair finish before the claiming tap.
        EngineLoop.Run(11f);
        TapOn(tower);
        Assert.True(tower.IsRepaired);
        EngineLoop.Run(1.5f);

        // The tower's id no longer resolves, and exactly one business stands at its former
        // position.
        Assert.Null(Entity<EntityBase>(Tower));
        var next = Player.Current.Entities.GetEntities<EntityBusiness>().Single(e => e.ViewObjectPosition == place);
        game.Restart();
        Assert.Null(Entity<EntityBase>(Tower));
        // After the restart the tower is still gone, and the count of two Workshop entities
        // includes the one that took its place.
        Assert.Equal(2, Player.Current.Entities.GetEntities<EntityBusiness>().Count(e => e.EntityData.id == Workshop));
    }

    static void Repair(EntityBase _entity, float _time)
    {
        TapOn(_entity);
        Assert.True(ClickOk());
        // One extra second past the job's time makes sure it has finished before the claiming tap.
        EngineLoop.Run(_time + 1f);
        TapOn(_entity);
    }

    [Fact]
    public void TheRepairedBarnsBedsGrowByTheStagesOfItsJobAndAreHarvestedWithItsGoods()
    {
        var barn = Entity<EntityRepairableBusiness>(Barn);
        Repair(barn, 30f);
        // The repair used up all the wheat, so one is added back for the recipe.
        Ui.Items.AddItem(Wheat, 1);
        TapOn(barn);
        // The second recipe cell of the factory window is dragged onto the barn's screen point to
        // start that job.
        var cell = GameHost.PathOf(Ui.Window<UIFactory>().GetComponentsInChildren<ReceipeItem>()[1].transform);
        Assert.True(GameHost.Drag(cell, new Vector2[] { GameCamera.CameraActive.WorldToScreenPoint(barn.ViewObjectPosition) }));
        Ui.Window<UIFactory>().Close();
        var beds = barn.ViewObject.GetComponentsInChildren<FarmBarnAnimator>();
        EngineLoop.Run(2f);
        // currentState and stage are joined into one string, for example "grow" and 1 become
        // "grow1".
        Assert.All(beds, b => Assert.Equal("grow1", b.currentState + "" + b.stage));
        // At 2 s the beds are at grow stage 1, at 42 s at stage 3, and at 62 s they are ready.
        EngineLoop.Run(40f);
        Assert.All(beds, b => Assert.Equal("grow3", b.currentState + "" + b.stage));
        EngineLoop.Run(20f);
        Assert.All(beds, b => Assert.Equal(FarmBarmAnimState.ready, b.currentState));
        TapOn(barn);
        // Tapping the ready barn claims one of item 5, and two seconds later the beds play their
        // harvest state.
        Assert.Equal(1, Ui.Items.ItemCount(5));
        EngineLoop.Run(2f);
        Assert.All(beds, b => Assert.Equal(FarmBarmAnimState.harvest, b.currentState));
    }

    [Fact]
    public void APackedBakeryComesBackWithItsJobWhenATapOpensItsFinishedTent()
    {
        var bakery = Entity<EntityBusiness>(60);
        // A job is started before packing, so the test can check that the job comes back with the
        // bakery.
        Assert.True(bakery.StartJob(bakery.jobs.Settings.RecipeList[0].Item.Data));
        var tutorial = new GameObject("Pack").AddComponent<Tutorial>();
        // Builds a two-stage tutorial at runtime: first target the bakery, then pack it.
        tutorial.Stages = new List<TutorialStage> { tutorial.gameObject.AddComponent<TutorialActionSetTarget>(), tutorial.gameObject.AddComponent<TutorialActionPackEntity>() };
        ((TutorialActionSetTarget)tutorial.Stages[0]).Entity = bakery.EntityData;
        Tutorials.Play(tutorial);
        // Packing leaves exactly one builder entity, and its tent already shows the ribbon.
        var builder = Player.Current.Entities.GetEntities<EntityBuilder>().Single();
        Assert.True(Tent(builder).Ribbon.activeSelf);
        EntityBase built = null;
        System.Action<EntityBase, bool> onBuilt = (e, b) => built = e;
        // OnGlobalBuilt is static, so the handler is removed right after the tap to keep it from
        // firing in later tests.
        EntityBuilder.OnGlobalBuilt += onBuilt;
        TapOn(builder);
        EntityBuilder.OnGlobalBuilt -= onBuilt;

        // The built entity carries the bakery's data, is again an EntityBusiness with its job
        // running, and no builder is left.
        Assert.Equal(bakery.EntityData, built.EntityData);
        Assert.IsType<EntityBusiness>(built);
        Assert.True(((EntityBusiness)built).IsWorking());
        Assert.Empty(Player.Current.Entities.GetEntities<EntityBuilder>());
    }

    [Fact]
    public void TheRepairedBarnsYardMadeAgainIsTheOnlyOneListeningToItsJobs()
    {
        var barn = Entity<EntityRepairableBusiness>(Barn);
        Repair(barn, 30f);
        // Makes the barn's view again, and one frame lets the new view set up its listeners.
        barn.ViewObjectCreate();
        EngineLoop.Frame(GameHost.FrameTime);
        // Reads the private OnDropClaimed delegate. Exactly one handler may remain, and it must be
        // the controller in the new view, so the old view no longer listens.
        var claimed = Ui.Field<System.Action<ComponentJobQueueData, EntityDrop>>(barn.GetData<ComponentJobQueueData>(), "OnDropClaimed");
        Assert.Same(barn.ViewObject.GetComponentInChildren<FarmBarnAnimatorsController>(), Assert.Single(claimed.GetInvocationList()).Target);
    }
}
