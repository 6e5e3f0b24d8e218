/*
 * Completes once a target tutorial's play count passes a comparison. The count is checked in Begin
 * only when the target isn't playing; otherwise the stage waits for Tutorials.OnEnd and re-checks
 * until End unsubscribes.
 */
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
	public class TutorialConditionPlayCount : TutorialCondition
	{
		public const string Name = "Conditions/TutorialPlayCount";

		public Tutorial Target;
		public ConditionType Type;
		public short Count;

		protected override void Begin()
		{
			if (!Tutorials.IsPlaying(Target) && CheckCondition(Tutorials.PlayCount(Target)))
				Complete();
			else
				Tutorials.OnEnd += OnTutorial;
		}

		protected override void End()
		{
			Tutorials.OnEnd -= OnTutorial;
		}

		/// <summary>
		/// Count is used only by ExactValue, MoreThan and LessThan. For example, MoreThan with
		/// Count 2 passes at 3 plays but not at 2.
		/// </summary>
		private bool CheckCondition(int _playCount)
		{
			bool result = false;
			switch (Type)
			{
				case ConditionType.NotPlayed:
					result = _playCount == 0;
					break;
				case ConditionType.Played:
					result = _playCount > 0;
					break;
				case ConditionType.ExactValue:
					result = _playCount == Count;
					break;
				case ConditionType.MoreThan:
					result = _playCount > Count;
					break;
				case ConditionType.LessThan:
					result = _playCount < Count;
					break;
			}

			return result;
		}

		private void OnTutorial(Tutorial _tutorial, int _playCount)
		{
			// Ends of other tutorials are ignored.
			if (_tutorial == Target &&
					CheckCondition(_playCount))
			{
				Complete();
			}
		}

		public enum ConditionType
		{
			NotPlayed,
			Played,
			ExactValue,
			MoreThan,
			LessThan,
		}

	}
}
