namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     Item categories; both spellings of Currency and Resource are used by the game.
    /// </summary>
    public enum ItemCategory : byte
    {
        None = 0,
        Currency = 1,
        CURRENCY = Currency,
        Resources = 2,
        Resource = Resources,
        Common = 3,
        Tool = 4,
        Unique = 5
    }
}
