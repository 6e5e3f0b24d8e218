namespace Mimenia.SDK.IAP
{
    /// <summary>
    ///     The bank's catalogue: the bundles of BankBundles and the player's purchase history.
    /// </summary>
    public static class BankAssets
    {
        /// <summary>How many purchases the player has made</summary>
        public static int BuyCount
        {
            get { return BankBundles.BuyCount; }
        }
    }
}
