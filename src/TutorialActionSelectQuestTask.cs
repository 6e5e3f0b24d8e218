/*
 * Tutorial step that finds lines in the open quests window whose objective owner is an instance of
 * the configured quest logic type, adds each as a UI target, then refreshes camera restrictions
 * and completes.
 */
using Mimenia.SDK;
using Mimenia.SDK.Attributes;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;

public class TutorialActionSelectQuestTask : TutorialAction
{
    public const string Name = "NY/SelectQuestTask";

    [TypeSerialisedFilter(typeof(QuestLogic))]
    public TypeSerialized TaskType;

    public bool TargetShowButton;

    protected override void Begin()
    {
        QuestsInterface _interface = GUIManager.Instance.GetWindow<QuestsInterface>();

        foreach (QuestLine _line in _interface.questItem)
        {
            // Every matching line is added, not just the first, and IsInstanceOfType also matches
            // subclasses of the chosen type.
            if (TaskType.Type.IsInstanceOfType(_line.Objective.Owner))
            {
                SetTarget(_line);
            }
        }

        GameCamera.UpdateRestrictions();
        Complete();
    }

    private void SetTarget(QuestLine _line)
    {
        // TargetShowButton picks the line's info button instead of the whole line as the
        // highlighted object.
        Owner.UITargets.Add(TargetShowButton ? _line.infoButton.gameObject : _line.gameObject);
    }
}
