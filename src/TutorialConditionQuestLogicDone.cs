/*
 * Completes when the Target quest logic reports its objectives complete. It checks once in Begin,
 * then again on each progress update until End unsubscribes.
 */
using UnityEngine;

public class TutorialConditionQuestLogicDone : Mimenia.SDK.Tutorial.TutorialCondition
{

	public const string Name = "Conditions/QuestLogicDone";
	public QuestLogic Target;

	protected override void Begin()
	{
		if (Target.GetObjectivesInfo().IsComplete)
		{
			Complete();
			return;
		}
		Target.OnProgressUpdate += CheckComplete;
	}

	protected override void End()
	{
		Target.OnProgressUpdate -= CheckComplete;
	}

	void CheckComplete()
	{
		if (Target.GetObjectivesInfo().IsComplete)
			Complete();
	}

}
