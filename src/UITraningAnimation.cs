/*
 * Shows a training animation window: PlayAnim stores the state and opens it, OnOpen uses the
 * state's name as both title key and animator state, and a coroutine plays the OK button's appear
 * animation near the clip's end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Mimenia.SDK.GUI;

public class UITraningAnimation : WindowBase
{
	[SerializeField] private Button okButton;
	[SerializeField] private Text titleText;
	[SerializeField] private Animator Animator;
	
	public override void OnClose()
	{
		okButton.onClick.RemoveAllListeners();
		GameCamera.Disallow(this);
		base.OnClose();
	}
	
	/// <summary>
	/// Its name doubles as the language key and the animator state name.
	/// </summary>
	private TraningAnimationEnum _currentState;
	
	public override void OnOpen()
	{
		base.OnOpen();

		StartCoroutine(WaitForUnblock());

		okButton.onClick.AddListener(Close);
		titleText.text = Language.Get(_currentState.ToString());

		Animator.CrossFade(_currentState.ToString(), 0.0f);

		GameCamera.Allow(this, GameCamera.Restrictions.None, null, okButton.gameObject);
	}

    IEnumerator WaitForUnblock() {
        // the crossfade to the state is made after this starts: its length is read once it plays
        yield return null;
        // A 4-second clip waits 1.5 seconds before the button appears.
        yield return new WaitForSeconds(Animator.GetCurrentAnimatorStateInfo(0).length-2.5f);
		Animator okAnimator = okButton.GetComponent<Animator>();
		if (okAnimator != null) {
			okAnimator.CrossFade("button_appear", 0.0f);

		}
    }

	public void PlayAnim(TraningAnimationEnum anim)
	{
		// Set before Open, because OnOpen reads it.
		_currentState = anim;
		Open ();
	}
}
