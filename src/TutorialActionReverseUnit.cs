using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionReverseUnit : TutorialAction 
{
	public const string Name = "Visual/ReverseUnit";

	public bool IsReversed = true;

	protected override void Begin() {
		foreach (var kvp in Owner.Targets) {
			var appearance = kvp.GetViewComponent<UnitAppearance>();
			if (appearance != null) {
				appearance.Reverted = IsReversed;
			}
		}

		foreach (var kvp in Owner.UITargets) {
			var appearance = kvp.GetComponent<UnitAppearance>();
			if (appearance != null) {
				appearance.Reverted = IsReversed;
			}
		}
		Complete();
	}
}
