/*
 * Plays a named animation on each target's view and on each UI target, then completes at once. It
 * prefers a Mecanim Animator and falls back to a Spine SkeletonAnimation, and objects with neither
 * get a warning.
 */
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionPlayAnim : TutorialAction 
{
	public const string Name = "Visual/PlayAnim";

	public Mode UsageMode;
	public string  AnimationName = "idle";
	/// <summary>
	/// Shown in the inspector only when UsageMode is Bool.
	/// </summary>
	[ConditionVisible ("UsageMode", "Bool")]
	public bool IsEnabled = true;

	protected override string Autoname() {
		return "PlayAnim: " + AnimationName;
	}

	protected override void Begin()
	{
		foreach (var entity in Owner.Targets) {
			PlayOn(entity.ViewGameObject);
		}

		foreach (var uiTarget in Owner.UITargets) {
			PlayOn(uiTarget);
		}

		Complete();
	}

	private void PlayOn(GameObject _target) {
		if (_target == null)
			return;
		
		var animator = _target.GetComponentInChildren<Animator>();
		if (animator != null) {
			// The same hash names a state in Animation mode and a parameter in the Trigger and
			// Bool modes.
			var hash = Animator.StringToHash(AnimationName);

			switch (UsageMode) {
				case Mode.Animation:
					// Only layer 0 is checked, so a state that exists only on other layers gets
					// the warning.
					if (animator.HasState(0, hash)) {
						animator.Play(hash);
					}
					else {
						Debug.LogWarning("Object " + _target.name + " does not have animaion with name " + AnimationName);
					}
					break;
				case Mode.Trigger:
					animator.SetTrigger(hash);
					break;
				case Mode.Bool:
					animator.SetBool(hash, IsEnabled);
					break;
			}
			// An Animator wins even if a skeleton is also present.
			return;
		} 
		var skeleton = _target.GetComponentInChildren<SkeletonAnimation>();
		if (skeleton != null) {
			skeleton.AnimationName = AnimationName;
			return;
		}
		Debug.LogWarning("Object " + _target.name + " does not have MechAnim/Spine animator components!");
	}

	public enum Mode { Animation, Trigger, Bool }
}
