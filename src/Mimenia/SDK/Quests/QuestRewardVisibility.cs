namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     Whether a quest's reward is shown: everything from Hide on is hidden.
    /// </summary>
    public enum QuestRewardVisibility : byte
    {
        Show,
        Hide
    }
}
