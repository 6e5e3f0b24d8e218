/*
 * Checks each kind of tutorial stage by building a throwaway tutorial on one GameObject, adding
 * stage components to it and playing a chosen list of them against the game state the shared
 * fixture resets. Stage creates and sets up a stage, Target and Hold are ready-made stages, Play
 * replaces the tutorial's stage list and starts it, and Waiting reports whether a stage is still
 * holding the tutorial. Asserts made right after Play rely on the tutorial running through every
 * stage that does not wait before control returns. Several tests call Play more than once on the
 * same tutorial, each time with a fresh list.
 */
using System;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class StageTests
{
    /// <summary>
    /// Bread and Garland are item ids for ItemDatabase and Ui.Items; Board and Citizen are entity
    /// ids for Entity, not data ids.
    /// </summary>
    const int Bread = 6, Board = 120, Citizen = 121, Garland = 161;
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own tutorial object, and
    /// all stage components of that test live on it.
    /// </summary>
    readonly Tutorial tutorial;

    public StageTests(GameFixture _game)
    {
        // The reset comes first so the tutorial object is made inside the fresh game state.
        _game.FreshStart();
        tutorial = new GameObject("TutorialTest").AddComponent<Tutorial>();
    }

    static EntityBase Entity(int _eID)
    {
        // Looks an entity up by its own id, cast to the ushort the entity list takes; Data below
        // looks up a database entry instead, and stages take entries.
        return Player.Current.Entities.GetEntityByID((ushort)_eID);
    }

    static EntityData Data(int _id)
    {
        return EntityDatabase.instance[_id];
    }

    static bool HudShown
    {
        // The HUD counts as shown while the screen dump lists the main interface's coins text.
        get { return GameHost.Screen().Contains("UIMainInterface/coinsText"); }
    }

    // A stage of the test's tutorial, set as the action says
    T Stage<T>(Action<T> _set = null) where T : TutorialStage
    {
        // Adding the component does not put it in the tutorial's stage list; only Play does, so a
        // stage made here runs only when passed to Play.
        var stage = tutorial.gameObject.AddComponent<T>();
        // The setter runs before the stage is returned, so its fields are in place before Play can
        // start it.
        if (_set != null)
            _set(stage);
        return stage;
    }

    TutorialActionSetTarget Target(int _dataId)
    {
        // Makes the given database entry the tutorial's target, which the stages after it in the
        // same Play act on.
        return Stage<TutorialActionSetTarget>(s => s.Entity = Data(_dataId));
    }

    // A stage that waits all through the test
    TutorialStage Hold()
    {
        // Asks for 99 bread, which no test here collects, so the tutorial stays playing and what
        // earlier stages left, such as Targets or UITargets, can still be read.
        return Stage<TutorialConditionsOnItemCollected>(s => { s.ItemData = ItemDatabase.instance[Bread]; s.Count = 99; });
    }

    // The tutorial runs these stages from the first
    void Play(params TutorialStage[] _stages)
    {
        // Replaces rather than appends, so stages from an earlier Play stay as components but do
        // not run again.
        tutorial.Stages = _stages.ToList();
        Tutorials.Play(tutorial);
    }

    bool Waiting
    {
        // True while a stage still waits; false once the tutorial has run past its last stage or
        // was stopped.
        get { return Tutorials.IsPlaying(tutorial); }
    }

    [Fact]
    public void EntityStagesSpawnTheirTargetsAddAndCompleteTheirJobsAndPackThemInTents()
    {
        // Spawns two entities with data id 50 at the given point and, with SetTarget, makes them
        // the tutorial's targets; Hold keeps the tutorial playing so Targets can be compared.
        Play(Stage<TutorialActionSpawn>(s => { s.Entity = Data(50); s.Count = 2; s.SetTarget = true; s.Position = new Vector3(-8f, 0f, -10f); }), Hold());
        var chickens = Player.Current.Entities.GetEntities(Data(50));
        Assert.Equal(2, chickens.Count);
        // Both sides are sorted by ID so the check ignores the order of spawning and of Targets.
        Assert.Equal(chickens.OrderBy(e => e.ID), tutorial.Targets.OrderBy(e => e.ID));
        // Stops the held tutorial so the next Play starts from a tutorial that is not running.
        tutorial.Stop();

        // InstantFinished false leaves the bread job running, so it is still the current job when
        // read.
        Play(Target(60), Stage<TutorialActionJobAdd>(s => { s.Job = ItemDatabase.instance[Bread]; s.InstantFinished = false; }));
        var jobs = Entity(60).GetData<ComponentJobQueueData>();
        Assert.Equal(Bread, jobs.GetCurrentJob().ID);
        // Completing with CollectDrop both ends the job and takes its drop, which leaves the queue
        // empty and puts one bread in the items.
        Play(Target(60), Stage<TutorialActionJobComplete>(s => s.CollectDrop = true));
        Assert.False(jobs.GotJob() || jobs.GotDrop());
        Assert.Equal(1, Ui.Items.ItemCount(Bread));

        // Packing entity 2's data keeps the count of those entities and turns each into an
        // EntityBuilder.
        Play(Target(2), Stage<TutorialActionPackEntity>());
        Assert.All(Player.Current.Entities.GetEntities(Data(2)), e => Assert.IsType<EntityBuilder>(e));
        Assert.Equal(2, Player.Current.Entities.GetEntities(Data(2)).Count);
    }

    [Fact]
    public void UnitStagesWalkTheUnitsOfTheirTargetsAndWaitUntilTheyArrive()
    {
        var dog = Object.FindObjectOfType<YardUnit>();
        var point = new Vector3(0f, 0f, -2f);
        // The move stage waits until the unit reaches the point; 40 seconds of frames are run so
        // it can arrive, and within 0.05 counts as there.
        Play(Target(21), Stage<TutorialActionMove>(s => s.Target = point));
        Assert.True(Waiting);
        EngineLoop.Run(40f);
        Assert.False(Waiting);
        Assert.True((dog.transform.position - point).magnitude < 0.05f);

        var path = new GameObject("Path").AddComponent<BezierPath>();
        // A four-point path starting where the unit just stopped, stepping one unit along x at
        // each point.
        path.points = new[] { point, new Vector3(1f, 0f, -2f), new Vector3(2f, 0f, -2f), new Vector3(3f, 0f, -2f) };
        Play(Target(21), Stage<TutorialActionMovePath>(s => s.Path = path));
        Assert.True(Waiting);
        EngineLoop.Run(20f);
        Assert.False(Waiting);

        // This run has no target stage, and the path stage does not wait.
        Play(Stage<TutorialActionMovePath>(s => s.Path = path));
        Assert.False(Waiting);
    }

    [Fact]
    public void VisualStagesPlayASoundShowABubbleOverTheTargetAndHideTheHUDUntilTheyShowIt()
    {
        // PlaySound, ShowBubble and MainUI with Show false all finish at once, so their effects
        // can be checked right after Play.
        Play(Target(60), Stage<TutorialActionPlaySound>(s => s.SoundName = "tutorial_sound"), Stage<TutorialActionShowBubble>(s => s.Time = 2f),
            Stage<TutorialActionMainUI>(s => s.Show = false));
        Assert.Equal("tutorial_sound", AudioController.Played.Last());
        Assert.NotNull(Entity(60).ViewObject.GetComponentInChildren<IconBubble>());
        Assert.False(HudShown);
        // Opening and closing another window must not bring the hidden HUD back.
        Ui.Window<UIHintInterface>().Open();
        Ui.Window<UIHintInterface>().Close();
        Assert.False(HudShown);

        // 2.5 seconds passes the bubble's Time of 2, so the bubble is gone after it.
        EngineLoop.Run(2.5f);
        Assert.Null(Entity(60).ViewObject.GetComponentInChildren<IconBubble>());
        Play(Stage<TutorialActionMainUI>(s => s.Show = true));
        Assert.True(HudShown);
    }

    [Fact]
    public void AnAnimationStageWaitsForItsWindowToCloseEachTimeItsTutorialPlays()
    {
        var window = Ui.Window<UITraningAnimation>();
        var ok = Ui.Field<Button>(window, "okButton");
        // Two animation stages, the second with DragToProduce; the same array is played twice to
        // check that a replay behaves like the first play.
        var stages = new TutorialStage[] { Stage<TutorialActionShowAnimation>(), Stage<TutorialActionShowAnimation>(s => s.typeAnim = TraningAnimationEnum.DragToProduce) };
        for (int play = 0; play < 2; play++)
        {
            Play(stages);
            Assert.True(window.IsOpened);
            // While the animation window is open, the HUD's quit button is refused.
            Assert.False(GameHost.Click("GUIManager/UIMainInterface/quitButton"));
            // The first OK ends the first animation and the second one opens the same window at
            // once, so it stays open and the tutorial keeps waiting.
            Assert.True(Ui.Click(ok));
            Assert.True(window.IsOpened);
            Assert.True(Waiting);
            Assert.True(Ui.Click(ok));
            Assert.False(window.IsOpened);
            Assert.False(Waiting);
        }
    }

    [Fact]
    public void FlowStagesKeepTheTutorialWeakUntilTheConditionsEndThenSaveOnlyWhenWeakAndGoToAStage()
    {
        // OnSaved is a static event, so the handler is removed in finally to keep the count from
        // reaching other tests.
        int saves = 0;
        Action<Player> count = _ => saves++;
        Player.OnSaved += count;
        try
        {
            var weak = Stage<TutorialActionSetWeak>();
            // Stages by index: 0 waits for one bread, 1 ends the conditions, 2 saves, 3 jumps to
            // 5, 4 plays a sound that must be skipped, 5 sets weak, 6 saves, 7 waits for two
            // bread.
            Play(Stage<TutorialConditionsOnItemCollected>(s => s.ItemData = ItemDatabase.instance[Bread]), Stage<TutorialActionConditionsEnd>(),
                Stage<TutorialActionSave>(), Stage<TutorialActionGoTo>(s => s.Target = weak), Stage<TutorialActionPlaySound>(s => s.SoundName = "skipped"),
                weak, Stage<TutorialActionSave>(), Stage<TutorialConditionsOnItemCollected>(s => { s.ItemData = ItemDatabase.instance[Bread]; s.Count = 2; }));
            // While stage 0 waits, the tutorial is weak.
            Assert.True(tutorial.IsWeak);
            // A save by the player counts once, so saves is 1.
            Player.Current.Save();
            Assert.Equal(1, saves);

            // One bread passes stage 0 and runs on to stage 7; saves goes from 1 to 2, so only one
            // of the two Save stages saved: stage 1 ends the weak state before stage 2, and stage
            // 5 sets it again before stage 6.
            Ui.Items.AddItem(Bread, 1);
            Assert.Equal(2, saves);
            Assert.True(tutorial.IsWeak);
            // Stage 7 needs two bread and only one was added, so it waits there.
            Assert.Equal(7, tutorial.Stages.IndexOf(tutorial.currentStage));
            Assert.DoesNotContain("skipped", AudioController.Played);
        }
        finally
        {
            Player.OnSaved -= count;
        }
    }

    [Fact]
    public void AQuestItemStageTargetsTheHUDButtonOfItsOwnQuestAndGoesOnWhenThereIsNone()
    {
        // With no quest begun the stage has no button to point at and goes on at once.
        Play(Stage<TutorialActionShowQuestITem>());
        Assert.False(Waiting);

        // Two pending quests begin, giving two HUD quest entries, one of them the current story
        // quest.
        Player.Current.Quests.QuestPendingBegin();
        Player.Current.Quests.QuestPendingBegin();
        var story = Player.Current.Quests.QuestsStory.GetCurrents().Single();
        // The button whose QuestActionsOrder is the story quest is the one the stage must point
        // at, not the other entry.
        var button = UIActiveQuest.instance.QuestGuiList.entries.OfType<UiActiveQuestButton>().Single(b => b.QuestActionsOrder == story);
        Assert.Equal(2, UIActiveQuest.instance.QuestGuiList.entries.Count);
        var act = story.Active;
        var stage = act.gameObject.AddComponent<TutorialActionShowQuestITem>();
        act.Stages.Add(stage);
        // A hold stage after it keeps the quest's tutorial from ending so UITargets can be read.
        var hold = act.gameObject.AddComponent<TutorialConditionsOnItemCollected>();
        hold.ItemData = ItemDatabase.instance[Bread];
        act.Stages.Add(hold);
        // Links are refreshed after the stages are added and before StateChange moves the quest's
        // tutorial to the new stage.
        act.RefreshLinks();
        act.StateChange(stage);
        Assert.Equal(new[] { button.gameObject }, act.UITargets);
    }

    [Fact]
    public void EntityConditionsCompleteWhenAnEntityOfTheirEntryIsBuiltAndWhenItsViewShows()
    {
        // Count 2 completes here after one build, and the next test needs two builds for count 3,
        // so one entity of data 3 is owned before the build.
        Play(Stage<TutorialConditionEntityGot>(s => { s.Entity = Data(3); s.Count = 2; }));
        // Creating the site does not count; only Build does.
        var site = EntityBuilder.CreateStatic(Data(3), new Vector3(-10f, 0f, -10f), true);
        Assert.True(Waiting);
        site.Build();
        Assert.False(Waiting);

        // The view is destroyed first so the view condition starts out waiting.
        Entity(50).ViewObjectDestroy();
        Play(Stage<TutorialConditionViewEnable>(s => s.Entity = Data(50)));
        Assert.True(Waiting);
        Entity(50).ViewObjectCreate();
        Assert.False(Waiting);
    }

    [Fact]
    public void AnEntityConditionWaitsForItsCountAndAViewConditionForAnEntityNotYetOwned()
    {
        Play(Stage<TutorialConditionEntityGot>(s => { s.Entity = Data(3); s.Count = 3; }));
        EntityBuilder.CreateStatic(Data(3), new Vector3(-10f, 0f, -10f), true).Build();
        Assert.True(Waiting);
        EntityBuilder.CreateStatic(Data(3), new Vector3(-12f, 0f, -10f), true).Build();
        Assert.False(Waiting);

        // No entity of data 100 is owned yet; the condition waits until one is created and its
        // view is made.
        Play(Stage<TutorialConditionViewEnable>(s => s.Entity = Data(100)));
        Assert.True(Waiting);
        EntityBase.Create(Data(100), new Vector3(-10f, 0f, -12f)).ViewObjectCreate();
        Assert.False(Waiting);
    }

    [Fact]
    public void AJobStageWithNoJobStillFinishesTheTargetsRunningJobs()
    {
        Play(Target(60), Stage<TutorialActionJobAdd>(s => { s.Job = ItemDatabase.instance[Bread]; s.InstantFinished = false; }));
        var jobs = Entity(60).GetData<ComponentJobQueueData>();
        // A null job adds nothing but finishes the bread job left running, so there is no current
        // job and its drop is ready.
        Play(Target(60), Stage<TutorialActionJobAdd>(s => s.Job = null));
        Assert.Null(jobs.GetCurrentJob());
        Assert.True(jobs.GotDrop());
    }

    [Fact]
    public void ItemAndLevelConditionsWaitForTheCountTheLevelsAnimationAndItsWindow()
    {
        Play(Stage<TutorialConditionsOnItemCollected>(s => { s.ItemData = ItemDatabase.instance[Bread]; s.Count = 2; }));
        // One of the two bread leaves the condition waiting; the second completes it.
        Ui.Items.AddItem(Bread, 1);
        Assert.True(Waiting);
        Ui.Items.AddItem(Bread, 1);
        Assert.False(Waiting);

        Play(Stage<TutorialConditionOnLevel>(s => s.Level = 2));
        // The level is reached at once but the condition keeps waiting until a second of frames
        // has run.
        Player.Current.LevelUp();
        Assert.Equal(2, Player.Current.level);
        Assert.True(Waiting);
        EngineLoop.Run(1f);
        Assert.False(Waiting);

        // With WaitForWindow the condition, already at level 2, waits until the level-up window is
        // closed.
        Play(Stage<TutorialConditionOnLevel>(s => { s.Level = 2; s.WaitForWindow = true; }));
        Assert.True(Waiting);
        Assert.True(Ui.Window<UILevelUpInterface>().IsOpened);
        Ui.Window<UILevelUpInterface>().Close();
        Assert.False(Waiting);
    }

    [Fact]
    public void WindowConditionsWaitForTheirWindowToOpenAndForEveryWindowToClose()
    {
        var hint = Ui.Window<UIHintInterface>();
        Play(Stage<TutorialConditionWindowOpened>(s => s.Target = hint), Stage<TutorialConditionNoWindows>());
        // Opening the storage window does not satisfy a condition that waits for the hint window.
        UINewStorage.Show();
        Assert.IsType<TutorialConditionWindowOpened>(tutorial.currentStage);
        hint.Open();
        Assert.IsType<TutorialConditionNoWindows>(tutorial.currentStage);
        hint.Close();
        Assert.False(Waiting);
    }

    [Fact]
    public void APlayCountConditionWaitsForTheOtherTutorialToEnd()
    {
        var other = new GameObject("Other").AddComponent<Tutorial>();
        var collected = other.gameObject.AddComponent<TutorialConditionsOnItemCollected>();
        collected.ItemData = ItemDatabase.instance[Bread];
        other.Stages.Add(collected);
        // The Played type waits until the other tutorial has finished one play.
        Play(Stage<TutorialConditionPlayCount>(s => { s.Target = other; s.Type = TutorialConditionPlayCount.ConditionType.Played; }));
        // The other tutorial starts after this one and waits for one bread.
        Tutorials.Play(other);
        Assert.True(Waiting);
        // The bread ends the other tutorial, raising its play count to 1, which ends the waiting
        // stage.
        Ui.Items.AddItem(Bread, 1);
        Assert.Equal(1, Tutorials.PlayCount(other));
        Assert.False(Waiting);
    }

    [Fact]
    public void UITargetStagesPointAtTheOrdersSendButtonTheMobsMenuAndTheTreesOwnedDecor()
    {
        // The mobs window is shown for the citizen and closed again, and the garland added and the
        // tree tapped, so the UI the stages point at exists.
        UIMobsInterface.Show((EntityCitizen)Entity(Citizen));
        var mobs = Ui.Window<UIMobsInterface>();
        mobs.Close();
        Ui.Items.AddItem(Garland, 1);
        Ui.Tap(Player.Current.Entities.GetEntity<EntityChristmasTree>().ViewObjectPosition);
        Play(Stage<TutorialActionTargetUIOrders>(s => s.SendButton = true), Stage<TutorialActionTargetMobUI>(s => s.ShowButton = true),
            Stage<TutorialActionSelectTreeDecor>(), Hold());
        // UITargets lists the objects of all three stages in stage order: the orders send button,
        // the mobs window's needs, mob parent and show-item button, then the garland's item
        // object.
        Assert.Equal(new[] { Ui.Window<UIOrdersInterface>().detailPanel.sendButton.gameObject, mobs.needs, mobs.mobParent,
            mobs.showItemButton.gameObject, UIFeedBase.GetItemObject(ItemDatabase.instance[Garland], true) }, tutorial.UITargets);
    }

    [Fact]
    public void TheBoardConditionWaitsForAnOrderThatCanBeSentAndGivesTheLackingItemsOnceTheShipIsBack()
    {
        var board = (Mimenia.SDK.Quests.EntityBoard)Entity(Board);
        foreach (int id in new[] { 4, 5, Bread })
            Ui.Items.AddItem(id, -Ui.Items.ItemCount(id));
        Play(Target(Board), Stage<TutorialConditionEntityBoardReady>());
        Assert.True(Waiting);
        var order = board.Tasks[0];
        foreach (var task in order.tasks)
            Ui.Items.AddItem(task.itemID, task.itemCount);
        Assert.False(Waiting);

        // Sends the order, so its ship is away.
        Assert.True(board.TryCompleteQuest(order, null));
        // With AddLackingItems the condition waits until the ship is back; SpeedUp brings it back
        // at once.
        Play(Target(Board), Stage<TutorialConditionEntityBoardReady>(s => s.AddLackingItems = true));
        Assert.True(Waiting);
        board.SpeedUp(order);
        Assert.False(Waiting);

        // Without a target the board condition goes on at once.
        Play(Stage<TutorialConditionEntityBoardReady>());
        Assert.False(Waiting);
    }

    [Fact]
    public void NPCStagesWaitForAnArrivedCitizensReadyRequestAndGiveItANewOneAndTheTouristStageStopsTheSpawner()
    {
        var citizen = (EntityCitizen)Entity(Citizen);
        var request = citizen.Quest;
        foreach (var task in request.tasks)
            Ui.Items.AddItem(task.itemID, -Ui.Items.ItemCount(task.itemID));
        Play(Target(Citizen), Stage<TutorialConditionQuestDone>());
        Assert.True(Waiting);
        foreach (var task in request.tasks)
            Ui.Items.AddItem(task.itemID, task.itemCount);
        // Twenty seconds of frames let the citizen arrive, which the condition also needs.
        EngineLoop.Run(20f);
        Assert.False(Waiting);

        Play(Target(Citizen), Stage<TutorialActionGrotResetQuest>());
        // The GrotResetQuest stage leaves this citizen's request as it is, while the NPCResetQuest
        // stage replaces it and drops the old one from the active quests.
        Assert.Same(request, citizen.Quest);
        Play(Target(Citizen), Stage<TutorialActionNPCResetQuest>());
        Assert.NotSame(request, citizen.Quest);
        Assert.DoesNotContain(request, Player.Current.Tasks.ActiveQuests);

        // IsEnabled false on this stage turns the tourist spawner off.
        Play(Stage<TouristSpawnerTutHandle>(s => s.IsEnabled = false));
        Assert.False(TouristSpawner.Instance.IsEnabled);
    }
}
