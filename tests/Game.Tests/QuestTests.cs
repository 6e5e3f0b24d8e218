using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Fences;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class QuestTests
{
    const ushort Cottage = 110;
    const string Window = "GUIManager/QuestsInterface/";
    readonly GameFixture game;

    public QuestTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static CBQuestManager Quests
    {
        get { return Player.Current.Quests; }
    }

    static QuestActionsOrder Running(string _quest)
    {
        return Quests.AllQuests.SelectMany(l => l.GetCurrents()).FirstOrDefault(o => o.OwnerQuest.name == _quest);
    }

    // The notification shows a second after a quest waits; a tap on it begins the quest
    static void TakePending()
    {
        EngineLoop.Run(1.5f);
        Assert.Contains("UIQuestNotification/Panel: \"New quest!\"", GameHost.Screen());
        Assert.True(Ui.Click(UIQuestNotification.Instance));
        EngineLoop.Run(0.5f);
    }

    // The quest's HUD button opens the quest window
    static string OpenWindow(string _quest)
    {
        var button = UIActiveQuest.instance.QuestGuiList.entries.OfType<UiActiveQuestButton>()
            .Single(b => b.gameObject.activeSelf && b.QuestActionsOrder.OwnerQuest.name == _quest);
        Assert.True(Ui.Click(Ui.Field<Button>(button, "button")));
        EngineLoop.Run(0.5f);
        return GameHost.Screen();
    }

    static void FenceTheCottage()
    {
        HouseFenceBuilder.Instance.AddFence(EntityDatabase.instance[20], Cottage);
        EngineLoop.Run(0.2f);
    }

    [Fact]
    public void AStoryQuestIsTakenFromTheNotificationProgressesFromPlayAndPaysItsRewardOnce()
    {
        TakePending();
        Assert.NotNull(Running("cottage"));
        var screen = OpenWindow("cottage");
        Assert.Contains(Window + "titleText: \"A fence for the cottage\"", screen);
        Assert.Contains(Window + "questItem/objective1/text: \"Put a fence round a building\"", screen);
        Assert.Contains(Window + "questItem/objective1/progressText: \"0/1\"", screen);
        Assert.Contains(Window + "takeRewardButton: \"Ok\"", screen);
        long coins = Ui.Items.Coins.Count, gems = Ui.Items.Gems.Count;
        Assert.True(GameHost.Click(Window + "takeRewardButton"));
        Assert.Equal(coins, Ui.Items.Coins.Count);

        FenceTheCottage();
        Assert.Contains("quest0/indicatorDone: \"done\"", GameHost.Screen());
        screen = OpenWindow("cottage");
        Assert.Contains(Window + "questItem/objective1/progressText: \"1/1\"", screen);
        Assert.Contains(Window + "rewardsItem/reward0/countText: \"50\"", screen);
        Assert.True(GameHost.Click(Window + "takeRewardButton"));
        EngineLoop.Run(1f);
        Assert.Equal(coins + 50, Ui.Items.Coins.Count);
        Assert.Equal(gems + 1, Ui.Items.Gems.Count);
        Assert.Null(Running("cottage"));
        Assert.DoesNotContain("quest1/", GameHost.Screen());
        Assert.True(Quests.IsComplete(Quests.QuestsStory.Quests[0]));
    }

    [Fact]
    public void AnActRunsItsStagesInOrderAndThenTheNextActBegins()
    {
        TakePending();
        var order = Running("cottage");
        QuestActions first = order.Acts[0], second = order.Acts[1];
        // the first act's only stage completed inside its Begin: it ended and the second act began
        Assert.True(first.Stages[0].IsComplete);
        Assert.Null(first.currentStage);
        Assert.Same(second, order.Active);
        // the fence waits; the houses stand already, but their stage has not begun
        Assert.Same(second.Stages[0], second.currentStage);
        Assert.False(second.Stages[1].IsComplete);

        FenceTheCottage();
        Assert.True(second.Stages[0].IsComplete);
        Assert.True(second.Stages[1].IsComplete);
        Assert.Null(second.currentStage);
        Assert.Same(second, order.Active);
    }

    [Fact]
    public void TheNotificationOffersTheWaitingQuestsOneByOneWithTheGiverOrTheQuestIcon()
    {
        EngineLoop.Run(1.5f);
        var story = Quests.QuestsStory.Quests[0];
        Assert.Same(story, UIQuestNotification.Instance.Quest);
        Assert.Contains(UIQuestNotification.Instance.Panel.GetComponentsInChildren<Image>(), i => i.sprite == story.icon);
        TakePending();
        EngineLoop.Run(1f);
        Assert.Same(Quests.QuestsCharacter.Quests[0], UIQuestNotification.Instance.Quest);
        Assert.NotNull(UIQuestNotification.Instance.Panel.Find("baker"));
        Assert.True(Ui.Click(UIQuestNotification.Instance));
        Assert.NotNull(Running("bakery"));
        Assert.DoesNotContain("New quest!", GameHost.Screen());
    }

    [Fact]
    public void ARunningQuestGoesOnFromItsStageAfterARestartAndADoneOneStaysDone()
    {
        TakePending();
        TakePending();
        OpenWindow("bakery");
        Assert.True(GameHost.Click(Window + "takeRewardButton"));
        game.Restart();
        EngineLoop.Run(1.5f);
        Assert.True(Quests.IsComplete(Quests.QuestsCharacter.Quests[0]));
        Assert.Same(Quests.QuestsCharacter.Quests[1], UIQuestNotification.Instance.Quest);
        var order = Running("cottage");
        Assert.True(order.IsLoaded);
        Assert.Same(order.Acts[1].Stages[0], order.Acts[1].currentStage);
        Assert.Contains("questItem/objective0/progressText: \"1/1\"", OpenWindow("cottage"));

        FenceTheCottage();
        HouseFenceBuilder.Instance.DeleteFence(Cottage);
        game.Restart();
        Assert.Contains("questItem/objective1/progressText: \"1/1\"", OpenWindow("cottage"));
        Assert.Contains("takeRewardButton: \"Take reward\"", GameHost.Screen());
    }
}
