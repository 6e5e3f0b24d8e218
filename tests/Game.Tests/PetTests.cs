/*
 * Drives taming of the entity with ID 134 through the UI on a freshly started game: a tap at its
 * screen position opens the taming window, and its ok button pays and tames. The tests check item
 * counts after payment, that taming survives a restart, and that a timed taming is claimed by a
 * later tap once game time has passed.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class PetTests
{
    const int Coins = 1, Exp = 3, Wheat = 4;
    readonly GameFixture game;

    public PetTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static EntityPet Pet
    {
        get { return (EntityPet)Player.Current.Entities.GetEntityByID(134); }
    }

    static UITamePets TapPet()
    {
        Ui.Tap(Pet.ViewObjectPosition);
        return Ui.Window<UITamePets>();
    }

    [Fact]
    public void ATapAsksToTameThePetAndPayingTamesIt()
    {
        var window = TapPet();
        Assert.True(window.IsOpened);
        Assert.Equal("Cat", Ui.Field<Text>(window, "petName").text);
        Assert.True(Ui.Click(Ui.Field<Button>(window, "okButton")));
        Assert.False(window.IsOpened);
        Assert.True(Pet.IsRepaired);
        // From the starting stock, coins fall from 100 to 60 and wheat from 3 to 1, and 5
        // experience is paid out.
        Assert.Equal(60, Ui.Items.ItemCount(Coins));
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        Assert.Equal(5, Ui.Items.ItemCount(Exp));

        game.Restart();
        Assert.True(Pet.IsRepaired);
        // Once tamed, a tap no longer opens the taming window.
        Assert.False(TapPet().IsOpened);
    }

    [Fact]
    public void ShortOfTheItemsTheTamingIsDeclined()
    {
        // Removing 2 of the 3 starting wheat leaves 1, short of the 2 the taming takes, so the ok
        // click charges nothing.
        Ui.Items.RemoveItem(Wheat, 2);
        Assert.True(Ui.Click(Ui.Field<Button>(TapPet(), "okButton")));
        Assert.False(Pet.IsRepaired);
        Assert.Equal(100, Ui.Items.ItemCount(Coins));
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void ATamingThatTakesTimeIsClaimedByATapOnceItEnds()
    {
        // A non-zero time turns the taming into a timed job; the finally block sets it back to 0
        // even if an assert fails.
        Pet.RepairInfo.Time = 10;
        try
        {
            bool claimed = false;
            Pet.OnFinalClick += () => claimed = true;
            Assert.True(Ui.Click(Ui.Field<Button>(TapPet(), "okButton")));
            Assert.Equal(0, Ui.Items.ItemCount(Exp));
            // Running 11 of game time passes the 10 set above, so the next tap fires OnFinalClick
            // and pays the 5 experience.
            EngineLoop.Run(11f);
            Ui.Tap(Pet.ViewObjectPosition);
            Assert.True(claimed);
            Assert.True(Pet.IsRepaired);
            Assert.Equal(5, Ui.Items.ItemCount(Exp));
        }
        finally
        {
            Pet.RepairInfo.Time = 0;
        }
    }
}
