/*
 * Sells six consumable coin packs through Unity IAP and credits the bought amount to the player's
 * cash. Awake registers the products, builds a receipt validator and starts initialization;
 * OnInitialized then stores the controller and copies each pack's store title, price and
 * description into public fields by position. Buttons call the IAP_CoinPackN_Pressed methods,
 * which go through Initiate_Purchase, and Unity IAP answers with ProcessPurchase or
 * OnPurchaseFailed, both of which clear the in-progress flag. ProcessPurchase checks the receipt
 * on Google Play and Apple platforms and turns the pack's description into the coin amount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake; other scripts reach the store through it.
    /// </summary>
    public static StoreManager instance = null;

    private void Awake()
    {
        instance = this;
        // Create a builder, first passing in a suite of Unity provided stores.
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        builder.Configure<IGooglePlayConfiguration>()
                .SetPublicKey(
                    "YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Detect whether Google Play Store connectivity & billing functions are supported
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.GooglePlay;

        // Add products

        builder.AddProduct(IAP_ProductId1, ProductType.Consumable);
        // OnInitialized and Initiate_Purchase read products.all through the index constants 0 to
        // 5, so the coin-pack fields match these IDs only while products.all keeps this order.
        builder.AddProduct(IAP_ProductId2, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId3, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId4, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId5, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId6, ProductType.Consumable);

        //Now we're ready to initialize Unity IAP.
        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        // The validator is created before Initialize, so it exists before any ProcessPurchase
        // callback. Initialization completes later through OnInitialized or OnInitializeFailed,
        // and until then m_Controller is null and purchase requests are ignored.
        UnityPurchasing.Initialize(this, builder);

    }

    #region CONSTANTS

    #region PRODUCT IDS

    public const string IAP_ProductId1 = "com.baseball.iap1";

    public const string IAP_ProductId2 = "com.baseball.iap2";

    public const string IAP_ProductId3 = "com.baseball.iap3";

    public const string IAP_ProductId4 = "com.baseball.iap4";

    public const string IAP_ProductId5 = "com.baseball.iap5";

    public const string IAP_ProductId6 = "com.baseball.iap6";

    /// <summary>
    /// Set true only at the end of OnInitialized, after every title, cost and description field is
    /// filled, so UI code can check it before reading them.
    /// </summary>
    [HideInInspector]
    public bool isInitialised = false;

    #endregion

    #region COST CONST
    /// <summary>
    /// Localized price strings exactly as the store formats them; they are filled by OnInitialized
    /// and are null before that.
    /// </summary>
    [HideInInspector]
    public string iap_CoinPack1_Cost;

    [HideInInspector]
    public string iap_CoinPack2_Cost;

    [HideInInspector]
    public string iap_CoinPack3_Cost;

    [HideInInspector]
    public string iap_CoinPack4_Cost;

    [HideInInspector]
    public string iap_CoinPack5_Cost;

    [HideInInspector]
    public string iap_CoinPack6_Cost;
    #endregion

    #region DESCRIPTION CONST
    /// <summary>
    /// ProcessPurchase parses these with int.Parse to get the coin amount, so each product's store
    /// description must be a plain integer such as 500.
    /// </summary>
    [HideInInspector]
    public string iap_CoinPack1_Description;

    [HideInInspector]
    public string iap_CoinPack2_Description;

    [HideInInspector]
    public string iap_CoinPack3_Description;

    [HideInInspector]
    public string iap_CoinPack4_Description;

    [HideInInspector]
    public string iap_CoinPack5_Description;

    [HideInInspector]
    public string iap_CoinPack6_Description;
    #endregion

    #region TITLE CONST
    /// <summary>
    /// Store titles, cut off before the first '(' by OnInitialized.
    /// </summary>
    [HideInInspector]
    public string iap_CoinPack1_Title;

    [HideInInspector]
    public string iap_CoinPack2_Title;

    [HideInInspector]
    public string iap_CoinPack3_Title;

    [HideInInspector]
    public string iap_CoinPack4_Title;

    [HideInInspector]
    public string iap_CoinPack5_Title;

    [HideInInspector]
    public string iap_CoinPack6_Title;
    #endregion

    /// <summary>
    /// Positions in controller.products.all for each pack, shared by OnInitialized and the button
    /// handlers.
    /// </summary>
    private const int iap_CoinPack1_Index = 0;
    private const int iap_CoinPack2_Index = 1;
    private const int iap_CoinPack3_Index = 2;
    private const int iap_CoinPack4_Index = 3;
    private const int iap_CoinPack5_Index = 4;
    private const int iap_CoinPack6_Index = 5;
    #endregion

    private IStoreController m_Controller;                          // The Unity Purchasing system.
    private IAppleExtensions m_AppleExtensions;                     // The store-specific Purchasing subsystems.
    private bool m_IsGooglePlayStoreSelected;
    private string m_LastTransationID;                              // Last purchased transaction ID
    private string m_LastReceipt;                                   //Last entitlement transaction receipt
    private string m_CloudMoolahUserName;
    private bool m_IsLoggedIn;
    /// <summary>
    /// Guards Initiate_Purchase against a second request; it is set there and cleared by
    /// ProcessPurchase and OnPurchaseFailed.
    /// </summary>
    private bool m_PurchaseInProgress;
    private Selectable m_InteractableSelectable;
    #region SECURITY
    /// <summary>
    /// Checks receipts against the Google Play and Apple tangle data and the app's identifier.
    /// </summary>
    CrossPlatformValidator validator;
    #endregion



    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        this.m_Controller = controller;
        this.m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        // Deferred purchases, such as ones waiting for approval, are only logged by OnDeferred;
        // nothing is credited until ProcessPurchase runs.
        this.m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                    new[]
                    {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt
                    }));
            }
        }

        // Trims each title at the first '(', so "Coins (Game)" becomes "Coins " with its trailing
        // space, and a title without '(' is kept whole. The indexing needs at least six products;
        // with fewer it throws and isInitialised stays false.
        string myString = controller.products.all[iap_CoinPack1_Index].metadata.localizedTitle;
        int ind = myString.IndexOf('(');
       iap_CoinPack1_Title = ind >= 0 ? myString.Remove(ind) : myString;
        myString = controller.products.all[iap_CoinPack2_Index].metadata.localizedTitle;
        ind = myString.IndexOf('(');
        iap_CoinPack2_Title = ind >= 0 ? myString.Remove(ind) : myString;
        myString = controller.products.all[iap_CoinPack3_Index].metadata.localizedTitle;
        ind = myString.IndexOf('(');
        iap_CoinPack3_Title = ind >= 0 ? myString.Remove(ind) : myString;
        myString = controller.products.all[iap_CoinPack4_Index].metadata.localizedTitle;
        ind = myString.IndexOf('(');
        iap_CoinPack4_Title = ind >= 0 ? myString.Remove(ind) : myString;
        myString = controller.products.all[iap_CoinPack5_Index].metadata.localizedTitle;
        ind = myString.IndexOf('(');
        iap_CoinPack5_Title = ind >= 0 ? myString.Remove(ind) : myString;
        myString = controller.products.all[iap_CoinPack6_Index].metadata.localizedTitle;
        ind = myString.IndexOf('(');
        iap_CoinPack6_Title = ind >= 0 ? myString.Remove(ind) : myString;

        // localizedPriceString already carries the local currency formatting, so it can be shown
        // as is.
        iap_CoinPack1_Cost = controller.products.all[iap_CoinPack1_Index].metadata.localizedPriceString;
        iap_CoinPack2_Cost = controller.products.all[iap_CoinPack2_Index].metadata.localizedPriceString;
        iap_CoinPack3_Cost = controller.products.all[iap_CoinPack3_Index].metadata.localizedPriceString;
        iap_CoinPack4_Cost = controller.products.all[iap_CoinPack4_Index].metadata.localizedPriceString;
        iap_CoinPack5_Cost = controller.products.all[iap_CoinPack5_Index].metadata.localizedPriceString;
        iap_CoinPack6_Cost = controller.products.all[iap_CoinPack6_Index].metadata.localizedPriceString;

        iap_CoinPack1_Description = controller.products.all[iap_CoinPack1_Index].metadata.localizedDescription;
        iap_CoinPack2_Description = controller.products.all[iap_CoinPack2_Index].metadata.localizedDescription;
        iap_CoinPack3_Description = controller.products.all[iap_CoinPack3_Index].metadata.localizedDescription;
        iap_CoinPack4_Description = controller.products.all[iap_CoinPack4_Index].metadata.localizedDescription;
        iap_CoinPack5_Description = controller.products.all[iap_CoinPack5_Index].metadata.localizedDescription;
        iap_CoinPack6_Description = controller.products.all[iap_CoinPack6_Index].metadata.localizedDescription;



        // Set last, after every field is filled.
        isInitialised = true;

    }



    #region CALLBACK

    //This is the ProcessPurchase callback implementation.
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        m_LastTransationID = e.purchasedProduct.transactionID;
        m_LastReceipt = e.purchasedProduct.receipt;

        // Clear purchasing flag
        m_PurchaseInProgress = false;

        // The in-progress flag was cleared above, before validation, so even a rejected receipt
        // frees the buttons. Validation runs only on Google Play Android, iOS, tvOS and macOS; on
        // other platforms, such as the editor, purchases are credited without it.
        if (m_IsGooglePlayStoreSelected || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Validate throws IAPSecurityException for a receipt that fails the check; the loop
            // only logs each receipt it returns.
            try
            {
                // Produce the array of GooglePurchase or AppleInAppPurchaseReceipt instances.
                var purchases = validator.Validate(e.purchasedProduct.receipt);

                Debug.LogError("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt p in purchases)
                {
                    Debug.Log(p.productID);
                    Debug.Log(p.purchaseDate);
                    Debug.Log(p.transactionID);
                    GooglePlayReceipt google = p as GooglePlayReceipt;
                    if (null != google)
                    {
                        Debug.Log(google.purchaseState);
                        Debug.Log(google.purchaseToken);
                    }

                    AppleInAppPurchaseReceipt apple = p as AppleInAppPurchaseReceipt;
                    if (null != apple)
                    {
                        Debug.Log(apple.originalTransactionIdentifier);
                        Debug.Log(apple.subscriptionExpirationDate);
                        Debug.Log(apple.cancellationDate);
                        Debug.Log(apple.quantity);
                    }
                }
            }
            catch (IAPSecurityException ex)
            {
                Debug.LogError("Invalid receipt, not unlocking content:" + ex.Message);
                GoogleAnalyticsV4.instance.LogEvent("IAPPurchased", "Failed", string.Empty, 0);
                // Returning Complete tells Unity IAP the transaction is finished, so an invalid
                // receipt is consumed without any coins being credited and is not delivered again.
                return PurchaseProcessingResult.Complete;
            }
        }

        // Update cash 


        int value = 0;
        // Matches the product ID to a pack and parses that pack's description as the amount. An ID
        // that matches no pack leaves value at 0, and a non-numeric description makes int.Parse
        // throw before any cash is added.
        if (e.purchasedProduct.definition.id.Equals(IAP_ProductId1))
        {
            value = int.Parse(iap_CoinPack1_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId2))
        {
            value = int.Parse(iap_CoinPack2_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId3))
        {
            value = int.Parse(iap_CoinPack3_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId4))
        {
            value = int.Parse(iap_CoinPack4_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId5))
        {
            value = int.Parse(iap_CoinPack5_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId6))
        {
            value = int.Parse(iap_CoinPack6_Description);
        }

        // Adds to the stored total, for example 1200 cash plus a pack described as "500" gives
        // 1700, then shows a two-second notice.
        GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + value);
        GameManager.instance.ShowGenericNotification(value.ToString() + " cash credited", 2.0f);

        GoogleAnalyticsV4.instance.LogEvent("IAPPurchased", e.purchasedProduct.definition.id, string.Empty, 0);
        // Complete confirms consumption to the store, so the consumable pack can be bought again.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Called by Unity IAP when a purchase fails or is cancelled; it only logs and clears the
    /// in-progress flag, and nothing is credited.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);

        // Clear purchasing flag
        m_PurchaseInProgress = false;
    }

    /// <summary>
    /// On failure m_Controller stays null and isInitialised stays false, so Initiate_Purchase does
    /// nothing; no retry is started here.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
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

    private void OnTransactionsRestored(bool success)
    {

        Debug.Log("Transactions restored.");
    }

    /// This will be called when a purchase is deferred.

    private void OnDeferred(Product item)
    {
        // Registered with the Apple extensions in OnInitialized; it only logs and leaves the cash
        // unchanged.
        Debug.Log("Purchase deferred: " + item.definition.id);
    }



    void OnEnable()
    {
    }

    #region PURCHASE

    /// <summary>
    /// Buttons reach this through the IAP_CoinPackN_Pressed wrappers, passing an index from 0 to 5.
    /// </summary>
    public void Initiate_Purchase(int index)
    {

        // A second tap while a purchase is pending is ignored, with a log message.
        if (m_PurchaseInProgress == true)
        {

            Debug.Log("Please wait, purchasing ...");
            return;

        }

        // Before initialization finishes, the request is dropped silently and the flag is not set.
        if (m_Controller == null)
            return;

        // Set before the call, so the guard holds until ProcessPurchase or OnPurchaseFailed clears
        // it.
        m_PurchaseInProgress = true;
        // A consumable product can be purchased many times, whereas
        // a non-consumable product can only be purchased once.
        m_Controller.InitiatePurchase(m_Controller.products.all[index]);
    }


    #endregion


    /// <summary>
    /// The analytics event is logged after Initiate_Purchase whether or not a purchase actually
    /// started.
    /// </summary>
    public void IAP_CoinPack1_Pressed()
    {
        Initiate_Purchase(iap_CoinPack1_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId1, string.Empty, 0);
    }
    public void IAP_CoinPack2_Pressed()
    {
        Initiate_Purchase(iap_CoinPack2_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId2, string.Empty, 0);
    }
    public void IAP_CoinPack3_Pressed()
    {
        Initiate_Purchase(iap_CoinPack3_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId3, string.Empty, 0);
    }
    public void IAP_CoinPack4_Pressed()
    {
        Initiate_Purchase(iap_CoinPack4_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId4, string.Empty, 0);
    }
    public void IAP_CoinPack5_Pressed()
    {
        Initiate_Purchase(iap_CoinPack5_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId5, string.Empty, 0);
    }
    public void IAP_CoinPack6_Pressed()
    {
        Initiate_Purchase(iap_CoinPack6_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId6, string.Empty, 0);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private int totalLevelCoinsMultiplier;

}
