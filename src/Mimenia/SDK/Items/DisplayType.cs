namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     How a gain of items is shown.
    /// </summary>
    public enum DisplayType
    {
        Hidden,
        Automatic,
        DoNotShow,
        Popup,
        Normal,
        Drop
    }
}
