using System;

namespace Mimenia.SDK.IAP
{
    /// <summary>
    ///     A bundle of the bank: its store id, the page it is shown on, the item and how much of it it gives, its price.
    /// </summary>
    [Serializable]
    public class VirtualGood
    {
        /// <summary>The badge a bundle shows in the bank</summary>
        public enum Banner
        {
            None,
            Popular,
            BestValue
        }

        public string _tag;
        public float _price;
        public string price;
        public string currency;
        public bool canPurchase = true;
        public int id;
        public int amount;
        public string page;
        public Banner showBanner;

        /// <summary>The bundle's id in the store</summary>
        public string tag
        {
            get { return _tag; }
        }
    }
}
