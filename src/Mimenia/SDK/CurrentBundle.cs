namespace Mimenia.SDK
{
    /// <summary>
    ///     What this build is.
    /// </summary>
    public static class CurrentBundle
    {
        public const string version = "1.0";
    }
}
