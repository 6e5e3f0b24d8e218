/*
 * Base for condition stages; each one adds a cost of 1.
 */
using UnityEngine;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.Tutorial
{
	public abstract class TutorialCondition : TutorialStage
	{
		public override int GetCost()
		{
			return 1;
		}
	}
}
