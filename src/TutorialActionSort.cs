/*
 * Tutorial step that reorders the owner's entity and UI target lists with the shared sort helper,
 * by camera distance by default, then completes.
 */
using static Mimenia.SDK.Player;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionSort : TutorialAction
{
    public const string Name = "Targets/Sort";

    public TutorialActionSetTarget.OrderType Order = TutorialActionSetTarget.OrderType.CameraDistance;	
	
    protected override void Begin()
    {
        TutorialActionSetTarget.SortTargets(Owner.Targets, Order);
        TutorialActionSetTarget.SortTargets(Owner.UITargets, Order);
        Complete();
    }
}
