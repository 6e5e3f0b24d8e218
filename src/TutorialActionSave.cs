/*
 * Tutorial action that saves the current player's game and completes at once.
 */
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;

public class TutorialActionSave : TutorialAction 
{
	public const string Name = "Misc/SaveGame";

	protected override void Begin() {
		Player.Current.Save(true, false);
		Complete();
	}
}
