/*
 * Instantiates two widget prefabs from Resources and checks that a CheckBoxButton toggles on each
 * click and that a ZoneBorder's first child follows the component's enabled state.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class WidgetTests
{
    public WidgetTests(GameFixture _game)
    {
        _game.FreshStart();
    }

    [Fact]
    public void CheckBoxButtonClickTogglesItsCheck()
    {
        var box = Object.Instantiate(Resources.Load<CheckBoxButton>("CheckBoxButton"));
        bool before = box.Active;
        // Clicked by the clone's name, which Unity derives from the prefab name.
        Assert.True(GameHost.Click(box.name));
        Assert.Equal(!before, box.Active);
        GameHost.Click(box.name);
        Assert.Equal(before, box.Active);
    }

    [Fact]
    public void ZoneBorderShowsItsLinkedBorderOnlyWhileEnabled()
    {
        var border = Object.Instantiate(Resources.Load<ZoneBorder>("ZoneBorder"));
        var linked = border.transform.GetChild(0).gameObject;
        Assert.True(linked.activeSelf);
        // Disabling hides the linked child and enabling shows it again.
        border.enabled = false;
        Assert.False(linked.activeSelf);
        border.enabled = true;
        Assert.True(linked.activeSelf);
    }
}
