/*
 * Finishes every job in each target's job queue right away and, if CollectDrop is set, claims all
 * the drops. It then completes.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;

public class TutorialActionJobComplete : TutorialAction 
{
	public const string Name = "Entities/JobComplete";

	[Tooltip ("Собрать ли полученные предметы сразу после завершения")]
	public bool CollectDrop;

	protected override void Begin() {
		foreach (var entity in Owner.Targets) {
			var queue = entity.GetData<ComponentJobQueueData>();
			if (queue == null)
				continue;

			// Runs jobs for as long as the queue reports any, so jobs waiting behind the current
			// one finish too.
			while (queue.GotJob())
				queue.DoCurrentJob();

			if (CollectDrop)
				queue.ClaimDropAll(false, null, DisplayType.Normal);
		}

		Complete();
	}
}
