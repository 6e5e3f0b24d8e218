namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     A stage of a tutorial or of a quest's act, as its controller lists it.
    /// </summary>
    public interface ITutorialStage
    {
    }
}
