/*
 * Tutorial action that switches the owner of Target to the Target stage, without calling Complete.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionGoTo : TutorialAction 
{
	public const string Name = "Misc/GoTo";
	public TutorialStage Target;

	protected override void Begin() {
		Target.Owner.StateChange(Target);
	}
}
