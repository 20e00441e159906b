/*
 * Connects the shop UI to Unity IAP and to a native Android payment call, and grants gems,
 * piggy-bank savings or ad removal when a purchase arrives. InitializePurchasing registers the
 * store products and starts initialization, and the IStoreListener callbacks then save the
 * controller references and cache localized prices in PlayerPrefs. Button handlers lock the buy
 * buttons and hand the product ID to BuyProductID. ProcessPurchase validates the receipt and
 * routes the result to UnlockGems or UnlockRemoveAds, or shows an error. The two dialog fields are
 * shared by ShowMessage, ShowLoading and HideLoading, so at most one message dialog and one
 * loading dialog exist at a time.
 */
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Unity IAP calls back into this component through IStoreListener (OnInitialized,
/// OnInitializeFailed, ProcessPurchase, OnPurchaseFailed), so the instance passed to
/// UnityPurchasing.Initialize must stay alive until those callbacks arrive.
/// </summary>
public class Purchaser : MonoBehaviour
    , IStoreListener
{
    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase.
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    /// <summary>
    /// References to the currently pushed loading and message dialogs; null means none is showing,
    /// and the dialogs' hide-complete callbacks set them back to null.
    /// </summary>
    private GameObject pnlBuyGemsLoading;
    private GameObject pnlBuyGemsMessage;

    public GameObject btnBuyGemPack1; //num gems: 100
    public GameObject btnBuyGemPack2; //num gems: 300
    public GameObject btnBuyGemPack3; //num gems: 600
    public GameObject btnBuyGemPack4; //num gems: 1400
    public GameObject btnBuyGemPack5; //num gems: 3000
    public GameObject btnBuyGemPack6; //num gems: 7000

    public GameObject btnRemoveAds;

    public GameObject txtGemCostPack1;
    public GameObject txtGemCostPack2;
    public GameObject txtGemCostPack3;
    public GameObject txtGemCostPack4;
    public GameObject txtGemCostPack5;
    public GameObject txtGemCostPack6;

    public GameObject txtCostRemoveAds;

    public GameObject txtGemCostPack_S;
    public GameObject txtGemCostPack_M;
    public GameObject txtGemCostPiggyBank;

    private bool? rewardedVideoComplete = null;

    /// <summary>
    /// Deferred action run once after a successful initialization; initActionTried stops it from
    /// running again, and OnInitializeFailed also sets it so a late success skips the action.
    /// </summary>
    private Action InitAction = null;
    private bool initActionTried = false;

    public GameObject pnlGemsPack;
    public GameObject pnlPiggyBank;

    private IStoreController m_StoreController; // The Unity Purchasing system.
    private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Unity calls Start once when the component is first enabled; other callers can run the same
    /// setup through TriggerStart.
    /// </summary>
    void Start()
    {
        TriggerStart();
    }

    /// <summary>
    /// Starts store initialization only when no controller is held yet, then shows cached prices so
    /// labels are filled before the asynchronous store reply.
    /// </summary>
    public void TriggerStart()
    {
        Debug.Log("Purchaser started");

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

        // Prices cached by SaveCacheAndSetPrices in an earlier session are shown at once; until
        // OnInitialized refreshes them, labels with no cached key keep their prefab text.
        SetGUIPricesFromCache();
        if (btnRemoveAds != null)
        {
            // The remove-ads button is removed from the layout and its parent is made to resize to
            // its remaining content; after DestroyImmediate, Unity's overloaded equality makes
            // btnRemoveAds compare equal to null, so the later null checks skip it and this block
            // does not run on a second TriggerStart.
            btnRemoveAds.transform.parent.localPosition = Vector3.zero;
            btnRemoveAds.transform.parent.gameObject.AddComponent<ContentSizeFitter>();
            GameObject.DestroyImmediate(btnRemoveAds);
        }
    }

    /// <summary>
    /// Re-enables the buy buttons and picks the gem-pack or piggy-bank panel each time the shop is
    /// opened.
    /// </summary>
    public void ShopViewTriggered()
    {
        EnableBuyModal();
    }

    /// <summary>
    /// When already initialized, only the buttons are re-enabled; otherwise ten products are
    /// registered and initialization runs asynchronously, with the outcome reported to
    /// OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            EnableBuyModal();
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Each product has one internal ID (used by BuyProductID, PlayerPrefs and ProcessPurchase)
        // mapped to store-specific IDs: lowercase on Google Play and Amazon, capitalized on the
        // Apple App Store.
        builder.AddProduct("Gems100",
                ProductType.Consumable,
                new IDs(){
            { "gems100", GooglePlay.Name },
            { "gems100", AmazonApps.Name },
            { "Gems100",AppleAppStore.Name}
        });

        builder.AddProduct("Gems300",
                ProductType.Consumable,
                new IDs(){
            { "gems300", GooglePlay.Name },
            { "gems300", AmazonApps.Name },
            { "Gems300",AppleAppStore.Name}
        });

        builder.AddProduct("Gems600",
                ProductType.Consumable,
                new IDs(){
            { "gems600", GooglePlay.Name },
            { "gems600", AmazonApps.Name },
            { "Gems600",AppleAppStore.Name}
        });

        builder.AddProduct("Gems1400",
                ProductType.Consumable,
                new IDs(){
            { "gems1400", GooglePlay.Name },
            { "gems1400", AmazonApps.Name },
            { "Gems1400",AppleAppStore.Name}
        });

        builder.AddProduct("Gems3000",
                ProductType.Consumable,
                new IDs(){
            { "gems3000", GooglePlay.Name },
            { "gems3000", AmazonApps.Name },
            { "Gems3000",AppleAppStore.Name}
        });

        builder.AddProduct("Gems7000",
                ProductType.Consumable,
                new IDs(){
            { "gems7000", GooglePlay.Name },
            { "gems7000", AmazonApps.Name },
            { "Gems7000",AppleAppStore.Name}
        });
        builder.AddProduct("Pack_S",
                ProductType.Consumable,
                new IDs(){
            { "pack_s", GooglePlay.Name },
            { "pack_s", AmazonApps.Name },
            { "Pack_S",AppleAppStore.Name}
        });

        builder.AddProduct("Pack_M",
                ProductType.Consumable,
                new IDs(){
            { "pack_m", GooglePlay.Name },
            { "pack_m", AmazonApps.Name },
            { "Pack_M",AppleAppStore.Name}
        });

        // RemoveAd is the only non-consumable product and uses a different Amazon ID from its
        // Google Play one.
        builder.AddProduct("RemoveAd",
                ProductType.NonConsumable,
                new IDs(){
            { "removead", GooglePlay.Name },
            { "slidey_removead", AmazonApps.Name },
            { "RemoveAd",AppleAppStore.Name}
        });

        builder.AddProduct("PiggyBank",
                ProductType.Consumable,
                new IDs(){
            { "piggybank", GooglePlay.Name },
            { "piggybank", AmazonApps.Name },
            { "PiggyBank",AppleAppStore.Name}
        });

        // Returns right away; the controller references stay null, and IsInitialized stays false,
        // until OnInitialized runs.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized, so either both are set or neither
    /// is.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// These three methods pass the generic IDs from the static fields, which are not among the
    /// products registered in InitializePurchasing.
    /// </summary>
    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }


    /// <summary>
    /// Sends the purchase request to a native Android class through its static doPay method with
    /// the internal product ID; nothing is returned here, and gems or ad removal are granted only
    /// in ProcessPurchase.
    /// </summary>
    void BuyProductID(string productId)
    {
        Debug.Log("YESS : " + productId + " :" + gameObject.name);

        // AndroidJavaClass bridges to the Java class with this fully qualified name through JNI,
        // so this path depends on the Android player.
        AndroidJavaClass ajc = new AndroidJavaClass("cn.m4399.game.SDKActivity");

        ajc.CallStatic("doPay", productId);
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // Restoring needs an initialized store and is only attempted on iOS and macOS players; on
        // every other platform it only logs.
        Debug.Log("On RestoreOurchases()");
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {

            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            }
                );
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  Unity IAP -
    //
    //  --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        // Unlocks the buttons that a purchase click may have locked while initialization was
        // pending.
        EnableBuyModal();

        // Caches the store's localized prices and refreshes the labels; this needs the controller
        // just stored above.
        SaveCacheAndSetPrices(m_StoreController.products);

        // The flag makes the saved action run at most once per component, even if initialization
        // is reported again.
        if (!initActionTried && InitAction != null)
        {
            Debug.Log("Purchaser running saved init action");
            InitAction();
            InitAction = null;
            initActionTried = true;
        }
    }


    /// <summary>
    /// The failure is shown to the user and the buttons are unlocked so the shop stays usable; the
    /// switch below only adds a log line for three known reasons.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        HideLoading();
        EnableBuyModal();
        // Clearing the action and setting the flag means a later successful initialization will
        // not run it.
        InitAction = null;
        initActionTried = true;
        ShowMessage(LocalizationService.Instance.GetTextByKey("txt_Financial_ConnectionError"));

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

    /// <summary>
    /// Each pack button locks the purchase buttons before the request so a second tap cannot start
    /// another purchase; EnableBuyModal unlocks them again from the success, failure and
    /// invalid-receipt paths.
    /// </summary>
    public void BtnGemBuyPack1_Clicked()
    {
        DisableBuyModal();
        BuyProductID("Gems100");

    }

    public void BtnGemBuyPack2_Clicked()
    {
        DisableBuyModal();
        BuyProductID("Gems300");
    }

    public void BtnGemBuyPack3_Clicked()
    {
        DisableBuyModal();
        BuyProductID("Gems600");
    }

    public void BtnGemBuyPack4_Clicked()
    {
        DisableBuyModal();
        BuyProductID("Gems1400");
    }

    public void BtnGemBuyPack5_Clicked()
    {
        DisableBuyModal();
        BuyProductID("Gems3000");
    }

    public void BtnGemBuyPack6_Clicked()
    {
        DisableBuyModal();
        BuyProductID("Gems7000");
    }

    public void BtnGemBuyPack_S_Clicked()
    {
        DisableBuyModal();
        BuyProductID("Pack_S");
    }

    public void BtnGemBuyPack_M_Clicked()
    {
        DisableBuyModal();
        BuyProductID("Pack_M");
    }

    public void BtnGemBuyPiggyBank_Clicked()
    {
        DisableBuyModal();
        BuyProductID("PiggyBank");
    }

    /// <summary>
    /// Ad removal is a one-time purchase: when the saved preference already records it, only an
    /// info message is shown and the buttons stay unlocked.
    /// </summary>
    public void BtnRemoveAds_Clicked()
    {
        if (GameData.SingleInstance.CurrentUserPref.RemoveAdsPurchased)
        {
            ShowMessage(LocalizationService.Instance.GetTextByKey("txt_Financial_RemoveAds_Purchased"));
        }
        else
        {
            DisableBuyModal();
            BuyProductID("RemoveAd");
        }
    }

    /// <summary>
    /// Every branch returns Complete, so the store treats the transaction as finished whether it
    /// was granted, rejected as invalid, or failed the product check.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("ProcessPurchase()");

        // A purchase counts as valid unless receipt validation throws IAPSecurityException.
        bool validPurchase = true;
        byte[] appleTangleData = new byte[1];

        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
            Application.identifier);

        // CrossPlatformValidator checks the receipt against the app identifier and the Google Play
        // and Apple data passed above; the loop only logs the receipt fields.
        try
        {
            // On Google Play, result is a single product

            IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);

            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
                GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                if (google != null)
                {
                    Debug.Log(google.purchaseState);
                }

                // For Unity's sandbox testing of Apple receipts, the contained
                // quantity is always returned as 0
                AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                if (apple != null)
                {
                    Debug.Log(apple.originalTransactionIdentifier);

                    Debug.Log(apple.subscriptionExpirationDate);
                    Debug.Log(apple.cancellationDate);
                    Debug.Log(apple.quantity);
                }
            }
        }
        catch (IAPSecurityException)
        {
            // An invalid receipt is only flagged here; the decision is made by the branches below.
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        //if amazon, ignore it.
        if (GameData.SingleInstance.IsAmazon)
        {
            // This runs after validation, so on Amazon builds a receipt that failed validation is
            // still accepted.
            validPurchase = true;
        }

        // Product check first: an empty ID, or any non-RemoveAd product worth zero gems, is
        // rejected. For example, PiggyBank bought while PiggyBankAmount is 0 gives 0 gems and
        // lands here, and RemoveAd is excluded because howManyGemsFromProduct returns 0 for it.
        if (String.IsNullOrEmpty(args.purchasedProduct.definition.id) ||
            (args.purchasedProduct.definition.id != "RemoveAd" && howManyGemsFromProduct(args.purchasedProduct.definition.id) <= 0))
        {
            HideLoading();
            EnableBuyModal();
            ShowMessage(LocalizationService.Instance.GetTextByKey("txt_Financial_Error"));
            Debug.Log("Purchase Failed, product: " + args.purchasedProduct.definition.id + " gems:" + howManyGemsFromProduct(args.purchasedProduct.definition.id));
        }
        else if (validPurchase)
        {
            // RemoveAd grants the flag; every other accepted product has a positive gem count and
            // goes to UnlockGems.
            Debug.Log("Purchase valid, args.purchasedProduct.definition.id: " + args.purchasedProduct.definition.id);

            if (args.purchasedProduct.definition.id == "RemoveAd")
            {
                UnlockRemoveAds(args.purchasedProduct.definition.id);
            }
            else
            {
                UnlockGems(args.purchasedProduct.definition.id);
            }
            Debug.Log("Successfully Purchased: " + args.purchasedProduct.definition.id);
        }
        else if (!validPurchase)
        {
            // Receipt failed validation on a non-Amazon build: nothing is granted and the user
            // sees the invalid-purchase message.
            HideLoading();
            EnableBuyModal();
            ShowMessage(LocalizationService.Instance.GetTextByKey("txt_Financial_InvalidError"));
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 

        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Unlocks the buttons and shows a generic error whatever the failure reason; the reason is
    /// only logged.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        HideLoading();
        EnableBuyModal();
        ShowMessage(LocalizationService.Instance.GetTextByKey("txt_Financial_Error"));
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. " + name + "Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason.ToString()));
    }

    /// <summary>
    /// Persists the ad-removal flag, updates the UI, then reports the purchase to GameLog and Unity
    /// Analytics.
    /// </summary>
    public void UnlockRemoveAds(string productId)
    {
        Debug.Log("Called: UnlockRemoveAds(" + productId + ")");

        // Reads from m_StoreController, so this needs initialization to have completed.
        Product product = m_StoreController.products.WithID(productId);

        GameData.SingleInstance.CurrentUserPref.RemoveAdsPurchased = true;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, false);

        EnableBuyModal();
        HideLoading();


        ShowMessage(LocalizationService.Instance.GetTextByKey("txt_Financial_RemoveAds_Success"));
        GameLog.SingleInstance.LogInAppValidPurchase(product);

        // The custom event is named after the product, such as "IAP_RemoveAd", and records the
        // player's state at purchase time.
        string tag = "IAP_" + productId;
        Dictionary<string, object> paramLogSelected = new Dictionary<string, object>();
        paramLogSelected.Add("gemCount", GameData.SingleInstance.CurrentUserPref.Gems);
        paramLogSelected.Add("levelno", GameData.SingleInstance.CurrentLevel);
        paramLogSelected.Add("rankNo", GameData.SingleInstance.CurrentUserPref.ShamanRank);
        // Reads the counts of the first three boosters by index, so BoosterList needs at least
        // three entries.
        paramLogSelected.Add("Charger", GameData.SingleInstance.CurrentGameBoosters.BoosterList[0].Count);
        paramLogSelected.Add("Collector", GameData.SingleInstance.CurrentGameBoosters.BoosterList[1].Count);
        paramLogSelected.Add("Smasher", GameData.SingleInstance.CurrentGameBoosters.BoosterList[2].Count);
        UnityEngine.Analytics.Analytics.CustomEvent(tag, paramLogSelected);
    }

    /// <summary>
    /// Adds the gem count from howManyGemsFromProduct to the player, handles piggy-bank cleanup,
    /// saves, refreshes the gem display and reports a GameAnalytics resource source event.
    /// </summary>
    public void UnlockGems(string productId)
    {
        Debug.Log("Called UnlockGems with : " + productId);

        EnableBuyModal();

        // The count is read before the piggy-bank reset below; for PiggyBank it equals the current
        // PiggyBankAmount, which is zeroed later.
        int howManyGems = howManyGemsFromProduct(productId);

        int prevGems = GameData.SingleInstance.CurrentUserPref.Gems;
        GameData.SingleInstance.CurrentUserPref.Gems += howManyGems;

        // Example: with PiggyBankAmount 250 and 1000 gems, the player ends with 1250 gems, the
        // event is logged with 250, and the amount then goes to 0 with the offer end date cleared
        // to DateTime.MinValue.
        if (productId == "PiggyBank")
        {
            TGAdjust.inst.LogPiggyBankBuy(GameData.SingleInstance.CurrentUserPref.PiggyBankAmount, TGAdjust.PiggyBankUI.Main, true);
            // Resetting the amount and end date is what ends the offer; OnChange lets listeners
            // refresh, and the pending timeout notification is cancelled by message.
            GameData.SingleInstance.CurrentUserPref.PiggyBankAmount = 0;
            GameData.SingleInstance.CurrentUserPref.PiggyBankOfferEndDate = DateTime.MinValue;
            SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("CancelNotificationForPiggyBankTimeout");
            if (PiggyBankPanel.OnChange != null)
            {
                PiggyBankPanel.OnChange();
            }
        }

        // Saved before the success message so the granted gems persist even if the UI steps after
        // this throw.
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, true);
        GUIManager.SingleInstance.WriteBoostersGemsToGUI();
        HideLoading();
        // The localized success text is a format string whose first placeholder receives the gem
        // count.
        ShowMessage(string.Format(LocalizationService.Instance.GetTextByKey("txt_Financial_GemPurchase_Success"), howManyGems));

        //see more usage for this in https://github.com/GameAnalytics/GA-SDK-UNITY/wiki/Event-API#taking-gems-with-a-resource-event
        GameAnalyticsSDK.Events.GA_Resource.NewEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Gem", howManyGems, GemEarnedSources.GemPurchase.ToString(), productId, null);
    }

    /// <summary>
    /// Maps an internal or store product ID to gems without regard to case, so "Gems300" and
    /// "gems300" both give 300; unknown IDs, including RemoveAd, give 0.
    /// </summary>
    private int howManyGemsFromProduct(string productId)
    {
        int ret = 0;
        // ToLower throws on a null ID, which is why ProcessPurchase tests IsNullOrEmpty before its
        // first call here.
        switch (productId.ToLower())
        {
            case "gems100":
                ret = 100;
                break;
            case "gems300":
                ret = 300;
                break;
            case "gems600":
                ret = 600;
                break;
            case "gems1400":
                ret = 1400;
                break;
            case "gems3000":
                ret = 3000;
                break;
            case "gems7000":
                ret = 7000;
                break;
            case "pack_s":
                ret = 200;
                break;
            case "pack_m":
                ret = 400;
                break;
            // The piggy bank has no fixed size: it pays whatever PiggyBankAmount holds when the
            // purchase is processed.
            case "piggybank":
                ret = GameData.SingleInstance.CurrentUserPref.PiggyBankAmount;
                break;
        }
        return ret;
    }


    /// <summary>
    /// Locks the six gem-pack buttons and the remove-ads button while a purchase is pending; a
    /// button missing its Button component makes the remaining ones stay as they were, because the
    /// exception is swallowed.
    /// </summary>
    private void DisableBuyModal()
    {
        Debug.Log("DisableBuyModal called..");
        try
        {
            if (btnBuyGemPack1 != null)
            {
                btnBuyGemPack1.GetComponent<Button>().interactable = false;
            }
            if (btnBuyGemPack2 != null)
            {
                btnBuyGemPack2.GetComponent<Button>().interactable = false;
            }
            if (btnBuyGemPack3 != null)
            {
                btnBuyGemPack3.GetComponent<Button>().interactable = false;
            }
            if (btnBuyGemPack4 != null)
            {
                btnBuyGemPack4.GetComponent<Button>().interactable = false;
            }
            if (btnBuyGemPack5 != null)
            {
                btnBuyGemPack5.GetComponent<Button>().interactable = false;
            }
            if (btnBuyGemPack6 != null)
            {
                btnBuyGemPack6.GetComponent<Button>().interactable = false;
            }
            if (btnRemoveAds != null)
            {
                btnRemoveAds.GetComponent<Button>().interactable = false;
            }
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Hides the loading dialog, unlocks the same buttons DisableBuyModal locks, then shows either
    /// the piggy-bank panel or the gem-pack panel, but only when both panels are assigned.
    /// </summary>
    private void EnableBuyModal()
    {
        try
        {
            Debug.Log("EnableBuyModal called");
            HideLoading();

            if (btnBuyGemPack1 != null)
            {
                btnBuyGemPack1.GetComponent<Button>().interactable = true;
            }
            if (btnBuyGemPack2 != null)
            {
                btnBuyGemPack2.GetComponent<Button>().interactable = true;
            }
            if (btnBuyGemPack3 != null)
            {
                btnBuyGemPack3.GetComponent<Button>().interactable = true;
            }
            if (btnBuyGemPack4 != null)
            {
                btnBuyGemPack4.GetComponent<Button>().interactable = true;
            }
            if (btnBuyGemPack5 != null)
            {
                btnBuyGemPack5.GetComponent<Button>().interactable = true;
            }
            if (btnBuyGemPack6 != null)
            {
                btnBuyGemPack6.GetComponent<Button>().interactable = true;
            }
            if (btnRemoveAds != null)
            {
                btnRemoveAds.GetComponent<Button>().interactable = true;
            }
            // The two panels are mutually exclusive: an active piggy-bank offer replaces the
            // gem-pack panel.
            if (PiggyBankPanel.IsPiggyOfferActive())
            {
                if (pnlGemsPack != null && pnlPiggyBank != null)
                {
                    pnlGemsPack.SetActive(false);
                    pnlPiggyBank.SetActive(true);
                }

            }
            else
            {
                if (pnlGemsPack != null && pnlPiggyBank != null)
                {
                    pnlGemsPack.SetActive(true);
                    pnlPiggyBank.SetActive(false);
                }
            }

        }
        catch (Exception e)
        {
            Debug.Log("EnableBuyModal exception occured.. : " + e.ToString());
        }
    }

    /// <summary>
    /// Shows at most one message dialog: while one is already open a new message is dropped, not
    /// queued or replaced.
    /// </summary>
    void ShowMessage(string message)
    {
        Debug.Log("Called: ShowMessage(" + message + ")");

        HideLoading();
        // The dialog is pushed through UILoader, and its reference is kept so later calls and
        // HideMessage can see it.
        if (pnlBuyGemsMessage == null)
        {
            pnlBuyGemsMessage = UILoader.Instance.PushDialog(UIPrefabs.panelInfo);

            DialogInfo dialogInfo = pnlBuyGemsMessage.GetComponent<DialogInfo>();
            dialogInfo.SetText(message);
            dialogInfo.animationType = Dialog.AnimationType.Scale;

            // When the dialog finishes hiding, the reference is cleared so the next message can
            // show, and finger gestures are switched back on if no other dialog remains.
            dialogInfo.SetOnHideCompleteAction(delegate
            {
                pnlBuyGemsMessage = null;
                if (!UILoader.Instance.HasDialogShowing() && SingletonManager.Instance.Main != null)
                {
                    SingletonManager.Instance.Main.FingerGesturesScript.SetActive(true);
                }
            });
        }
    }
    /// <summary>
    /// Closes both the message and the loading dialog and clears their references right away
    /// instead of waiting for the hide callbacks.
    /// </summary>
    public void HideMessage()
    {
        try
        {
            if (pnlBuyGemsMessage != null)
            {
                pnlBuyGemsMessage.GetComponent<DialogInfo>().HideAndCleanUp();
                pnlBuyGemsMessage = null;
            }
            if (pnlBuyGemsLoading != null)
            {
                pnlBuyGemsLoading.GetComponent<DialogInfo>().HideAndCleanUp();
                pnlBuyGemsLoading = null;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// Skipped while a message dialog is visible, so a loading dialog never covers a result
    /// message; at most one loading dialog exists.
    /// </summary>
    void ShowLoading()
    {
        Debug.Log("Called ShowLoading PWS go: " + name);

        if (pnlBuyGemsMessage != null && pnlBuyGemsMessage.activeSelf)
        {
            Debug.Log("ShowLoading will not run because message is active ");
            return;
        }

        if (pnlBuyGemsLoading == null)
        {
            pnlBuyGemsLoading = UILoader.Instance.PushDialog(UIPrefabs.panelInfo);

            DialogInfo dialogInfo = pnlBuyGemsLoading.GetComponent<DialogInfo>();
            dialogInfo.SetText(LocalizationService.Instance.GetTextByKey("txt_Financial_Loading2"));
            dialogInfo.animationType = Dialog.AnimationType.Scale;


            dialogInfo.SetOnHideCompleteAction(delegate
            {
                pnlBuyGemsLoading = null;
            });
        }
    }

    /// <summary>
    /// The StringBuilder gathers the active scene and whether the dialog had a DialogInfo, so an
    /// exception during cleanup is reported to GameAnalytics with that context instead of being
    /// thrown.
    /// </summary>
    void HideLoading()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        try
        {
            sb.Append("Purchaser HideLoading error, current scene : " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            if (pnlBuyGemsLoading != null && pnlBuyGemsLoading.GetComponent<DialogInfo>() != null)
            {
                sb.Append(" , pnlBuyGemsLoading has DialogInfo ");

                pnlBuyGemsLoading.GetComponent<DialogInfo>().HideAndCleanUp();
                pnlBuyGemsLoading = null;
            }


        }
        catch (Exception e)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, sb.ToString() + " exception :\n" + e.ToString());
        }
    }

    public void btn_ShowVideoAds_Clicked()
    {
    }

    /// <summary>
    /// Lets the user close a stuck loading dialog; EnableBuyModal also unlocks the buttons and
    /// hides loading again, which is harmless once the reference is null.
    /// </summary>
    public void btn_HideLoadingClicked()
    {
        HideLoading();
        EnableBuyModal();
    }

    /// <summary>
    /// Builds the hierarchy path by walking parents up to the root; for example, "Price" under
    /// "Pack1" under "Canvas" gives "/Canvas/Pack1/Price".
    /// </summary>
    public static string GetGameObjectPath(GameObject obj)
    {
        string path = "/" + obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }
        return path;
    }

    /// <summary>
    /// Stores each product's localized price string in PlayerPrefs under its internal product ID,
    /// then refreshes the labels; each WithID lookup expects the product registered in
    /// InitializePurchasing.
    /// </summary>
    public void SaveCacheAndSetPrices(ProductCollection productCollection)
    {
        PlayerPrefs.SetString("Gems100", productCollection.WithID("Gems100").metadata.localizedPriceString);
        PlayerPrefs.SetString("Gems300", productCollection.WithID("Gems300").metadata.localizedPriceString);
        PlayerPrefs.SetString("Gems600", productCollection.WithID("Gems600").metadata.localizedPriceString);
        PlayerPrefs.SetString("Gems1400", productCollection.WithID("Gems1400").metadata.localizedPriceString);
        PlayerPrefs.SetString("Gems3000", productCollection.WithID("Gems3000").metadata.localizedPriceString);
        PlayerPrefs.SetString("Gems7000", productCollection.WithID("Gems7000").metadata.localizedPriceString);
        PlayerPrefs.SetString("Pack_S", productCollection.WithID("Pack_S").metadata.localizedPriceString);
        PlayerPrefs.SetString("Pack_M", productCollection.WithID("Pack_M").metadata.localizedPriceString);
        PlayerPrefs.SetString("RemoveAd", productCollection.WithID("RemoveAd").metadata.localizedPriceString);
        PlayerPrefs.SetString("PiggyBank", productCollection.WithID("PiggyBank").metadata.localizedPriceString);

        SetGUIPricesFromCache();
    }

    /// <summary>
    /// A label is updated only when its PlayerPrefs key exists and its field is assigned, so before
    /// the first successful initialization labels keep their prefab text.
    /// </summary>
    public void SetGUIPricesFromCache()
    {
        if (PlayerPrefs.HasKey("Gems100") && txtGemCostPack1 != null)
        {
            txtGemCostPack1.GetComponent<Text>().text = PlayerPrefs.GetString("Gems100");
        }
        if (PlayerPrefs.HasKey("Gems300") && txtGemCostPack2 != null)
        {
            txtGemCostPack2.GetComponent<Text>().text = PlayerPrefs.GetString("Gems300");
        }
        if (PlayerPrefs.HasKey("Gems600") && txtGemCostPack3 != null)
        {
            txtGemCostPack3.GetComponent<Text>().text = PlayerPrefs.GetString("Gems600");
        }
        if (PlayerPrefs.HasKey("Gems1400") && txtGemCostPack4 != null)
        {
            txtGemCostPack4.GetComponent<Text>().text = PlayerPrefs.GetString("Gems1400");
        }
        if (PlayerPrefs.HasKey("Gems3000") && txtGemCostPack5 != null)
        {
            txtGemCostPack5.GetComponent<Text>().text = PlayerPrefs.GetString("Gems3000");
        }
        if (PlayerPrefs.HasKey("Gems7000") && txtGemCostPack6 != null)
        {
            txtGemCostPack6.GetComponent<Text>().text = PlayerPrefs.GetString("Gems7000");
        }
        if (PlayerPrefs.HasKey("Pack_S") && txtGemCostPack_S != null)
        {
            txtGemCostPack_S.GetComponent<Text>().text = PlayerPrefs.GetString("Pack_S");
        }
        if (PlayerPrefs.HasKey("Pack_M") && txtGemCostPack_M != null)
        {
            txtGemCostPack_M.GetComponent<Text>().text = PlayerPrefs.GetString("Pack_M");
        }
        if (PlayerPrefs.HasKey("RemoveAd") && txtCostRemoveAds != null)
        {
            txtCostRemoveAds.GetComponent<Text>().text = PlayerPrefs.GetString("RemoveAd");
        }
        if (PlayerPrefs.HasKey("PiggyBank") && txtGemCostPiggyBank != null)
        {
            txtGemCostPiggyBank.GetComponent<Text>().text = PlayerPrefs.GetString("PiggyBank");
        }
    }
}
