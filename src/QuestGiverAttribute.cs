/*
 * Unity property attribute that tags a serialized field with a quest type.
 */
using UnityEngine;

public class QuestGiverAttribute : PropertyAttribute
{
    public Mimenia.SDK.Quests.QuestType type;

    public QuestGiverAttribute(Mimenia.SDK.Quests.QuestType type)
    {
        this.type = type;
    }
}
