/*
 * Completes when the Target window is open, or when any window is open if Target is null. Begin
 * checks the present state first, then waits for the GUI manager's window-opened event.
 */
using UnityEngine;
using Mimenia.SDK.GUI;

public class TutorialConditionWindowOpened : Mimenia.SDK.Tutorial.TutorialCondition
{

	public const string Name = "Conditions/WindowOpen";

	public WindowBase Target;

	protected override void Begin()
	{
		if ((Target != null && Target.IsOpened) || (Target == null && GUIManager.Instance.AnyWindowsOpened()))
		{
			Complete();
			return;
		}

		GUIManager.OnWindowOpened += Check;
	}

	protected override void End()
	{
		GUIManager.OnWindowOpened -= Check;
	}

	void Check(WindowBase _windowBase)
	{
		if (_windowBase == Target || Target == null)
			Complete();
	}

}
