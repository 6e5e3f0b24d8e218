/*
 * Completes a tutorial condition when the player selects any of the owner's target entities. Begin
 * lets the camera reach the targets and hooks each target's ComponentMapObjectData into one of two
 * selection events chosen by HighPriority. End revokes the camera permission and unhooks that same
 * event, so HighPriority should stay fixed between the two calls.
 */
using UnityEngine;
using System.Collections.Generic;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.Tutorial
{
	public class TutorialStageClickEntity : TutorialCondition
	{
		public const string Name = "Conditions/OnEntityClick";
		public const string Description = "Ждёт нажатия на любую из целей.";

		[Tooltip("Если установить галочку, то нажатие будет срабатывать при любом клике. Если оставить false, то только при клике, который открывает интерфейс.")]
		public bool HighPriority;

		List<ComponentMapObjectData> SubscribedTo;

		protected override void Begin()
		{
			// With no targets nothing can be clicked, so the condition finishes at once and
			// SubscribedTo stays null, which End checks for.
			if (Owner.Targets.Count == 0)
			{
				Complete();
				return;
			}


			SubscribedTo = new List<ComponentMapObjectData>();

			GameCamera.Allow(this, GameCamera.Restrictions.None, Owner.Targets, null);

			foreach (EntityBase t in Owner.Targets)
			{
				ComponentMapObjectData data = t.GetData<ComponentMapObjectData>();
				if (data == null)
					continue;

				SubscribedTo.Add(data);
				if (HighPriority)
					data.OnSelectFirst += OnFirstSelect;
				else
					data.OnSelectSecond += OnSelect;
			}

		}

		protected override void End()
		{
			GameCamera.Disallow(this);


			if (SubscribedTo != null)
			{
				foreach (ComponentMapObjectData data in SubscribedTo)
				{
					if (HighPriority)
						data.OnSelectFirst -= OnFirstSelect;
					else
						data.OnSelectSecond -= OnSelect;
				}
			}
			SubscribedTo = null;
		}

		private bool OnFirstSelect(bool _b)
		{
			Complete();
			return _b;
		}

		private void OnSelect(bool _b)
		{
			Complete();
		}

	}
}
