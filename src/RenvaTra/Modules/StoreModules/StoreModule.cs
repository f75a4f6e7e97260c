using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace RenvaTra.Modules.StoreModules {
    /// <summary>
    /// Wraps Unity IAP: starts the store, begins purchases and routes results to per-product
    /// callbacks held in currentTransactions.
    /// </summary>
    public class StoreModule : ApplicationModule, IStoreListener
    {
        [SerializeField]
        string googlePlayPublicKey;

        /// <summary>
        /// Static, so every instance shares these references and sees the store as initialized once
        /// any instance has set them.
        /// </summary>
        protected static IStoreController m_StoreController;
        protected static IExtensionProvider m_StoreExtensionProvider;
        /// <summary>
        /// Set before Initialize and cleared by either init callback; InitializePurchasing waits on
        /// it.
        /// </summary>
        protected bool initializing;

        protected List<PurchasableItem> purchasableItems = new List<PurchasableItem>();
        /// <summary>
        /// Keyed by product id; holds at most one pending purchase per product until a result
        /// callback removes it.
        /// </summary>
        protected Dictionary<string, PurchaseCompleteCallbacks> currentTransactions = new Dictionary<string, PurchaseCompleteCallbacks>();

        #region Application Module - Overrides


        //---------------------------------------------------------------------------
        // Application Module - Overrides
        //---------------------------------------------------------------------------

        public override void OnLoadComplete()
        {
            base.OnLoadComplete();

            // Must run before InitializePurchasing, since the builder gets only the products
            // listed here.
            purchasableItems = new List<PurchasableItem>(database.GetAll<PurchasableItem>());
        }

        #endregion

        #region Public Methods

        //---------------------------------------------------------------------------
        // Public Methods
        //---------------------------------------------------------------------------

        public virtual IEnumerable InitializePurchasing(float timeout = 10f)
        {
            // Nothing runs until the caller enumerates this, e.g. as a coroutine. It ends at once
            // if the references were already stored.
            if (IsInitialized())
            {
                yield break;
            }

			// Create a builder, first passing in a suite of Unity provided stores.
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance ());

			// Add products to the configuration. 
			// Purchasing utilises product identifiers, and their mappings to store-specific commerce product identifiers.
            for (int i = 0; i < purchasableItems.Count; ++i)
            {
                builder.AddProduct(purchasableItems[i].id, purchasableItems[i].productType);
            }

			builder.Configure<IGooglePlayConfiguration>().SetPublicKey(googlePlayPublicKey);

			// With this advanced purchasing binary, after you call UnityPurchasing.initialize(),
			// you can get a list of products available for purchase from the Unity store 
			// inside the `OnInitialized(IStoreController, IExtensionProvider)` callback.

            initializing = true;
			// initializing was set just above so that a callback clearing it during this call is
			// not undone.
			UnityPurchasing.Initialize(this, builder);

            // Waits frame by frame until a callback clears initializing or timeout runs out; 10 s
            // at 60 fps is about 600 frames. This uses scaled deltaTime, so a timeScale of 0 stops
            // the countdown. A timeout fails nothing: a late OnInitialized still stores the
            // references.
            while (initializing && timeout > 0f)
            {
                timeout -= Time.deltaTime;
                yield return null;
            }
        }

        public bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// onFailure is called without a null check on every failure path. Success is reported
        /// later, from ProcessPurchase.
        /// </summary>
        public virtual void BuyProductID(string productId, Action<PurchaseEventArgs> onPurchase, Action<PurchaseFailureReason> onFailure)
        {
            try
            {
                if (IsInitialized())
                {
                    // Only ids added to the builder at initialization can be found here.
                    Product product = m_StoreController.products.WithID(productId);

                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (product != null && product.availableToPurchase)
                    {
                        PurchaseCompleteCallbacks callbacks = new PurchaseCompleteCallbacks
                        {
                            onSuccess = onPurchase,
                            onFail = onFailure
                        };

                        // A second purchase for the same id while one is pending is refused, not
                        // queued.
                        if (currentTransactions.ContainsKey(productId))
                        {
                            Debug.Log("BuyProductID: FAIL. Allready a purchase in progress for that product");
                            onFailure(PurchaseFailureReason.Unknown);
                        }
                        else
                        {
                            Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                            // Registered before InitiatePurchase so the result callbacks can find
                            // it.
                            currentTransactions.Add(productId, callbacks);

                            // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                            m_StoreController.InitiatePurchase(product);
                        }
                    }
                    // Otherwise ...
                    else
                    {
                        // ... report the product look-up failure situation  
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                        onFailure(PurchaseFailureReason.Unknown);
                    }
                }
                // Otherwise ...
                else
                {
                    // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                    onFailure(PurchaseFailureReason.Unknown);
                }
            }
            catch (Exception exception)
            {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + exception);
                onFailure(PurchaseFailureReason.Unknown);
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public virtual void RestorePurchases(Action<bool> callback = null)
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                    if (callback != null)
                    {
                        callback(result);
                    }
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
                // Non-Apple platforms report false here.
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

		#endregion

		#region Methods - IStore Listener

		//---------------------------------------------------------------------------
		// Methods - IStore Listener
		//---------------------------------------------------------------------------

		public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
			// Purchasing has succeeded initializing. Collect our Purchasing references.
			Debug.Log("OnInitialized: PASS");

			// Overall Purchasing system, configured with products for this application.
			m_StoreController = controller;
			// Store specific subsystem, for accessing device-specific store features.
			m_StoreExtensionProvider = extensions;

            // Releases the wait loop in InitializePurchasing.
            initializing = false;
		}


        public virtual void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check inInitializationFailureReason for further information.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

            // Also releases the wait loop; IsInitialized stays false because no references were
            // stored.
            initializing = false;
        }

        public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Only products listed in purchasableItems count as recognized; ids are compared
            // exactly.
            PurchasableItem itemFound = purchasableItems.Find(x => x.id == args.purchasedProduct.definition.id);

            string productID = args.purchasedProduct.definition.id;

            if (itemFound != null)
            {
                // The product has been purchased.
                // Unlock the appropriate content.
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", itemFound.id));

                // A purchase with no pending entry, such as a restored one, is still completed but
                // triggers no callback.
                if (currentTransactions.ContainsKey(productID))
                {
                    currentTransactions[productID].onSuccess(args);
                    // Removed only after onSuccess returns; if onSuccess throws, the entry stays
                    // and later buys of this id are refused.
                    currentTransactions.Remove(productID);
                }
            }
            // Otherwise ...
            else
            {
                // The product is not one of the known purchasable products.
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

                // Unrecognized products still return Complete below, so the store is not reminded
                // of them.
                if (currentTransactions.ContainsKey(productID))
                {
                    currentTransactions[productID].onFail(PurchaseFailureReason.Unknown);
                    currentTransactions.Remove(productID);
                }
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch.
            return PurchaseProcessingResult.Complete;
        }

        public virtual void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
                product.definition.storeSpecificId, failureReason));

            // Looks up by definition.id, the key BuyProductID registered; the log above prints
            // storeSpecificId instead.
            string productID = product.definition.id;

            // Failed to receive the product.
            // Check the failureReason argument 
            if (currentTransactions.ContainsKey(productID))
            {
                currentTransactions[productID].onFail(failureReason);
                currentTransactions.Remove(productID);
            }
        }

        /// <summary>
        /// data is written only on success; on false it keeps the caller's value.
        /// </summary>
        public virtual bool TryGetMetadata(string productID, ref ProductMetadata data)
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productID);
                if (product == null)
                {
                    Debug.Log(string.Format("Failed to get product: {0}", productID));
                    return false;
                }

                data = product.metadata;
                return true;
            }

            Debug.Log("BuyProductID FAIL. Not initialized.");
            return false;
        }

        /// <summary>
        /// Stored by value in currentTransactions; pairs the two callbacks from one BuyProductID
        /// call.
        /// </summary>
        protected struct PurchaseCompleteCallbacks
        {
            public Action<PurchaseEventArgs> onSuccess;
            public Action<PurchaseFailureReason> onFail;
        }
        #endregion
    }
}
