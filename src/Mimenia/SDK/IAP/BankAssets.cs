namespace Mimenia.SDK.IAP
{
    /// <summary>
    ///     The bank's bundles as the store sees them, by store id (the bank's catalogue is BankBundles).
    /// </summary>
    public static class BankAssets
    {
        public static int BuyCount
        {
            get { return BankBundles.BuyCount; }
        }

        /// <summary>The bundle with this store id, or null</summary>
        public static VirtualGood getBundle(string _productId)
        {
            return BankBundles.getBySKU(_productId);
        }

        public static string[] assets()
        {
            return BankBundles.assets();
        }
    }
}
