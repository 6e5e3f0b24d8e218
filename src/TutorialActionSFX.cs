/*
 * Plays the sound named by Sound through AudioController and completes without waiting for it to
 * end.
 */
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionSFX : TutorialAction
{
	public const string Name = "Misc/SFX";

	public string Sound = string.Empty;

	protected override void Begin () {
		AudioController.Play (Sound);
		Complete ();
	}
}
