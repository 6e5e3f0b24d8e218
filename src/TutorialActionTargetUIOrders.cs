/*
 * Tutorial step that can target the send button of the orders window's detail panel, refreshes
 * camera restrictions and completes at once; with no orders window it completes without targets.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;

using UnityEngine;

public class TutorialActionTargetUIOrders : TutorialAction
{
    public const string Name = "CB/TargetUIOrders";

    public bool SendButton;

    protected override void Begin()
    {
        UIOrdersInterface window = GUIManager.Instance.GetWindow<UIOrdersInterface>();

        if (window == null)
        {
            Complete();

            return;
        }

        if (SendButton)
        {
            Owner.UITargets.Add(window.detailPanel.sendButton.gameObject);
        }

        GameCamera.UpdateRestrictions();

        Complete();
    }
}
