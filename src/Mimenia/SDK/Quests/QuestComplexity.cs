namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     How a quest was made.
    /// </summary>
    public enum QuestComplexity
    {
        Premade
    }
}
