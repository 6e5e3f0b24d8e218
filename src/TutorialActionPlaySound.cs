/*
 * Tutorial action that plays the named sound and completes immediately, without waiting for
 * playback.
 */
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionPlaySound : TutorialAction 
{
	public const string Name = "Visual/PlaySound";
	
	public string SoundName = "Exp";

	/// <summary>
	/// With the default name this yields "PlaySound: Exp".
	/// </summary>
	protected override string Autoname() {
		return "PlaySound: " + SoundName;
	}

	protected override void Begin() {
		AudioController.Play(SoundName);
		Complete();
	}
}
