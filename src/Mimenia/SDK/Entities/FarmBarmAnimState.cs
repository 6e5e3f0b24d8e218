namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The states of a farm yard's plant or animal: growing (by stages), ready, harvested.
    /// </summary>
    public enum FarmBarmAnimState
    {
        grow,
        ready,
        harvest
    }
}
