namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     What a quest's reward gives.
    /// </summary>
    public enum QuestRewardType : byte
    {
        Items
    }
}
