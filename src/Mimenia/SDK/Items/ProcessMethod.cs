namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     How an item change is checked: Reject refuses what the inventory can't take, the others apply it.
    /// </summary>
    public enum ProcessMethod
    {
        Reject,
        Replace,
        NoCheck,
        Unique,
        Purchase,
        Increase,
        traded
    }
}
