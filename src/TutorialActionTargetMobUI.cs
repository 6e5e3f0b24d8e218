/*
 * Tutorial step that marks parts of the mobs window as UI targets, chosen by the three flags, then
 * completes at once. Without that window it completes with no targets added.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;

using UnityEngine;

public class TutorialActionTargetMobUI : TutorialAction
{
    public const string Name = "CB/TargetUIMobs";

    public bool ShowButton;
    public bool Needs = true;
    public bool Mobs = true;

    protected override void Begin()
    {
        UIMobsInterface window = GUIManager.Instance.GetWindow<UIMobsInterface>();

        if (window == null)
        {
            Complete();

            return;
        }

        if (Needs)
        {
            Owner.UITargets.Add(window.needs);
        }

        if (Mobs)
        {
            Owner.UITargets.Add(window.mobParent);
        }

        if (ShowButton)
        {
            Owner.UITargets.Add(window.showItemButton.gameObject);
        }

        // Runs after the targets are added so the camera restrictions include them.
        GameCamera.UpdateRestrictions();

        Complete();
    }
}
