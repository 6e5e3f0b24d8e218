namespace Mimenia.SDK.Config
{
    /// <summary>
    ///     The build's store: the market it is made for and that market's licence key.
    /// </summary>
    public static class BundleManager
    {
        public const PlatformTypes platform = PlatformTypes.GOOGLE;

        /// <summary>The market's public licence key: not in the sources, it stays empty</summary>
        public const string publicMarketKey = "";
    }
}
