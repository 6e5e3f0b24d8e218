/*
 * Clears the quest of each citizen among the owner's targets by passing null to GiveQuest. Other
 * targets are skipped, then the action completes.
 */
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;

public class TutorialActionNPCResetQuest : TutorialAction 
{
	public const string Name = "Misc/NPCResetQuest";

	protected override void Begin() {
		foreach (var entity in Owner.Targets) {
			var entityCitizen = entity as EntityCitizen;
			if (entityCitizen != null) {
				entityCitizen.GiveQuest(null);
				continue;
			}
		}
		Complete();
	}
}
