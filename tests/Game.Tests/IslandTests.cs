/*
 * Checks island-level behaviour from the HUD and the map: storing, selling and moving buildings
 * with their fences, renaming the city on its billboard, the population hint, the fog of locked
 * areas, and the mob drag handlers after a restart. Buildings are dragged by scene path to screen
 * points, and windows are read and clicked through their named UI fields. FencePoints turns fences
 * into a sorted position string, so a fence layout can be compared before and after an edit.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Fences;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class IslandTests
{
    const string Hud = "GUIManager/UIMainInterface/";
    readonly GameFixture game;

    public IslandTests(GameFixture _game)
    {
        game = _game;
        // Each test starts from a first start, so the billboard reads "My Town" and both houses
        // stand.
        game.FreshStart();
    }

    static Vector3 ScreenPoint(string _path)
    {
        return GameCamera.CameraActive.WorldToScreenPoint(GameHost.Find(_path).transform.position);
    }

    /// <summary>Drags the building to the screen point, then asks the HUD to move it to the storage</summary>
    static UIMoveBuildingsInStorage DragAndAskToStore(string _path, float _x, float _y)
    {
        // Dragging the house puts it into editing, which shows the HUD's store button.
        Assert.True(GameHost.Drag(_path, new[] { new Vector2(_x, _y) }));
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.True(GameHost.Click(Hud + "inStorageButton"));
        var dialog = Ui.Window<UIMoveBuildingsInStorage>();
        Assert.True(dialog.IsOpened);
        return dialog;
    }

    static void Rename(string _name)
    {
        Ui.Tap(GameHost.Find("Map/billboard_40").transform.position);
        var window = Ui.Window<BillboardInterface>();
        Assert.True(window.IsOpened);
        // The scene path of the input field is used to type into it and to find its line in the
        // screen dump.
        var field = GameHost.PathOf(Ui.Field<InputField>(window, "inputField").transform);
        Assert.True(GameHost.Type(field, _name));
        Assert.Contains(field + " [input] \"" + _name + "\"", GameHost.Screen());
        Assert.True(Ui.Click(Ui.Field<Button>(window, "okButton")));
        Assert.False(window.IsOpened);
    }

    static string FencePoints()
    {
        // Sorting by x and then by z makes the string independent of the order FindObjectsOfType
        // returns the fences in.
        return string.Join(" ", Object.FindObjectsOfType<FenceView>().Select(v => v.transform.position).OrderBy(p => p.x).ThenBy(p => p.z));
    }

    static string BillboardText()
    {
        return GameHost.Find("Map/billboard_40").GetComponentInChildren<TextMesh>().text;
    }

    [Fact]
    public void BuildingsMovedToStorageLeaveTheMapAndSellFromTheBuildingsTabForTheShownPrice()
    {
        foreach (var house in new[] { "Map/house_2", "Map/house_3" })
        {
            Assert.True(Ui.Click(Ui.Field<Button>(DragAndAskToStore(house, 400, 200), "okButton")));
            EngineLoop.Run(0.1f);
            Assert.Null(GameHost.Find(house));
            Assert.DoesNotContain(house.Substring(4), GameHost.Screen());
        }
        // Storing both houses leaves no fence views at all.
        Assert.Empty(Object.FindObjectsOfType<FenceView>());

        Assert.True(GameHost.Click(Hud + "storageButton"));
        Assert.True(GameHost.Click("GUIManager/UINewStorage/tabs/TabItem0"));
        EngineLoop.Run(0.5f);
        var cell = Ui.Window<UINewStorage>().GetComponentInChildren<StorageItem>();
        // Both stored houses count as one cell showing 2.
        Assert.Equal("2", Ui.Field<Text>(cell, "countText").text);

        Assert.True(Ui.Click(cell));
        var sale = Ui.Window<UISaleItem>();
        // The up button raises the number sold so that both houses go.
        Assert.True(Ui.Click(Ui.Field<Button>(sale, "upButton")));
        int shown = int.Parse(Ui.Field<Text>(sale, "priceText").text);
        long coins = Ui.Items.Coins.Count;
        Assert.True(Ui.Click(Ui.Field<Button>(sale, "saleButton")));
        Assert.Equal(40, shown); // two houses at half their shop price of 40
        Assert.Equal(coins + shown, Ui.Items.Coins.Count);
        Assert.Empty(Player.Current.Entities.GetEntitiesInStorage(EntityCategory.House));
    }

    [Fact]
    public void DecliningTheMovePutsTheBuildingBackAndEndsTheEditing()
    {
        var from = ScreenPoint("Map/house_2");
        var fence = FencePoints();
        // The store button stays hidden outside editing, even after the storage window is opened
        // and closed.
        Assert.False(GameHost.Find(Hud + "inStorageButton").activeSelf);
        Assert.True(GameHost.Click(Hud + "storageButton"));
        Ui.Window<UINewStorage>().Close();
        Assert.False(GameHost.Find(Hud + "inStorageButton").activeSelf);

        var dialog = DragAndAskToStore("Map/house_2", 300, 170);
        Assert.NotEqual(from, ScreenPoint("Map/house_2"));
        Assert.True(Ui.Click(Ui.Field<Button>(dialog, "noButton")));

        // Declining puts the house back at its screen point at once; the fence needs one more
        // frame to rebuild.
        Assert.Equal(from, ScreenPoint("Map/house_2"));
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.Equal(fence, FencePoints());
        Assert.False(GameHost.Find(Hud + "inStorageButton").activeSelf);
        Assert.Empty(Player.Current.Entities.GetEntitiesInStorage(EntityCategory.House));
    }

    [Fact]
    public void RenamingTheCityChangesTheBillboardAndSurvivesARestartAndAnEmptyNameIsRefused()
    {
        Assert.Equal("My Town", BillboardText());
        Rename("Gull");
        Assert.Equal("Gull", BillboardText());

        game.Restart();
        Assert.Equal("Gull", BillboardText());
        // A name of only spaces is refused, and the city name stays "Gull".
        Rename("  ");
        Assert.Equal("Gull", CityBillboard.Instance.CityName);
    }

    [Fact]
    public void PopulationHintShowsTheIslandsPopulationAndLimit()
    {
        Assert.True(GameHost.Click(Hud + "populationButton"));
        var hint = Ui.Window<UIHintInterface>();
        Assert.True(hint.IsOpened);
        Assert.Equal("10", Ui.Field<Text>(hint, "currentCountText").text);
        Assert.Equal("20", Ui.Field<Text>(hint, "maxCountText").text);
        Assert.Equal("My Town", Ui.Field<Text>(hint, "titleText").text);
        // The same button toggles the hint shut.
        Assert.True(GameHost.Click(Hud + "populationButton"));
        Assert.False(hint.IsOpened);
    }

    [Fact]
    public void ABuildingSoldFromTheMapPaysThreeQuartersOfItsAndItsFencesPrice()
    {
        long coins = Ui.Items.Coins.Count;
        Assert.True(GameHost.Drag("Map/house_2", new[] { new Vector2(430, 255) }));
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.True(GameHost.Click(Hud + "saleButton"));
        var sale = Ui.Window<UISaleBuilding>();
        // 45 is the three-quarter share the test expects for the house and its fence; the sale
        // removes both and hides the sale button.
        Assert.Equal("45", Ui.Field<Text>(sale, "priceText").text);

        Assert.True(Ui.Click(Ui.Field<Button>(sale, "okButton")));
        EngineLoop.Run(0.1f);
        Assert.Equal(coins + 45, Ui.Items.Coins.Count);
        Assert.Null(GameHost.Find("Map/house_2"));
        Assert.False(Mimenia.SDK.Fences.HouseFenceBuilder.Instance.FenceExists(2));
        Assert.False(GameHost.Find(Hud + "saleButton").activeSelf);
    }

    [Fact]
    public void ATapOnTheFogOfALockedAreaOpensItsExtendWindow()
    {
        Ui.Tap(GameHost.Find("Map/zonehider_10").transform.position);
        Assert.True(Ui.Window<UIExtendAreaInterface>().IsOpened);
    }

    [Fact]
    public void ARestartLeavesOnlyTheLiveMobsWaitingForAnOrdersDrag()
    {
        game.Restart();
        // Reads the private static event by reflection to count who is subscribed to it.
        var handlers = (System.Delegate)typeof(Mimenia.SDK.GUI.UIEventManager).GetField("onMobMenuDragStart",
            System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        // One handler per live Mob means none of the handlers left over from before the restart
        // remain.
        Assert.Equal(Object.FindObjectsOfType<Mob>().Length, handlers.GetInvocationList().Length);
    }
}
