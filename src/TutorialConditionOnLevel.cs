/*
 * Completes when the current player reaches Level. Begin first tests the present level and stops
 * if that already completed. Otherwise it waits on one source: a level-up window closing, the end
 * of an item count slider animation for the experience item, or a level-up event.
 */
using UnityEngine;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;

public class TutorialConditionOnLevel : Mimenia.SDK.Tutorial.TutorialCondition
{
	public const string Name = "Conditions/OnLevel";

	public bool WaitForWindow;
	public int Level = 1;
	public bool WaitForAnimation = true;

	protected override void Begin()
	{
		OnLvlUp(Mimenia.SDK.Player.Current);
		if (IsComplete)
			return;

		if (WaitForWindow)
			WindowBase.OnClosed += WindowBase_OnClosed;
		else if (WaitForAnimation)
			UIItemCountSlider.OnAnimationEnd += AnimWait;
		else
			Mimenia.SDK.Player.OnLevelUp += OnLvlUp;
	}

	void WindowBase_OnClosed(WindowBase window)
	{
		if (window is UILevelUpInterface)
			Complete();
	}

	protected override void End()
	{
		// The window handler is always removed, and the other handler is chosen by
		// WaitForAnimation alone; removing a handler that was never added leaves the event
		// unchanged.
		WindowBase.OnClosed -= WindowBase_OnClosed;
		if (WaitForAnimation)
			UIItemCountSlider.OnAnimationEnd -= AnimWait;
		else
			Mimenia.SDK.Player.OnLevelUp -= OnLvlUp;
	}

	private void OnLvlUp(Mimenia.SDK.Player _player)
	{
		if (_player.IsCurrent() && _player.level >= Level)
		{
			// With WaitForWindow set, reaching the level is not enough at start: the main
			// interface must also report its level-up window as completed.
			if (!WaitForWindow || UIMainInterface.MainInterface.LvlUpWindowCompleted)
				Complete();
		}
	}

	private void AnimWait(Item _item)
	{
		if (_item.id == ItemDatabase.instance.expId && Mimenia.SDK.Player.Current.level >= Level)
			Complete();
	}

}
