namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     The kinds of quests.
    /// </summary>
    public enum QuestType : byte
    {
        Citizen,
        ONETIME
    }
}
