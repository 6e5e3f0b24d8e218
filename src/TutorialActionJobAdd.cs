/*
 * Adds a configured job to the targets that have a job queue and can run every queued job to its
 * end on the spot. The action completes in the same call.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using System.Text;

public class TutorialActionJobAdd : TutorialAction 
{
	public const string Name = "Entities/JobAdd";
	
	[Tooltip ("Работа, добавляемая на выполнение. Для прикола можно поставить выращивать морковь на лимонном дереве. Можно не указывать.")]
	public ItemData Job;

	[Tooltip ("Если true, то работа будет добавлена только производствам без работы и дропа.")]
	public bool FreeOnly = true;

	[Tooltip ("Если true, то завершит все выполнеямые работы у сущностей. Совсем все.")]
	public bool InstantFinished = true;

	protected override void Begin() {
		// With no job set and InstantFinished off, there is nothing to do, so the action only
		// completes.
		if (Job != null || InstantFinished) {
			foreach (var entity in Owner.Targets) {
				var queue = entity.GetData<ComponentJobQueueData>();
				if (queue == null)
					continue;
				
				if (!(entity is EntityBuilder) && Job != null) {
					// Builders never get the job. With FreeOnly set, a queue that already holds a
					// job or an uncollected drop is skipped.
					if (!FreeOnly || !queue.GotJob() && !queue.GotDrop()) {
						var job = queue.AddJob(Job);

						// A null result means the queue refused the job, and the log lists every
						// target name, comma separated.
						if (job == null) {
							StringBuilder builder = new StringBuilder();
							for (int i = 0; i < Owner.Targets.Count; i++) {
								if (i > 0)
									builder.Append(", ");
								builder.Append(Owner.Targets[i].name);
							}
							Debug.LogError("Error adding job for object " + entity.name + " at " + Owner + ", " + Root + ". Full list: " + builder.ToString());
						}
					}
				}
				// The loop ends only once the queue reports no current job, so DoCurrentJob has to
				// move the queue on.
				if (InstantFinished) {
					while (queue.GetCurrentJob() != null)
						queue.DoCurrentJob();
				}
			}
		}
		Complete();
	}
}
