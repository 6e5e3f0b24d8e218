namespace Mimenia.SDK.Plugins
{
    /// <summary>
    ///     Why items were gained or spent (analytics and payments).
    /// </summary>
    public enum StatisticTag
    {
        NONE,
        DEFAULT,
        TUTORIAL,
        QUEST,
        LEVELUP,
        bySystemGain,
        REPAIR,
        SPEEDUP,
        SLOTBUY,
        EXPAND_AREA,
        RECIPE,
        FOUND__TO_BAG,
        QuickFinish,
        Tame,
        RemovedFromStorage,
        TapJoy
    }
}
