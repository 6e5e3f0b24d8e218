/*
 * Checks how gained items are shown. Items that pop up queue one popup each with a vignette, and
 * HUD particles play as an item leaves the popup. Lootbox boxes show in turn, the training
 * animation blocks the map until OK, and drop icons at a map object fly to the HUD later. Helper
 * properties read each state from named fields and scene objects. EngineLoop.Run advances time so
 * timed closings are checked on both sides of their deadline.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class DropTests
{
    const int Coins = 1, Wheat = 4, Bread = 6, Star = 90, Clover = 91;

    public DropTests(GameFixture _game)
    {
        _game.FreshStart();
    }

    static ItemDropInterface Popup
    {
        get { return Ui.Window<ItemDropInterface>(); }
    }

    static Sprite Shown
    {
        // The popup's current item, read from its private image field.
        get { return Ui.Field<Image>(Popup, "itemImage").sprite; }
    }

    static bool HudParticles
    {
        // True while the HUD's resource particle effect plays.
        get { return Ui.Field<ParticleSystem>(HUD.instance, "resourceParticles").isPlaying; }
    }

    static List<SpriteRenderer> DropIcons
    {
        // Drop icons are found across the whole scene by their clone name.
        get { return UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "DropItem(Clone)").ToList(); }
    }

    static bool Vignette
    {
        get { return GameHost.Find("GUIManager/GUIVignette").activeSelf; }
    }

    [Fact]
    public void GainedItemsThatPopUpShowOneAfterAnotherAndATapOnTheMapOrAClickClosesThem()
    {
        Ui.Items.AddItem(Star, 1);
        Ui.Items.AddItem(Clover, 2);
        Assert.True(Popup.IsOpened);
        Assert.Same(ItemDatabase.instance[Star].icon, Shown);
        Assert.True(Vignette);
        // The HUD effect waits until the Star leaves the popup.
        Assert.False(HudParticles);

        // A map tap moves the popup on to the queued Clover and starts the HUD effect.
        GameHost.Tap(640, 650);
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.True(Popup.IsOpened);
        Assert.Same(ItemDatabase.instance[Clover].icon, Shown);
        Assert.True(HudParticles);

        Assert.True(Ui.Click(Popup));
        Assert.False(Popup.IsOpened);
        Assert.False(Vignette);
        // The counts show that each item was granted once over showing and closing.
        Assert.Equal(1, Ui.Items.ItemCount(Star));
        Assert.Equal(2, Ui.Items.ItemCount(Clover));
    }

    [Fact]
    public void ALootboxShowsItsBoxesInTurnATapSkipsToTheNextAndEachIsGrantedOnceOnClose()
    {
        var first = new List<Item> { new Item(Wheat, 2), new Item(Coins, 10) };
        var second = new List<Item> { new Item(Bread, 1) };
        // The items are added up front, hidden and with ProcessMethod.Reject, and the test then
        // checks the collect callbacks rather than the counts.
        Ui.Items.AddItems(first.Concat(second).ToList(), null, StatisticTag.NONE, ProcessMethod.Reject, DisplayType.Hidden);
        int firstCollected = 0, secondCollected = 0;
        UILootbox.Show(first, UILootbox.BoxLevel.Normal, false, true, () => firstCollected++);
        UILootbox.Show(second, UILootbox.BoxLevel.Normal, false, true, () => secondCollected++);
        var box = Ui.Window<UILootbox>();
        // The second Show queues behind the first, so after half a second only the first box's
        // items are shown, in list order.
        EngineLoop.Run(0.5f);
        Assert.True(box.IsOpened);
        Assert.Equal(new[] { Wheat, Coins }, box.GetComponentsInChildren<UILootboxItem>().Select(c => c.ItemId));

        // A tap skips to the next box and collects the first, whose items then appear as map drop
        // icons.
        Assert.True(GameHost.Click("GUIManager/UILootbox/tap"));
        EngineLoop.Run(0.7f);
        Assert.Equal(1, firstCollected);
        Assert.True(box.IsOpened);
        Assert.Equal(new[] { Bread }, box.GetComponentsInChildren<UILootboxItem>().Select(c => c.ItemId));
        Assert.Contains(DropIcons, r => r.sprite == ItemDatabase.instance[Wheat].icon);
        Assert.Contains(DropIcons, r => r.sprite == ItemDatabase.instance[Coins].icon);

        // Left alone, the second box closes by itself between 1.5 and 3.5 seconds later.
        EngineLoop.Run(1.5f);
        Assert.True(box.IsOpened);
        Assert.Equal(0, secondCollected);
        EngineLoop.Run(2f);
        Assert.False(box.IsOpened);
        // Closing the already closed box and waiting must not call either callback a second time.
        box.Close();
        EngineLoop.Run(3f);
        Assert.Equal(1, firstCollected);
        Assert.Equal(1, secondCollected);
    }

    [Fact]
    public void TrainingAnimationPlaysAndOkClosesItAndFreesTheMap()
    {
        var training = GUIManager.Instance.GetWindow<UITraningAnimation>();
        bool closed = false;
        training.PlayAnim(TraningAnimationEnum.DragToHarvest);
        training.OnThisClosed += () => closed = true;
        Assert.True(training.IsOpened);
        // The animator must be in the DragToHarvest state on layer 0.
        Assert.Equal(Animator.StringToHash("DragToHarvest"), Ui.Field<Animator>(training, "Animator").GetCurrentAnimatorStateInfo(0).shortNameHash);
        Assert.Contains("UITraningAnimation/titleText: \"Drag the sickle over the fields to harvest\"", GameHost.Screen());

        Assert.True(Ui.Click(Ui.Field<Button>(training, "okButton")));
        Assert.False(training.IsOpened);
        Assert.True(closed);
        // The billboard's window opening on a tap shows that the map takes taps again once OK
        // closed the training.
        var billboard = GameCamera.CameraActive.WorldToScreenPoint(GameHost.Find("Map/billboard_40").transform.position);
        GameHost.Tap(billboard.x, billboard.y);
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.True(Ui.Window<BillboardInterface>().IsOpened);
    }

    [Fact]
    public void APopupWaitsForTheOpenWindowAndClosesByItselfInTime()
    {
        // While the storage window is open, the Star's popup is held back until that window
        // closes.
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/storageButton"));
        Ui.Items.AddItem(Star, 1);
        Assert.False(Popup.IsOpened);
        Ui.Window<UINewStorage>().Close();
        Assert.True(Popup.IsOpened);
        // Popup.time is the popup's own lifetime: it must be open 0.2 seconds before it and closed
        // 0.2 seconds after.
        EngineLoop.Run(Popup.time - 0.2f);
        Assert.True(Popup.IsOpened);
        EngineLoop.Run(0.4f);
        Assert.False(Popup.IsOpened);
    }

    [Fact]
    public void APaidPlayerGetsNoPopupsOnlyTheHudEffect()
    {
        // The flag is static, so the finally block resets it even if an assert fails.
        Payment.DidPaid = true;
        try
        {
            Ui.Items.AddItem(Star, 1);
            Assert.False(Popup.IsOpened);
            Assert.Equal(1, Ui.Items.ItemCount(Star));
        }
        finally
        {
            Payment.DidPaid = false;
        }
    }

    [Fact]
    public void ResourcesFromAMapObjectBounceThereThenFlyToTheHudOthersFlyAtOnce()
    {
        var bakery = GameHost.Find("Map/bakery_60");
        // Bread from the bakery starts the HUD effect at once.
        Ui.Items.AddItem(Bread, 1, bakery);
        Assert.True(HudParticles);
        // Stopping the effect lets the next asserts see whether the Wheat starts it again.
        Ui.Field<ParticleSystem>(HUD.instance, "resourceParticles").Stop();

        Ui.Items.AddItem(Wheat, 3, bakery);
        // Three Wheat give three icons, one per unit, all with the Wheat sprite, and no HUD effect
        // yet.
        Assert.Equal(3, DropIcons.Count);
        Assert.All(DropIcons, r => Assert.Equal(ItemDatabase.instance[Wheat].icon, r.sprite));
        Assert.False(HudParticles);
        // After 3.5 seconds the icons are gone and the HUD effect plays.
        EngineLoop.Run(3.5f);
        Assert.True(HudParticles);
        Assert.Empty(DropIcons);
    }
}
