namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     Who gives a quest.
    /// </summary>
    public enum QuestType : byte
    {
        Citizen,
        ONETIME
    }
}
