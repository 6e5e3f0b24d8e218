/*
 * Runs single tutorial stages against a freshly started game and checks their effect on the port,
 * the sleigh, the camera and the port quests. Each test builds its stages on one Tutorial
 * component through Play, which returns the stage so the test can read IsComplete. The last test
 * starts its own tutorial from a Player.OnBeforeLoad handler, so that stage begins before the
 * profile has loaded.
 */
using System;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PortStageTests
{
    const int Wheat = 4, Bread = 6;
    readonly Tutorial tutorial;
    readonly GameFixture game;

    public PortStageTests(GameFixture _game)
    {
        game = _game;
        _game.FreshStart();
        // Each test gets its own Tutorial object; Play later fills in its stage list.
        tutorial = new GameObject("TutorialTest").AddComponent<Tutorial>();
    }

    static T Get<T>() where T : EntityBase
    {
        return Player.Current.Entities.GetEntity<T>();
    }

    static TaskManagerBasic Tasks
    {
        get { return Player.Current.Tasks; }
    }

    // The tutorial runs the stage, then one that waits all through the test
    T Play<T>(Action<T> _set = null) where T : TutorialStage
    {
        var stage = tutorial.gameObject.AddComponent<T>();
        if (_set != null)
            _set(stage);
        // The hold stage waits for 99 bread, which these tests never give, so the tutorial stays
        // on it and does not finish or tear down the stage under test.
        var hold = tutorial.gameObject.AddComponent<TutorialConditionsOnItemCollected>();
        hold.ItemData = ItemDatabase.instance[Bread];
        hold.Count = 99;
        // The list is replaced whole so that only these two stages run, the stage under test
        // first.
        tutorial.Stages = new TutorialStage[] { stage, hold }.ToList();
        Tutorials.Play(tutorial);
        return stage;
    }

    [Fact]
    public void StartShipSendsTheShipAsIfEveryBoxWereLoaded()
    {
        // The port's quests are read before the stage runs, since sending the ship takes them out
        // of the active quests.
        var quests = Get<EntityPort>().Requests.Select(r => r.BaseQuest).ToArray();
        Play<TutorialActionStartShip>();
        Assert.True(Get<EntityPort>().NextArriveTime > 0);
        Assert.All(quests, q => Assert.DoesNotContain(q, Tasks.ActiveQuests));
    }

    [Fact]
    public void FocusSledsCentresTheCameraOnTheSleighAndMakesItTheTarget()
    {
        Play<TutorialActionFocusSleds>();
        var sleigh = Get<EntitySleds>().Vehicle;
        Assert.Contains(sleigh.gameObject, tutorial.UITargets);
        Vector2 point = GameCamera.CameraActive.WorldToScreenPoint(sleigh.transform.position);
        // The sleigh must land within one pixel of the screen point (640, 360), which the test
        // takes as the centre; the point is the failure message.
        Assert.True(Vector2.Distance(point, new Vector2(640, 360)) < 1f, point.ToString());
    }

    [Fact]
    public void PortQuestDoneWaitsForAQuestThePlayerCanDo()
    {
        // Removing all wheat leaves no active quest ready, which the next assert checks.
        Ui.Items.RemoveItem(Wheat, (int)Ui.Items.ItemCount(Wheat));
        Assert.DoesNotContain(Tasks.ActiveQuests, q => q.ready);
        var stage = Play<TutorialConditionPortQuestDone>(s => s.ManagerType = typeof(TaskManagerBasic));
        Assert.False(stage.IsComplete);
        // Two wheat are what the first port request takes, so adding them makes that quest ready
        // and the stage complete.
        Ui.Items.AddItem(Wheat, 2);
        Assert.True(stage.IsComplete);
    }

    [Fact]
    public void PortQuestDoneGivesTheItemsOfTheFirstQuestWhenAsked()
    {
        Ui.Items.RemoveItem(Wheat, (int)Ui.Items.ItemCount(Wheat));
        // With AddLackingItems the stage gives the missing wheat itself, so it is complete at once
        // and the first active quest is ready.
        var stage = Play<TutorialConditionPortQuestDone>(s => { s.ManagerType = typeof(TaskManagerBasic); s.AddLackingItems = true; });
        Assert.True(stage.IsComplete);
        Assert.True(Tasks.ActiveQuests[0].ready);
    }

    [Fact]
    public void PortQuestDoneBegunWhileTheProfileLoadsGivesTheLackingItemsOnceTheQuestsAreIn()
    {
        Ui.Items.RemoveItem(Wheat, (int)Ui.Items.ItemCount(Wheat));
        TutorialConditionPortQuestDone stage = null;
        // The handler makes a second tutorial and plays it while the player is still loading,
        // before any quest is in.
        Action<Player, bool> begin = (_player, _start) =>
        {
            var early = new GameObject("TutorialEarly").AddComponent<Tutorial>();
            stage = early.gameObject.AddComponent<TutorialConditionPortQuestDone>();
            stage.ManagerType = typeof(TaskManagerBasic);
            stage.AddLackingItems = true;
            early.Stages.Add(stage);
            Tutorials.Play(early);
        };
        game.Restart(() => Player.OnBeforeLoad += begin);
        // The handler is taken off again so later restarts in the same fixture do not start
        // another tutorial.
        Player.OnBeforeLoad -= begin;
        Assert.True(stage.IsComplete);
        Assert.True(Tasks.ActiveQuests[0].ready);
    }
}
