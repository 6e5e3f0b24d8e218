namespace Mimenia.SDK.Config
{
    /// <summary>
    ///     The events of the game's own analytics, sent as their numbers.
    /// </summary>
    public enum AnalyticsTag : uint
    {
        LOADING_BEGIN,
        SESSION_BEGIN,
        SESSION_CONTINUE,
        SESSION_PAUSED,
        SESSION_END
    }
}
