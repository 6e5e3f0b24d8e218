namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     What kind of work a production queue does.
    /// </summary>
    public enum EntityJobCategory
    {
        Production
    }
}
