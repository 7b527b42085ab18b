using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener {
    public bool TestFlow;
    public Text txtDebug;

    private GameState _gameState = new GameState();

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    private CoinCanvasController _ccc;
    

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable products.
    // Use these handles in the code to reference which product to purchase.
    static string kProductIDCoins1  = "buy_coins_1";
    static string kProductIDCoins2 = "buy_coins_2";
    static string kProductIDCoins3 = "buy_coins_3";

    // Google Play Store-specific product identifiers for the consumable products.
    static string kProductIDCoins1Google    = "buy_coins_1_google";
    static string kProductIDCoins2Google = "buy_coins_2_google";
    static string kProductIDCoins3Google = "buy_coins_3_google";

    // Apple App Store-specific product identifiers for the consumable products.
    static string kProductIDCoins1Apple   = "buy_coins_1_apple";
    static string kProductIDCoins2Apple = "buy_coins_2_apple";
    static string kProductIDCoins3Apple= "buy_coins_3_apple";

    void Start()
    {
        GameObject ccc = GameObject.Find("CanvasCoins");
        _ccc = ccc.GetComponent<CoinCanvasController>();
        _gameState.Load();
        if (TestFlow)
        {

        }
        else
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null){
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }
    }

    public void InitializePurchasing() {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        { 
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductIDCoins1, ProductType.Consumable, new IDs(){
            { kProductIDCoins1Apple, AppleAppStore.Name },
            { kProductIDCoins1Google, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCoins2, ProductType.Consumable, new IDs(){
            { kProductIDCoins2Apple, AppleAppStore.Name },
            { kProductIDCoins2Google, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDCoins3, ProductType.Consumable, new IDs(){
            { kProductIDCoins3Apple, AppleAppStore.Name },
            { kProductIDCoins3Google, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
        


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        if (m_StoreController != null && m_StoreExtensionProvider != null){
            PurchaserState.IsInitialised = true;
        }
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    // the following 3 functions are called by 3 separate buttons in the shop scene
    public void BuyCoins1()
    {
        if (TestFlow){
            _ccc.OnBuyCoins1 ();
        }
        else{
            BuyProductID(kProductIDCoins1);
        }
    }
        
    public void BuyCoins2()
    {
        if (TestFlow){
            _ccc.OnBuyCoins2 ();
        }
        else{
            BuyProductID(kProductIDCoins2);
        }
    }
        
    public void BuyCoins3()
    {
        if (TestFlow){
            _ccc.OnBuyCoins3 ();
        }
        else {
            BuyProductID(kProductIDCoins3);
        }
    }

    void BuyProductID(string productId) {
        // If Purchasing has been initialized ...
        try {
            if (IsInitialized()) {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase) {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else {
                    // ... report the product look-up failure situation  
                    Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log ("BuyProductID FAIL. Not initialized.");
            }
        } catch (Exception e) {
            Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }
        

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions){
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error){
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        // A consumable product has been purchased by this user.

        if (_ccc == null){
            // try and reinit _cc
            Debug.Log("_cc is null, reinitialising!");
            GameObject ccc = GameObject.Find("CanvasCoins");
            _ccc = ccc.GetComponent<CoinCanvasController>();
        }

        if (string.Equals(args.purchasedProduct.definition.id, kProductIDCoins1, StringComparison.Ordinal)) {
            if (_ccc != null) {
                Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                _ccc.OnBuyCoins1 ();
                UpdateText ();
            } else {
                Debug.Log("_ccc is null, Coins 1");
            }
        }  else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCoins2, StringComparison.Ordinal)) {
            if (_ccc != null) {
                Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                _ccc.OnBuyCoins2 ();
                UpdateText ();
            }else {
                Debug.Log("_ccc is null, Coins 2");
            }
        }else if (string.Equals(args.purchasedProduct.definition.id, kProductIDCoins3, StringComparison.Ordinal)) {
            if (_ccc != null) {
                Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                _ccc.OnBuyCoins3 ();
                UpdateText ();
            }else {
                Debug.Log("_ccc is null, Coins 3");
            }
        } else {
            Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    void UpdateText(){
        txtDebug.text = "Coins Received! :)";
    }

    public Product[] GetProductPrices(){
        return m_StoreController.products.all;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    #endregion
}
