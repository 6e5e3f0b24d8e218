namespace Mimenia.SDK
{
    /// <summary>
    ///     What this build is.
    /// </summary>
    public static class CurrentBundle
    {
        public const string version = "1.0";
        public const string revision = "1";

        /// <summary>The build's bundle identifier</summary>
        public static string identifier
        {
            get { return UnityEngine.Application.bundleIdentifier; }
        }
    }
}
