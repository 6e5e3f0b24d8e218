/*
 * Connects the game's bundle catalogue to Unity IAP. Start registers every id from
 * BankAssets.assets() as a consumable under one store chosen by BundleManager.platform, builds a
 * receipt validator and calls UnityPurchasing.Initialize, after which Unity calls back into
 * OnInitialized or OnInitializeFailed. OnInitialized copies store prices onto the matching bundles
 * and replays any purchase requested before the store was ready. Buy starts a purchase once the
 * static controller exists, and ProcessPurchase checks the receipt on some platforms before
 * handing the product id to PlayerItems.purchase.
 */
using System.Linq;
using Mimenia.SDK.Config;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Mimenia.SDK.IAP {
    /// <summary>
    ///     Это обертка для работы с Unity IAP.
    /// </summary>
    public class IAPUnityWrapper : IAPWrapper, IStoreListener {
        // ReSharper disable once InconsistentNaming
        private static IStoreController m_Controller;

        // ReSharper disable once InconsistentNaming
        private IAppleExtensions m_AppleExtensions;

        /// <summary>
        /// Id of a purchase requested before initialization finished. It is empty when nothing is
        /// pending and is cleared as soon as Buy reaches the controller.
        /// </summary>
        private string buyItem = string.Empty;
        private CrossPlatformValidator validator;
        /// <summary>
        /// Set by Start and cleared by OnInitializeFailed, so a second early Buy does not start
        /// initialization again while the first is under way.
        /// </summary>
        private bool initializing;

        #region IAPWrapper Members

        public IAPUnityWrapper() {
        }

        /// <summary>
        /// Unity IAP calls this once Initialize succeeds. The controller goes into the static
        /// field, so Buy on any instance sees it, and OnDeferred is registered for Apple
        /// ask-to-buy.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            m_Controller = controller;
            m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
            m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
            foreach (var unityProduct in controller.products.all) {
                var bun = BankAssets.getBundle(unityProduct.definition.id);
                if (unityProduct.availableToPurchase && bun != null) {
                    // new decimal(1, 0, 0, false, 1) is 1 at one decimal place, i.e. 0.1. A price
                    // of 0.99 with a non-empty string updates the bundle, while 0.00 or an empty
                    // price string leaves the stored price and only logs.
                    if (unityProduct.metadata.localizedPrice > new decimal(1, 0, 0, false, 1) &&
                        !string.IsNullOrEmpty(unityProduct.metadata.localizedPriceString)) {
                        bun.price = unityProduct.metadata.localizedPriceString;
                        bun.currency = unityProduct.metadata.isoCurrencyCode;
                    }
                    else {
                        Debug.LogError("Strange price for " +
                                       string.Join(" - ",
                                                   unityProduct.receipt,
                                                   unityProduct.metadata.localizedTitle,
                                                   unityProduct.metadata.localizedDescription,
                                                   unityProduct.metadata.isoCurrencyCode,
                                                   unityProduct.metadata.localizedPrice.ToString(),
                                                   unityProduct.metadata.localizedPriceString));
                    }
                }
                else if (bun != null) {
                    // A bundle the store reports as not purchasable is marked so, and its price is
                    // left untouched.
                    bun.canPurchase = false;
                }
                else {
                    Debug.LogError("Unknown bundle [" + unityProduct.definition.id + "]");
                }
            }

            // Replays the purchase that Buy queued while the controller was still null.
            if (!string.IsNullOrEmpty(buyItem)) {
                Buy(buyItem);
            }
        }

        /// <summary>
        /// Before initialization the request is only remembered, so the last id wins if Buy is
        /// called several times, and OnInitialized calls Buy again with it. After initialization
        /// the id is matched against each product's definition id. An id the store does not know is
        /// logged, not bought.
        /// </summary>
        public override void Buy(string pBundle) {
            if (m_Controller == null) {
                //Wrapper not init yet
                buyItem = pBundle;
                if (!initializing) Start();
                return;
            }
            buyItem = string.Empty;
            foreach (var product in m_Controller.products.all) {
                if (product.definition.id == pBundle) {
                    m_Controller.InitiatePurchase(product);
                    return;
                }
            }
            Debug.LogError("Unknown bundle " + pBundle);
        }

        /// <summary>
        /// Unity IAP calls this for each completed transaction. Returning Complete marks the
        /// transaction finished, and this happens for invalid receipts too, so they are consumed
        /// without crediting the player.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {

            // Only these runtime platforms go through local receipt validation. On any other
            // platform, such as the editor, the product is credited without a check.
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer
                )
            {
                // On Apple stores, receipts contain multiple products, so you get
                // an array of receipts. On Google stores, you only get one receipt.
                try {
                    // Validate throws IAPSecurityException for a receipt that fails the check.
                    // Control then jumps to the catch below, so PlayerItems.purchase never runs
                    // for that receipt.
                    var receipts = validator.Validate(e.purchasedProduct.receipt);
                    Debug.Log("Receipt is valid. Contents:");
                    foreach (IPurchaseReceipt receipt in receipts) {
                        Debug.Log(receipt.productID);
                        Debug.Log(receipt.purchaseDate);
                        Debug.Log(receipt.transactionID);
                        var google = receipt as GooglePlayReceipt;
                        if (null != google) {
                            Debug.Log(google.purchaseState);
                        }
                        var intro_google = receipt as AppleInAppPurchaseReceipt;
                        if( null != intro_google ) {
                            Debug.Log(intro_google.originalTransactionIdentifier);
                            Debug.Log(intro_google.cancellationDate);
                            Debug.Log(intro_google.quantity);
                        }
                    }
                }
                catch (IAPSecurityException) {
                    Debug.Log("Invalid receipt, not unlocking content");
                    return PurchaseProcessingResult.Complete;
                }
            }

            // Credits the player by product id. It is reached only after a valid receipt or on a
            // platform that skips validation.
            PlayerItems.purchase(e.purchasedProduct.definition.id);

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// This handler only logs and changes no fields.
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r) {
            Debug.Log("Purchase failed: " + item.definition.id);
            Debug.Log(r);
        }

        public void OnInitializeFailed(InitializationFailureReason error) {
            Debug.Log("Billing failed to initialize!");
            // Clearing the flag lets the next early Buy call Start and try initialization again.
            initializing = false;
            switch (error) {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    // Ask the user if billing is disabled in device settings.
                    Debug.Log("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    // Developer configuration error; check product metadata.
                    Debug.Log("No products available for purchase!");
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Unity calls Start on an enabled MonoBehaviour, and Buy also calls it directly. It sets
        /// Instance so the static IAPWrapper.Purchase routes here. The Google Play public key is
        /// configured whatever the platform.
        /// </summary>
        private void Start() {
            initializing = true;
            Instance = this;
            var module = StandardPurchasingModule.Instance();
            var builder = ConfigurationBuilder.Instance(module);
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(BundleManager.publicMarketKey);
            var ids = BankAssets.assets();

            // Each id becomes a consumable whose store-specific id equals the generic id, under a
            // single store: Apple for IOS, Amazon for AMAZON, and Google Play for any other
            // platform value.
            foreach (var id in ids) {
                switch (BundleManager.platform) {
                    case PlatformTypes.IOS:
                        builder.AddProduct(id,
                                           ProductType.Consumable,
                                           new IDs { { id, AppleAppStore.Name } });
                        break;
                    case PlatformTypes.AMAZON:
                        builder.AddProduct(id,
                                           ProductType.Consumable,
                                           new IDs { { id, AmazonApps.Name } });
                        break;
                    default:
                        builder.AddProduct(id,
                                           ProductType.Consumable,
                                           new IDs { { id, GooglePlay.Name } });
                        break;
                }
            }

            // The validator is built before Initialize so that it exists by the time
            // ProcessPurchase can run. Receipts are also checked against
            // Application.bundleIdentifier.
            validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// The same message is logged whatever success holds.
        /// </summary>
        private void OnTransactionsRestored(bool success) {
            Debug.Log("Transactions restored.");
        }

        // iOS Specific.
        // This is called as part of Apple's 'Ask to buy' functionality,
        // when a purchase is requested by a minor and referred to a parent
        // for approval.
        //
        // When the purchase is approved or rejected, the normal purchase events
        // will fire.
        private void OnDeferred(Product item) {
            Debug.Log("Purchase deferred: " + item.definition.id);
        }
    }
}
