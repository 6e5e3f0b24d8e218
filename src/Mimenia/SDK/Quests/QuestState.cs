namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     Where a quest is: taken and running, or done.
    /// </summary>
    public enum QuestState
    {
        Active,
        Complete
    }
}
