/*
 * Clears the quest of each Grot among the owner's targets by passing null to GiveQuest, then
 * completes at once.
 */
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;

public class TutorialActionGrotResetQuest : TutorialAction 
{
	public const string Name = "Misc/GrotResetQuest";

	protected override void Begin() {
		foreach (var entity in Owner.Targets) {
			var entityGrot = entity as EntityGrot;
			if (!entityGrot) continue;

			entityGrot.GiveQuest(null);
		}
		Complete();
	}
}
