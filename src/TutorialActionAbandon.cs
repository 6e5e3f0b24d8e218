/*
 * Tutorial step that marks a quest's orders complete, stops them and the quest, then finishes.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;

public class TutorialActionAbandon : TutorialAction
{
    public const string Name = "Quests/Abandon";

    protected override void Begin()
    {
        var quest = Root as QuestActions;
        if (quest != null)
        {
            if (quest.Orders != null)
            {
                quest.Orders.IsComplete = true;
                quest.Orders.Stop();
            }
            quest.Stop();
        }

        // Complete runs even when Root is not a QuestActions, so the step finishes in either case.
        Complete();
    }
}
