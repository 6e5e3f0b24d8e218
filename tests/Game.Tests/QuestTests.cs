/*
 * Drives the quest system through the running game as a player would. Each test starts from a
 * fresh profile in the shared fixture and lets the engine loop run so the quest notification
 * appears. It then taps through the UI and checks the printed screen and the quest manager's
 * state. TakePending and OpenWindow are the two UI steps the tests chain, and Running finds a
 * quest's current action order by quest name. Restarts through the fixture check what the saved
 * profile keeps.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The "Game" collection makes these tests share one fixture and run one at a time, as they all
/// drive the same static player and engine loop.
/// </summary>
[Collection("Game")]
public class QuestTests
{
    /// <summary>
    /// Entity id handed to GetEntityByID to destroy one of the cottage quest's houses.
    /// </summary>
    const ushort House = 2;
    /// <summary>
    /// Path prefix of the quest window's elements as they appear in the printed screen.
    /// </summary>
    const string Window = "GUIManager/QuestsInterface/";
    readonly GameFixture game;

    public QuestTests(GameFixture _game)
    {
        game = _game;
        // xUnit builds a new instance for every test, so FreshStart runs before each one and no
        // test sees another's progress.
        game.FreshStart();
    }

    static CBQuestManager Quests
    {
        get { return Player.Current.Quests; }
    }

    static QuestActionsOrder Running(string _quest)
    {
        // Flattens the current action orders of every quest line and takes the first whose owning
        // quest has this name. It returns null once the quest is no longer current, which the
        // reward test relies on.
        return Quests.AllQuests.SelectMany(l => l.GetCurrents()).FirstOrDefault(o => o.OwnerQuest.name == _quest);
    }

    // The notification shows a second after a quest waits; a tap on it begins the quest
    static void TakePending()
    {
        // 1.5 s covers the one-second delay before the notification shows, with some slack.
        EngineLoop.Run(1.5f);
        Assert.Contains("UIQuestNotification/Panel: \"New quest!\"", GameHost.Screen());
        Assert.True(Ui.Click(UIQuestNotification.Instance));
        EngineLoop.Run(0.5f);
    }

    // The quest's HUD button opens the quest window
    static string OpenWindow(string _quest)
    {
        // Single fails the test if no active HUD button matches the quest, or if more than one
        // does.
        var button = UIActiveQuest.instance.QuestGuiList.entries.OfType<UiActiveQuestButton>()
            .Single(b => b.gameObject.activeSelf && b.QuestActionsOrder.OwnerQuest.name == _quest);
        // Ui.Field reads the button through the private field named "button" and clicks it.
        Assert.True(Ui.Click(Ui.Field<Button>(button, "button")));
        EngineLoop.Run(0.5f);
        return GameHost.Screen();
    }

    [Fact]
    public void AStoryQuestIsTakenFromTheNotificationRunsItsActsAndPaysItsRewardOnceThenTheNextOneWaitsForPlay()
    {
        TakePending();
        var order = Running("cottage");
        // the cottage and the houses stand: each act's stage completed inside its Begin and the last act waits for its reward
        Assert.True(order.Acts[0].Stages[0].IsComplete);
        Assert.Same(order.Acts[1], order.Active);
        Assert.True(order.Acts[1].Stages[0].IsComplete);
        EngineLoop.Run(1f);
        var screen = OpenWindow("cottage");
        Assert.Contains(Window + "titleText: \"The cottage\"", screen);
        Assert.Contains(Window + "questItem/objective1/text: \"Build: House\"", screen);
        Assert.Contains(Window + "questItem/objective1/progressText: \"2/2\"", screen);
        Assert.Contains(Window + "rewardsItem/reward0/countText: \"50\"", screen);
        // Counts are taken before the claim, so the checks below are deltas: +50 coins and +1 gem.
        long coins = Ui.Items.Coins.Count, gems = Ui.Items.Gems.Count;
        Assert.True(GameHost.Click(Window + "takeRewardButton"));
        EngineLoop.Run(1f);
        Assert.Equal(coins + 50, Ui.Items.Coins.Count);
        Assert.Equal(gems + 1, Ui.Items.Gems.Count);
        // Claiming the reward ends the quest, so it no longer has a current order.
        Assert.Null(Running("cottage"));
        Assert.True(Quests.IsComplete(Quests.QuestsStory.Quests[0]));

        // the bakery's quest, then the orders quest, whose order is still to be sent
        TakePending();
        TakePending();
        screen = OpenWindow("orders");
        // With its objective at 0/1, the orders quest shows "Ok" instead of a reward. Clicking it
        // pays nothing: coins stay at the earlier total plus 50, and the quest keeps running.
        Assert.Contains(Window + "questItem/objective0/progressText: \"0/1\"", screen);
        Assert.Contains(Window + "takeRewardButton: \"Ok\"", screen);
        Assert.True(GameHost.Click(Window + "takeRewardButton"));
        Assert.Equal(coins + 50, Ui.Items.Coins.Count);
        Assert.NotNull(Running("orders"));
    }

    [Fact]
    public void TheNotificationOffersTheWaitingQuestsOneByOneWithTheGiverOrTheQuestIcon()
    {
        // With nothing taken yet, the first waiting quest offered is the first story quest, shown
        // with its own icon.
        EngineLoop.Run(1.5f);
        var story = Quests.QuestsStory.Quests[0];
        Assert.Same(story, UIQuestNotification.Instance.Quest);
        Assert.Contains(UIQuestNotification.Instance.Panel.GetComponentsInChildren<Image>(), i => i.sprite == story.icon);
        TakePending();
        EngineLoop.Run(1f);
        // Once the story quest is taken, the next waiting one is the first character quest, shown
        // with a "baker" child in the panel instead.
        Assert.Same(Quests.QuestsCharacter.Quests[0], UIQuestNotification.Instance.Quest);
        Assert.NotNull(UIQuestNotification.Instance.Panel.Find("baker"));
        Assert.True(Ui.Click(UIQuestNotification.Instance));
        Assert.NotNull(Running("bakery"));
        // After the bakery quest is taken, no other quest is waiting, so the notification is gone.
        Assert.DoesNotContain("New quest!", GameHost.Screen());
    }

    [Fact]
    public void ARunningQuestGoesOnFromItsActAfterARestartAndADoneObjectiveStaysDone()
    {
        TakePending();
        TakePending();
        OpenWindow("bakery");
        Assert.True(GameHost.Click(Window + "takeRewardButton"));
        // The restart follows the bakery reward, so it checks that the completion is saved and
        // that the next character quest is offered.
        game.Restart();
        EngineLoop.Run(1.5f);
        Assert.True(Quests.IsComplete(Quests.QuestsCharacter.Quests[0]));
        Assert.Same(Quests.QuestsCharacter.Quests[1], UIQuestNotification.Instance.Quest);
        var order = Running("cottage");
        // The cottage order is rebuilt from the save at its second act, not restarted from its
        // first.
        Assert.True(order.IsLoaded);
        Assert.Same(order.Acts[1], order.Active);

        // a house gone, its done objective stays done
        Player.Current.Entities.GetEntityByID(House).Destroy();
        game.Restart();
        // Even with a house destroyed and another restart, the objective still reads 2/2 and the
        // button still offers the reward.
        Assert.Contains("questItem/objective1/progressText: \"2/2\"", OpenWindow("cottage"));
        Assert.Contains("takeRewardButton: \"Take reward\"", GameHost.Screen());
    }

    [Fact]
    public void AnEntityTasksProgressMakesItsQuestReadyAndIsKeptEachTimeTheProfileIsSaved()
    {
        // A bare quest with one Entity_Get task that needs an itemCount of 2.
        var quest = new QuestInfo { tasks = { new QuestTask { type = QuestTaskType.Entity_Get, itemID = 4, itemCount = 2 } } };
        Player.Current.Tasks.AddQuest(quest);
        // Raising progress to the task's itemCount of 2 makes the quest ready.
        quest.tasks[0].progress = 2;
        Assert.True(quest.ready);
        game.Restart();
        // After the restart the quest is a new object loaded from the save, so it is found again
        // by its task type.
        quest = Player.Current.Tasks.ActiveQuests.Single(q => q.tasks.Exists(t => t.type == QuestTaskType.Entity_Get));
        Assert.Equal(2, quest.tasks[0].progress);
        // Lowering progress to 1 and restarting again shows that later changes are saved too, not
        // only the first value.
        quest.tasks[0].progress = 1;
        game.Restart();
        Assert.Equal(1, Player.Current.Tasks.ActiveQuests.Single(q => q.tasks.Exists(t => t.type == QuestTaskType.Entity_Get)).tasks[0].progress);
    }
}
