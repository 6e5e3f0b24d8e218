/*
 * Tests the orders board, citizens and their requests, Bigfoot's roulette, the customer window and
 * the orders story quest, mostly through taps, clicks and drags on named UI paths and through item
 * counts. The constructor draws the board's orders again from a fixed seed, so every test sees the
 * same three orders whatever the island drew before them. Click and DropOrderOn let half a second
 * run after the input so that windows and timers settle; BeginOrdersQuest walks the quest
 * notifications in order until the orders quest is running. The numbers asserted assume the
 * first-start stock of 100 coins and 3 wheat.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class OrdersTests
{
    const int Coins = 1, Gems = 2, Exp = 3, Wheat = 4;
    const ushort Board = 120, Citizen = 121, Bigfoot = 122, Visitor = 123;
    const string Orders = "GUIManager/UIOrdersInterface/", Mobs = "GUIManager/UIMobsInterface/";
    readonly GameFixture game;

    public OrdersTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
        // The board's orders drawn anew from the same random numbers, whatever the island drew before them
        var board = Entity<EntityBoard>(Board);
        // The slots are cleared so that board.Start draws every order again, after seeding the
        // random numbers.
        System.Array.Clear(board.Tasks, 0, board.Tasks.Length);
        Random.InitState(1);
        board.Start();
    }

    static T Entity<T>(ushort _eID) where T : EntityBase
    {
        return (T)Player.Current.Entities.GetEntityByID(_eID);
    }

    static EntityBoard OpenBoard()
    {
        var board = Entity<EntityBoard>(Board);
        Ui.Tap(board.ViewObjectPosition);
        return board;
    }

    static bool Click(string _path)
    {
        bool clicked = GameHost.Click(_path);
        // Half a second of game time lets the click's effects finish before the caller asserts.
        EngineLoop.Run(0.5f);
        return clicked;
    }

    // A tap on the NPC shows its request; its first item is dragged onto it
    static void DropOrderOn(EntityNPC _npc)
    {
        Ui.Tap(_npc.ViewObjectPosition);
        Assert.True(Ui.Window<UIMobsInterface>().IsOpened);
        var point = GameCamera.CameraActive.WorldToScreenPoint(_npc.ViewObjectPosition);
        // The drag begins 60 pixels left of the NPC and ends on it, so the drop lands on the NPC.
        Assert.True(GameHost.Drag(Mobs + "needList/need0", new[] { new Vector2(point.x - 60f, point.y), new Vector2(point.x, point.y) }));
        EngineLoop.Run(0.5f);
    }

    static string Toast
    {
        // Reads the label of the floating message that refusals show.
        get { return Ui.Field<UnityEngine.UI.Text>(SoaringText.instance, "label").text; }
    }

    static QuestActionsOrder Running(string _quest)
    {
        // Returns null if no running order belongs to a quest of that name.
        return Player.Current.Quests.AllQuests.SelectMany(l => l.GetCurrents()).FirstOrDefault(o => o.OwnerQuest.name == _quest);
    }

    // The cottage quest is done and its reward taken; the bakery's and then the orders quest are taken from the notification
    static QuestActionsOrder BeginOrdersQuest()
    {
        // Each notification needs 1.5 seconds to show before it can be clicked.
        EngineLoop.Run(1.5f);
        Assert.True(Ui.Click(UIQuestNotification.Instance));
        Player.Current.Quests.GetReward(Running("cottage"));
        // Two more notifications: the bakery's quest and then the orders quest.
        for (int i = 0; i < 2; i++)
        {
            EngineLoop.Run(1.5f);
            Assert.True(Ui.Click(UIQuestNotification.Instance));
        }
        EngineLoop.Run(0.5f);
        return Running("orders");
    }

    [Fact]
    public void AnOrderIsSentForItsItemsAndRewardItsCountdownEndsForGemsAndADeletedOneWaitsForANewOne()
    {
        var board = OpenBoard();
        var sent = board.Tasks[0];
        Assert.True(Ui.Window<UIOrdersInterface>().IsOpened);
        // "3/2" means 3 wheat owned against 2 needed.
        Assert.Contains(Orders + "detailPanel/needList/need0/countText: \"3/2\"", GameHost.Screen());
        Assert.True(Click(Orders + "detailPanel/sendButton"));
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        // Sending takes 2 of the 3 wheat and pays 12 coins on top of the 100.
        Assert.Equal(112, Ui.Items.ItemCount(Coins));
        Assert.Equal(4, Ui.Items.ItemCount(Exp));
        Assert.False(board.IsAvailable);
        var screen = GameHost.Screen();
        // The board is busy for one minute, and skipping it costs 1 gem.
        Assert.Contains(Orders + "progressBar/timeText: \"1:00\"", screen);
        Assert.Contains(Orders + "progressBar/priceText: \"1\"", screen);

        Assert.True(Click(Orders + "progressBar/speedUpButton"));
        // The speed-up spends that gem and replaces the sent order in slot 0.
        Assert.Equal(4, Ui.Items.ItemCount(Gems));
        Assert.True(board.IsAvailable);
        Assert.NotSame(sent, board.Tasks[0]);
        Assert.Contains(Orders + "detailPanel/sendButton", GameHost.Screen());

        Assert.True(Click(Orders + "orders/order2"));
        var deleted = board.Tasks[2];
        Assert.True(Click(Orders + "detailPanel/deleteButton"));
        Assert.Contains(Orders + "progressBar/timeText: \"1:00\"", GameHost.Screen());
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        // Deleting starts the same one-minute wait without taking items; 61 seconds later slot 2
        // holds a new order.
        EngineLoop.Run(61f);
        Assert.NotSame(deleted, board.Tasks[2]);
        Assert.Contains(Orders + "detailPanel/sendButton", GameHost.Screen());
    }

    [Fact]
    public void ACitizenComesWithARequestThatTheOrderDroppedOnItCompletes()
    {
        var citizen = Entity<EntityCitizen>(Citizen);
        var request = citizen.Quest;
        Assert.Contains(request, Player.Current.Tasks.ActiveQuests);
        var desk = Entity<EntityBoard>(Board).ViewObject.GetComponent<DeskController>();
        // The desk shows the ready icon while the board can send.
        Assert.Same(desk.IconReady, desk.Icons[0].sprite);

        DropOrderOn(citizen);
        Assert.False(Ui.Window<UIMobsInterface>().IsOpened);
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        // Serving the request takes 2 of the 3 wheat and adds 15 coins to the 100.
        Assert.Equal(115, Ui.Items.ItemCount(Coins));
        Assert.Equal(5, Ui.Items.ItemCount(Exp));
        Assert.NotSame(request, citizen.Quest);
        Assert.True(Player.Current.Tasks.QuestIsComplete((PremadeQuest)request));
    }

    [Fact]
    public void BigfootsTapOpensTheRouletteWhoseFirstSpinIsPaidAtTheDailyDiscount()
    {
        Ui.Tap(Entity<EntityBigfoot>(Bigfoot).ViewObjectPosition);
        Assert.True(Ui.Window<UIRoulette>().IsOpened);
        Assert.Contains("GUIManager/UIRoulette/spinButton/priceText: \"20\"", GameHost.Screen());
        Assert.True(Click("GUIManager/UIRoulette/spinButton"));
        Assert.Equal(80, Ui.Items.ItemCount(Coins));
        Assert.True(UIRoulette.rolling);
        EngineLoop.Run(3f);
        Assert.False(UIRoulette.rolling);
        Assert.NotNull(UIRouletteSector.CurrentlySelected);
        Assert.Contains("GUIManager/UIRoulette/spinButton/priceText: \"2\"", GameHost.Screen());
    }

    [Fact]
    public void TheOrdersStoryQuestCountsABoardOrderAndThenItsServedVisitor()
    {
        var order = BeginOrdersQuest();
        Assert.Same(order.Acts[0], order.Active);
        OpenBoard();
        Assert.True(Click(Orders + "detailPanel/sendButton"));
        Assert.True(Click(Orders + "closeButton"));
        Assert.Same(order.Acts[1], order.Active);
        // Sending the board order moved the quest to its second act, and the visitor it waits for
        // is on the map.
        var visitor = (EntityCitizen)Player.Current.Entities.GetEntity(EntityDatabase.instance[Visitor]);
        foreach (var task in visitor.Quest.tasks)
            Ui.Items.AddItem(task.itemID, task.itemCount);

        DropOrderOn(visitor);
        // The served visitor leaves the map, and that completes the act's first stage.
        Assert.Null(Player.Current.Entities.GetEntity(EntityDatabase.instance[Visitor]));
        Assert.True(order.Acts[1].Stages[0].IsComplete);
    }

    [Fact]
    public void AnOrderIsRefusedWithAToastWhileShortOfItsItemsOrWhileTheShipIsAway()
    {
        var board = OpenBoard();
        var shortOne = board.Tasks[1];
        Assert.True(Click(Orders + "orders/order1"));
        Assert.Contains(Orders + "detailPanel/needList/need0/countText: \"0/2\"", GameHost.Screen());
        // Order 1 needs 2 of an item owned 0 times, so it is refused: the order, coins and board
        // are unchanged.
        Assert.True(Click(Orders + "detailPanel/sendButton"));
        Assert.Equal("Not enough items", Toast);
        Assert.Same(shortOne, board.Tasks[1]);
        Assert.Equal(100, Ui.Items.ItemCount(Coins));
        Assert.True(board.IsAvailable);

        Assert.True(Click(Orders + "orders/order0"));
        // Sending order 0 takes 2 wheat and sends the ship away.
        Assert.True(Click(Orders + "detailPanel/sendButton"));
        Assert.True(Click(Orders + "orders/order2"));
        Ui.Items.AddItem(Wheat, 5);
        Assert.True(Click(Orders + "detailPanel/sendButton"));
        Assert.Equal("The ship is away", Toast);
        // 3 − 2 + 5 = 6, so the refused order 2 took no wheat.
        Assert.Equal(6, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void TheBoardsOrdersAndASentOrdersCountdownAreKeptOverARestart()
    {
        var board = OpenBoard();
        Assert.True(Click(Orders + "detailPanel/sendButton"));
        // Each order's serialized form is kept to compare with the loaded board.
        var saved = board.Tasks.Select(q => q.Serialize().ToString()).ToArray();
        game.Restart();
        board = OpenBoard();
        Assert.Equal(saved, board.Tasks.Select(q => q.Serialize().ToString()).ToArray());
        Assert.False(board.IsAvailable);
        Assert.Contains(Orders + "progressBar/timeText", GameHost.Screen());
        // The countdown resumes after loading, and 61 seconds later the board can send again.
        EngineLoop.Run(61f);
        Assert.True(board.IsAvailable);
        Assert.Contains(Orders + "detailPanel/sendButton", GameHost.Screen());
    }

    [Fact]
    public void ACitizensRequestIsKeptOverARestartAndAServedDesignersOneIsNotGivenAgain()
    {
        int premade = Entity<EntityCitizen>(Citizen).Quest.ComplexID;
        game.Restart();
        var citizen = Entity<EntityCitizen>(Citizen);
        Assert.IsType<PremadeQuest>(citizen.Quest);
        // Before it is served, the citizen's designed request comes back after a restart with the
        // same ComplexID.
        Assert.Equal(premade, citizen.Quest.ComplexID);
        DropOrderOn(citizen);
        // After serving, 20 seconds let the citizen come back with its next request, which is not
        // a designed one.
        EngineLoop.Run(20f);
        var next = citizen.Quest;
        Assert.IsNotType<PremadeQuest>(next);
        game.Restart();
        citizen = Entity<EntityCitizen>(Citizen);
        // The generated request loads with the same serialized form and is still active.
        Assert.Equal(next.Serialize().ToString(), citizen.Quest.Serialize().ToString());
        Assert.Contains(citizen.Quest, Player.Current.Tasks.ActiveQuests);
    }

    [Fact]
    public void TheVisitorQueueIsNotCountedForAnotherServedCitizen()
    {
        var order = BeginOrdersQuest();
        OpenBoard();
        Assert.True(Click(Orders + "detailPanel/sendButton"));
        Assert.True(Click(Orders + "closeButton"));
        Ui.Items.AddItem(Wheat, 5);
        DropOrderOn(Entity<EntityCitizen>(Citizen));
        // Wheat goes 3 − 2 for the board order, + 5, then − 2 for the citizen, so 4.
        Assert.Equal(4, Ui.Items.ItemCount(Wheat));
        // Serving the citizen doesn't count for the visitor stage, and the visitor is still
        // waiting.
        Assert.False(order.Acts[1].Stages[0].IsComplete);
        Assert.NotNull(Player.Current.Entities.GetEntity(EntityDatabase.instance[Visitor]));
    }

    [Fact]
    public void TheCustomerWindowPaysOnlyForItsTaskDroppedOnTheCustomer()
    {
        var citizen = Entity<EntityCitizen>(Citizen);
        UIShopInTouristZoneInterface.Show(citizen);
        const string task = "GUIManager/UIShopInTouristZoneInterface/taskItems/task0";
        // Dropped away from the citizen, the task takes no wheat and the window stays open.
        Assert.True(GameHost.Drag(task, new[] { new Vector2(100f, 100f), new Vector2(120f, 100f) }));
        Assert.Equal(3, Ui.Items.ItemCount(Wheat));
        Assert.True(Ui.Window<UIShopInTouristZoneInterface>().IsOpened);
        var point = GameCamera.CameraActive.WorldToScreenPoint(citizen.ViewObjectPosition);
        Assert.True(GameHost.Drag(task, new[] { new Vector2(point.x - 60f, point.y), new Vector2(point.x, point.y) }));
        // Dropped on the citizen, it takes 2 wheat, pays 15 coins and closes the window.
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        Assert.Equal(115, Ui.Items.ItemCount(Coins));
        Assert.False(Ui.Window<UIShopInTouristZoneInterface>().IsOpened);
    }

    [Fact]
    public void TheVisitorQueueGoesOnFromTheMobOfItsSavedProgress()
    {
        var order = BeginOrdersQuest();
        var queue = (QuestFeedMobsQueue)order.Acts[1].Stages[0];
        // A two-mob queue, with saved progress 1 pointing at its second mob, the visitor.
        queue.MobQueue = new[] { EntityDatabase.instance[Citizen], EntityDatabase.instance[Visitor] };
        queue.Deserialize(new JsonObject { { "p", 1 } });
        OpenBoard();
        Assert.True(Click(Orders + "detailPanel/sendButton"));
        Assert.True(Click(Orders + "closeButton"));
        Assert.Same(order.Acts[1], order.Active);
        Assert.NotNull(Player.Current.Entities.GetEntity(EntityDatabase.instance[Visitor]));
        // The queue goes on from the visitor rather than from the first mob, so only one citizen
        // is on the map.
        Assert.Single(Player.Current.Entities.GetEntities(EntityDatabase.instance[Citizen]));
        // The act is stopped so that its queue doesn't keep running.
        order.Active.Stop();
    }
}
