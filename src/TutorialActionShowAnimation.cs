/*
 * Tutorial step that plays the chosen animation in the training-animation window and completes
 * only when that window reports it closed.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionShowAnimation : TutorialAction
{
	public const string Name = "Windows/ShowAnimation";
	public const string Description = "Открывает окно с анимацией.";
	[Tooltip("Тип анимации")]
	public TraningAnimationEnum typeAnim;

	protected override void Begin()
	{
		UITraningAnimation anim = GUIManager.Instance.GetWindow<UITraningAnimation>();
		anim.PlayAnim(typeAnim);
		
		anim.OnThisClosed += this.Complete;
	}

	protected override void End()
	{
		// Detaches Complete from the close event that Begin subscribed to.
		GUIManager.Instance.GetWindow<UITraningAnimation>().OnThisClosed -= this.Complete;
	}

}
