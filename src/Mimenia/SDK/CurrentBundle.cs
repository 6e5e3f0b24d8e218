namespace Mimenia.SDK
{
    /// <summary>
    ///     What this build is.
    /// </summary>
    public static class CurrentBundle
    {
        public const string version = "1.0";

        /// <summary>The build's bundle identifier (a Korean build's holds "_kor")</summary>
        public const string identifier = "com.mimenia.island";
    }
}
