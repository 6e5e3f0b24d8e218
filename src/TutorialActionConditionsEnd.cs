/*
 * Marks the tutorial that directly owns this action as weak whenever it begins. The flag is
 * cleared once this action is reached, and the action then completes at once.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionConditionsEnd : TutorialAction
{
	public const string Name = "Misc/ConditionsEnd";

	void OnEnable()
	{
		Tutorials.OnBegin += OnBegin;
	}

	void OnDisable()
	{
		Tutorials.OnBegin -= OnBegin;
	}

	private void OnBegin(Tutorial _tutorial, int _playCount)
	{
		if (ReferenceEquals(_tutorial, Owner))
			_tutorial.IsWeak = true;
	}

	protected override void Begin()
	{
		Tutorial tutorial = Owner as Tutorial;
		if (tutorial != null)
			tutorial.IsWeak = false;
		Complete();
	}
}
