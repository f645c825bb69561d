using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        private static string kProductIDConsumable  = "consumable";
        private static string kProductIDConsumable2 = "consumable2";

        // Apple App Store-specific product identifier for the consumable product.
        private static string kProductNameAppleConsumable  = "chariso3d2nditm1";
        private static string kProductNameAppleConsumable2 = "chariso3d2nditm2";
        // Google Play Store-specific product identifier for the consumable product.
        private static string kProductNameGooglePlayConsumable  = "chariso3d2nditm1";
        private static string kProductNameGooglePlayConsumable2 = "chariso3d2nditm2";

        void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            var module = StandardPurchasingModule.Instance();
            var builder = ConfigurationBuilder.Instance(module);
            var googlePlayConfiguration = builder.Configure<IGooglePlayConfiguration>();
            googlePlayConfiguration.SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

            builder.AddProduct(kProductIDConsumable,ProductType.Consumable,new IDs() {{kProductNameAppleConsumable, AppleAppStore.Name}, {kProductNameGooglePlayConsumable, GooglePlay.Name}});
            builder.AddProduct(kProductIDConsumable2,ProductType.Consumable,new IDs() {{kProductNameAppleConsumable2, AppleAppStore.Name}, {kProductNameGooglePlayConsumable2, GooglePlay.Name}});

            UnityPurchasing.Initialize(this, builder);
        }


        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return ( m_StoreController != null ) && ( m_StoreExtensionProvider != null );
        }


        public void BuyConsumable()
        {
            if ( PlayerPrefs.GetString( "BUYING" ) == "true" )
                return;

            // Buy the consumable product using its general identifier. Expect a response either
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID( kProductIDConsumable );
        }


        public void BuyConsumable2()
        {
            if ( PlayerPrefs.GetString( "BUYING" ) == "true" )
                return;

            // Buy the consumable product using its general identifier. Expect a response either
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDConsumable2);
        }


        void BuyProductID(string productId)
        {
            PlayerPrefs.SetString( "BUYING", "true" );
            PlayerPrefs.SetString( "SIGNIN", "true" );
            PlayerPrefs.SetString( "BUYCOMP", "false" );
            PlayerPrefs.SetInt( "BUYITEM", 0 );
            PlayerPrefs.Save();

            try
            {
                // If Purchasing has been initialized ...
                if (IsInitialized())
                {
                    // ... look up the Product reference with the general product identifier and the Purchasing
                    // system's products collection.
                    Product product = m_StoreController.products.WithID(productId);

                    // If the look up found a product for this device's store and that product is ready to be sold ...
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                        m_StoreController.InitiatePurchase(product);
                    }
                    // Otherwise ...
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                        PlayerPrefs.SetString( "BUYING", "false" );
                        PlayerPrefs.Save();
                    }
                }
                // Otherwise ...
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                    PlayerPrefs.SetString( "BUYING", "false" );
                    PlayerPrefs.Save();
                }
            }
            catch ( Exception e )
            {
                Debug.Log( "BuyProductID: FAIL. Exception during purchase. " + e );
                PlayerPrefs.SetString( "BUYING", "false" );
                PlayerPrefs.Save();
            }
        }

        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restoring is only supported on Apple platforms.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions(result   => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        //
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");
            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
            PlayerPrefs.SetString( "BUYING", "false" );
            PlayerPrefs.Save();
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // A consumable product has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // The consumable item has been successfully purchased, add 30 items to the player's stock.

                int diaHave = PlayerPrefs.GetInt("ITEM_HAVE1"); //所持数 + 30
                diaHave += 30;
                PlayerPrefs.SetInt("ITEM_HAVE1", diaHave);

                PlayerPrefs.SetInt( "ITEM_BUY_TYPE", 1 );
                PlayerPrefs.SetInt( "BUYITEM", 1 );
                PlayerPrefs.SetString( "BUYCOMP", "true" );
                PlayerPrefs.Save();
            }
            // Or ... the second consumable product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // The second consumable item has been successfully purchased, add 30 items to the player's stock.

                int diaHave2 = PlayerPrefs.GetInt("ITEM_HAVE2"); //所持数 + 30
                diaHave2 += 30;
                PlayerPrefs.SetInt("ITEM_HAVE2", diaHave2);
                PlayerPrefs.SetInt( "ITEM_BUY_TYPE", 2 );

                PlayerPrefs.SetInt( "BUYITEM", 2 );
                PlayerPrefs.SetString( "BUYCOMP", "true" );
                PlayerPrefs.Save();
            }
            // Or ... an unknown product has been purchased by this user. Fill in additional products here....
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs
            // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            PlayerPrefs.SetString( "SIGNIN", "false" );
            PlayerPrefs.Save();
        }
    }
}
