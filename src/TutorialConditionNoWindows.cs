/*
 * Hands Complete to GUIManager.CallInQueue with the three Ignore flags passed straight through, so
 * completion happens whenever the manager runs that queued call.
 */
using UnityEngine;
using Mimenia.SDK.GUI;

public class TutorialConditionNoWindows : Mimenia.SDK.Tutorial.TutorialCondition
{
	public const string Name = "Conditions/NoWindowsOpened";

	public bool IgnoreDrag = true;
	public bool IgnorePopup = true;
	public bool IgnoreRestrictions = true;

	protected override void Begin()
	{
		GUIManager.Instance.CallInQueue(Complete, IgnoreDrag, IgnorePopup, IgnoreRestrictions);
	}
}
