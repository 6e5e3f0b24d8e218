/*
 * Sets the Reverted flag of the UnitAppearance on each target's view and on each UI target to
 * IsReversed, then completes. Objects without one are skipped.
 */
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionReverseUnit : TutorialAction 
{
	public const string Name = "Visual/ReverseUnit";

	public bool IsReversed = true;

	protected override void Begin() {
		foreach (var entity in Owner.Targets) {
			var appearance = entity.GetViewComponent<UnitAppearance>();
			if (appearance != null) {
				appearance.Reverted = IsReversed;
			}
		}

		foreach (var uiTarget in Owner.UITargets) {
			// UI targets are checked only on the object itself, not on its children.
			var appearance = uiTarget.GetComponent<UnitAppearance>();
			if (appearance != null) {
				appearance.Reverted = IsReversed;
			}
		}
		Complete();
	}
}
