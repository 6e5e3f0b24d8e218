/*
 * Tutorial step that, when DragItem is set, targets the element getElement returns for index 0 in
 * the current feed window, then completes; with no feed window it completes without targets.
 */
using Mimenia.SDK.Tutorial;

using UnityEngine;

public class TutorialActionTargetUIGarbageInterface : TutorialAction
{
    public const string Name = "CB/TargetUIFeedBase";

    public bool DragItem;

    protected override void Begin()
    {
        UIFeedBase window = UIFeedBase.CurrentFeedWindow;

        if (window == null)
        {
            Complete();

            return;
        }

        if (DragItem)
        {
            Owner.UITargets.Add(window.getRecieptItems.getElement(0, false, true).gameObject);
        }

        GameCamera.UpdateRestrictions();

        Complete();
    }
}
