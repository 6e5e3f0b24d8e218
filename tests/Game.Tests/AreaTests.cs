/*
 * Drives the area purchase flow through the running game. Each test starts from a fresh save,
 * finds an area's screen point in the text dump of the screen, taps it and presses the window's
 * OK. It then checks coins, items, the area's Unlocked flag and what the screen still shows.
 * Restart shows that a bought area outlasts a reload while its neighbour stays locked.
 */
using System.Globalization;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class AreaTests
{
    const int Milk = 5, Wheat = 4;
    readonly GameFixture game;

    public AreaTests(GameFixture _game)
    {
        game = _game;
        _game.FreshStart();
    }

    /// <summary>A tap at the point of the named object in the screen's map block.</summary>
    static void TapOn(string _name)
    {
        // A map line is two spaces, the name, a space, and ends with the x and y screen
        // coordinates, so the last two tokens are taken. The trailing space in the prefix keeps
        // "Area_1" from matching "Area_10".
        var line = GameHost.Screen().Split('\n').First(l => l.StartsWith("  " + _name + " ")).Trim().Split(' ');
        // InvariantCulture parses the decimal point the same way under any system culture.
        GameHost.Tap(float.Parse(line[line.Length - 2], CultureInfo.InvariantCulture), float.Parse(line[line.Length - 1], CultureInfo.InvariantCulture));
        // One frame lets the tap reach the game before the caller checks for a window.
        EngineLoop.Frame(GameHost.FrameTime);
    }

    static bool Ok<T>() where T : WindowBase
    {
        // Returns what Ui.Click reports, so callers can assert that the button took the click.
        return Ui.Click(Ui.Field<Button>(Ui.Window<T>(), "okButton"));
    }

    [Fact]
    public void TapOnALockedAreaOpensItsWindowAndOkBuysItForGood()
    {
        // One Milk is added as part of the cost. The asserts below show the price is 50 coins plus
        // that Milk.
        Ui.Items.AddItem(Milk, 1);
        long coins = Ui.Items.Coins.Count;
        TapOn("Area_1");
        Assert.True(Ui.Window<UIExtendAreaInterface>().IsOpened);

        Assert.True(Ok<UIExtendAreaInterface>());
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.False(Ui.Window<UIExtendAreaInterface>().IsOpened);
        Assert.Equal(coins - 50, Ui.Items.Coins.Count);
        Assert.Equal(0, Ui.Items.ItemCount(Milk));
        Assert.True(AreaManager.GetArea(1).Unlocked);
        // Neither the zone hider nor the area's own map line may remain after buying.
        Assert.DoesNotContain("zonehider", GameHost.Screen());
        Assert.DoesNotContain("Area_1", GameHost.Screen());

        game.Restart();
        Assert.True(AreaManager.GetArea(1).Unlocked);
        Assert.False(AreaManager.GetArea(2).Unlocked);
        Assert.DoesNotContain("zonehider", GameHost.Screen());
        Assert.DoesNotContain("Area_1", GameHost.Screen());
    }

    [Fact]
    public void ShortOfThePriceOkDeclinesAndTheAreaStaysLocked()
    {
        long coins = Ui.Items.Coins.Count;
        // No Milk is added here, so OK must leave the window open, the coins unchanged and the
        // zone hider in place.
        TapOn("Area_1");
        Assert.True(Ok<UIExtendAreaInterface>());
        Assert.True(Ui.Window<UIExtendAreaInterface>().IsOpened);
        Assert.Equal(coins, Ui.Items.Coins.Count);
        Assert.False(AreaManager.GetArea(1).Unlocked);
        Assert.Contains("zonehider", GameHost.Screen());
    }

    [Fact]
    public void BelowItsLevelATapShowsAToastInsteadOfTheWindow()
    {
        // At the starting level Area_2 answers with a "Reach level 3" toast, and 2.5 seconds of
        // game time are enough for it to go.
        TapOn("Area_2");
        Assert.False(GUIManager.Instance.AnyWindowsOpened());
        Assert.Contains("SoaringText/label: \"Reach level 3\"", GameHost.Screen());
        EngineLoop.Run(2.5f);
        Assert.DoesNotContain("Reach level", GameHost.Screen());
    }

    [Fact]
    public void ABigAreaOpensOnlyThroughAnUnlockedNeighbour()
    {
        // Level 3 clears the level check, so the tap now fails only on the neighbour rule.
        Player.Current.level = 3;
        TapOn("Area_2");
        Assert.False(GUIManager.Instance.AnyWindowsOpened());
        Assert.Contains("Buy the land next to it first", GameHost.Screen());

        AreaManager.GetArea(1).Set(true, true);
        // The camera is brought back to the origin before Area_2's screen point is read again.
        GameCamera.instance.Show(Vector3.zero);
        TapOn("Area_2");
        Assert.True(Ok<UIExtendBigAreaInterface>());
        Assert.True(AreaManager.GetArea(2).Unlocked);
        // Buying the big area uses up all the Wheat held.
        Assert.Equal(0, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void NothingIsDroppedOnALockedAreaAndATapOnUnlockedGroundIsEmpty()
    {
        var house = GameHost.Find("Map/house_3").transform;
        var from = house.position;
        // This ground point is locked while the house is dragged there from 20 pixels to its left,
        // so the house must end where it started.
        var locked = GameCamera.CameraActive.WorldToScreenPoint(new Vector3(8.5f, 0f, 2.5f));
        GameHost.Drag("Map/house_3", new[] { new Vector2(locked.x - 20f, locked.y), new Vector2(locked.x, locked.y) });
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.Equal(from, house.position);

        bool empty = false;
        // The handler is removed right after the frame and before any assert can throw, so the
        // static event keeps no lambda from this test.
        System.Action onEmpty = () => empty = true;
        GameCamera.OnEmptyClick += onEmpty;
        AreaManager.GetArea(2).Set(true, true);
        GameHost.Tap(locked.x, locked.y);
        EngineLoop.Frame(GameHost.FrameTime);
        GameCamera.OnEmptyClick -= onEmpty;
        Assert.True(empty);
        Assert.False(GUIManager.Instance.AnyWindowsOpened());
    }

    [Fact]
    public void ABorderWithAnEmptyDependencySlotHidesWhenItsAreaIsBought()
    {
        // The object is built inactive so Dependencies are set before the component's Awake and
        // OnEnable run on SetActive(true).
        var border = new GameObject("Border");
        border.SetActive(false);
        // The null slot checks that an empty dependency does not stop the border hiding once
        // Area_1 is bought.
        border.AddComponent<AreaBorder>().Dependencies = new[] { AreaManager.GetArea(1), null };
        border.SetActive(true);
        Ui.Items.AddItem(Milk, 1);
        TapOn("Area_1");
        Assert.True(Ok<UIExtendAreaInterface>());
        Assert.True(AreaManager.GetArea(1).Unlocked);
        Assert.False(border.activeSelf);
    }
}
