namespace Mimenia.SDK.Plugins
{
    /// <summary>
    ///     The Tapjoy offer wall. The build carries no Tapjoy: no offers are ever cached, so none are shown.
    /// </summary>
    public static class TapjoyMimenia
    {
        public static bool OffersCached
        {
            get { return false; }
        }

        public static void ShowOffers()
        {
        }
    }
}
