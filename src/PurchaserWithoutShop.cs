/*
 * Connects to the in-app store, sells gem packs, a remove-ads unlock and a piggy-bank offer, and
 * credits the saved user profile when the store reports a purchase. Start begins store
 * initialization, which completes asynchronously in OnInitialized or OnInitializeFailed. A button
 * pressed before then is remembered in a flag and replayed once initialization succeeds. Purchases
 * go through BuyProductID to the store, which answers with ProcessPurchase or OnPurchaseFailed.
 * That answer validates the receipt, maps the product id to a gem count, and updates the profile,
 * the analytics and the loading and message dialogs.
 */
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Registered with UnityPurchasing as its IStoreListener, so the store calls back into
/// OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on this instance.
/// </summary>
public class PurchaserWithoutShop : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Passed to BuyProductID by BuyConsumable; the product lookup uses it exactly as written, and
    /// if the controller has no product with this id the error message path runs.
    /// </summary>
    public static string kProductIDConsumable = "consumable";

    public static string kProductIDNonConsumable = "nonconsumable";

    public static string kProductIDSubscription = "subscription";

    /// <summary>
    /// Loading dialog instance; it is null while no loading dialog is shown, and the dialog's hide
    /// callback resets it to null.
    /// </summary>
    private GameObject pnlBuyGemsLoading;

    /// <summary>
    /// Message dialog instance; while it is set, ShowLoading does nothing and ShowMessage drops any
    /// new message.
    /// </summary>
    private GameObject pnlBuyGemsMessage;

    /// <summary>
    /// Set only in OnInitialized; together with the extension provider it is what IsInitialized
    /// checks.
    /// </summary>
    private IStoreController m_StoreController;

    private IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Marks a remove-ads press made before initialization finished; OnInitialized replays the
    /// purchase and OnInitializeFailed clears the flag.
    /// </summary>
    private bool removeAdBuyingInvoke;

    /// <summary>
    /// Same deferral as removeAdBuyingInvoke, for the piggy-bank purchase.
    /// </summary>
    private bool piggyBankBuyingInvoke;

    /// <summary>
    /// Optional text object that shows the cached piggy-bank price; SetGUIPricesFromCache skips it
    /// when it is unassigned.
    /// </summary>
    public GameObject txtGemCostPiggyBank;

    public GameObject btnPurchasePiggyBank;

    /// <summary>
    /// Optional piggy-bank panel whose animation sets the delay before the gem GUI refresh after a
    /// piggy-bank purchase.
    /// </summary>
    public GameObject referencePiggyPanel;

    public void Start()
    {
        this.InitStore();
    }

    /// <summary>
    /// Can be called repeatedly, because initialization is skipped once a controller exists, while
    /// the cached price is applied on every call.
    /// </summary>
    public void InitStore()
    {
        Debug.Log("PurchaserWithoutShop Initialized");

        // While an initialization is still pending the controller is still null, so a second call
        // here starts another UnityPurchasing.Initialize.
        if (this.m_StoreController == null)
        {
            this.InitializePurchasing();
        }

        // Shows prices saved in PlayerPrefs by an earlier successful initialization, so the label
        // is filled before the store answers.
        this.SetGUIPricesFromCache();
    }

    /// <summary>
    /// Rejects a repeat purchase from the saved flag. Otherwise it buys at once, or starts
    /// initialization and defers the buy through removeAdBuyingInvoke.
    /// </summary>
    public void Btn_RemoveAdsClicked()
    {
        SoundTrigger.Instance.PlayButtonClick();

        if (GameData.SingleInstance.CurrentUserPref.RemoveAdsPurchased)
        {
            this.ShowMessage(
                MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_RemoveAds_Purchased"));
            return;
        }

        if (this.IsInitialized())
        {
            this.RemoveAds_Invoked();
        }
        else
        {
            // Initialization is asynchronous, so the loading dialog stays up until OnInitialized
            // replays the purchase or OnInitializeFailed reports the error.
            this.InitStore();

            this.ShowLoading();
            this.removeAdBuyingInvoke = true;
        }
    }

    /// <summary>
    /// Does nothing when the piggy offer is inactive. Otherwise it buys now or defers the buy until
    /// initialization, the same way as the remove-ads button.
    /// </summary>
    public void Btn_PiggyBankClicked()
    {
        SingletonManager.Instance.SoundTrigger.PlayButtonClick();

        if (!PiggyBankPanel.IsPiggyOfferActive())
            return;

        if (this.IsInitialized())
        {
            this.PiggyBank_Invoked();
        }
        else
        {
            this.InitStore();

            this.ShowLoading();
            this.piggyBankBuyingInvoke = true;
        }

        // The analytics call is made with the success argument false whenever the offer is active,
        // whether the purchase started now or was deferred.
        TGAdjust.inst.LogPiggyBankBuy(GameData.SingleInstance.CurrentUserPref.PiggyBankAmount, TGAdjust.PiggyBankUI.Bottom,
            false);
    }

    /// <summary>
    /// Builds the product catalog and starts asynchronous initialization. The result arrives in
    /// OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        Debug.Log("Initializing Purchasing");
        // If we have already connected to Purchasing ...
        if (this.IsInitialized())
        {
            Debug.Log("Purchasing already initialized");
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance((IPurchasingModule)StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct("Gems100", ProductType.Consumable, new IDs
        {
            {
                "gems100", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "gems100", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "Gems100", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        // Each product pairs a generic id with per-store ids: Google Play and Amazon use the
        // lowercase form, and Apple uses the generic id unchanged. Code elsewhere always refers to
        // products by the generic id.
        builder.AddProduct("Gems300", ProductType.Consumable, new IDs
        {
            {
                "gems300", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "gems300", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "Gems300", new string[]
                {
                    "AppleAppStore"
                }
            }
        });


        builder.AddProduct("Gems600", ProductType.Consumable, new IDs
        {
            {
                "gems600", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "gems600", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "Gems600", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        builder.AddProduct("Gems1400", ProductType.Consumable, new IDs
        {
            {
                "gems1400", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "gems1400", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "Gems1400", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        builder.AddProduct("Gems3000", ProductType.Consumable, new IDs
        {
            {
                "gems3000", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "gems3000", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "Gems3000", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        builder.AddProduct("Gems7000", ProductType.Consumable, new IDs
        {
            {
                "gems7000", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "gems7000", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "Gems7000", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        builder.AddProduct("Pack_S", ProductType.Consumable, new IDs
        {
            {
                "pack_s", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "pack_s", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "Pack_S", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        builder.AddProduct("Pack_M", ProductType.Consumable, new IDs
        {
            {
                "pack_m", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "pack_m", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "Pack_M", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        // The only non-consumable product, so its ownership is kept by the store. The game also
        // keeps its own RemoveAdsPurchased flag, which the buttons check.
        builder.AddProduct("RemoveAd", ProductType.NonConsumable, new IDs
        {
            {
                "removead", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "slidey_removead", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "RemoveAd", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        // The gems credited for this product are not fixed in the catalog; howManyGemsFromProduct
        // reads them from the saved PiggyBankAmount at purchase time.
        builder.AddProduct("PiggyBank", ProductType.Consumable, new IDs
        {
            {
                "piggybank", new string[]
                {
                    "GooglePlay"
                }
            },
            {
                "piggybank", new string[]
                {
                    "AmazonApps"
                }
            },
            {
                "PiggyBank", new string[]
                {
                    "AppleAppStore"
                }
            }
        });

        // Passes this listener. No purchase can start until OnInitialized sets the controller
        // references.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized, so in practice this is true only
    /// after a successful initialization.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return this.m_StoreController != null && this.m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Sets the saved isGDPRArea flag from the currency code of the Gems100 price. It runs only
    /// while the flag is still -1, so the result is computed and saved once.
    /// </summary>
    private void checkForGDPR()
    {
        Debug.Log("Checking for country");
        // The controller check keeps this from reading product metadata before initialization.
        if (this.m_StoreController != null && GameData.SingleInstance.CurrentUserPref.isGDPRArea == -1)
        {
            // The list is matched against currency codes, not country codes.
            List<string> GDPRList = new List<string>();
            GDPRList.Add("EUR");
            GDPRList.Add("ALL");
            GDPRList.Add("AZN");
            GDPRList.Add("BYN");
            GDPRList.Add("BAM");
            GDPRList.Add("BGN");
            GDPRList.Add("HRK");
            GDPRList.Add("CZK");
            GDPRList.Add("DKK");
            GDPRList.Add("GEL");
            GDPRList.Add("HUF");
            GDPRList.Add("ISK");
            GDPRList.Add("CHF");
            GDPRList.Add("MKD");
            GDPRList.Add("MDL");
            GDPRList.Add("NOK");
            GDPRList.Add("PLN");
            GDPRList.Add("RON");
            GDPRList.Add("RUB");
            GDPRList.Add("RSD");
            GDPRList.Add("SEK");
            GDPRList.Add("CHF");
            GDPRList.Add("TRY");
            GDPRList.Add("UAH");
            GDPRList.Add("GBP");
            
            // Although the variable is named country, it holds the store's ISO currency code for
            // the Gems100 price.
            String country = this.m_StoreController.products.WithID("Gems100").metadata.isoCurrencyCode;
            Debug.Log("Country : " + country);

            // Example: a currency code of "PLN" is in the list, so the flag becomes 1; "USD" is
            // not, so it becomes 0.
            if (GDPRList.Contains(country))
            {
                GameData.SingleInstance.CurrentUserPref.isGDPRArea = 1;
            }
            else
            {
                GameData.SingleInstance.CurrentUserPref.isGDPRArea = 0;
            }

            // Saves the flag at once so the check is not repeated on the next initialization.
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, false);
        }
    }

    /// <summary>
    /// Stores the controller, caches prices, refreshes the piggy button, replays any deferred
    /// purchases and then runs the currency check.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS ==PWS== ");

        // These must be set before the deferred purchases below, because those go through
        // IsInitialized and BuyProductID.
        this.m_StoreController = controller;
        this.m_StoreExtensionProvider = extensions;

        // Cache the Prices in PlayerPref
        this.SaveCacheAndSetPrices(controller.products);

        // Check if the buying button for piggybank should be updated
        if (this.btnPurchasePiggyBank != (UnityEngine.Object)null)
        {
            // The button is enabled only while the piggy offer is active at initialization time.
            this.btnPurchasePiggyBank.GetComponent<Button>().interactable = PiggyBankPanel.IsPiggyOfferActive();
        }

        // Process delayed requests if any
        if (this.removeAdBuyingInvoke)
        {
            // The flag is cleared before the replay, so a second OnInitialized cannot start the
            // purchase again.
            this.removeAdBuyingInvoke = false;
            this.RemoveAds_Invoked();
        }

        // Process delayed requests if any
        if (this.piggyBankBuyingInvoke)
        {
            this.piggyBankBuyingInvoke = false;
            this.PiggyBank_Invoked();
        }

        // calling GDPR check
        this.checkForGDPR();
    }

    /// <summary>
    /// Reports the failure to the user only when a button press was waiting on initialization.
    /// Otherwise it only logs.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed ==PWS== InitializationFailureReason:" + error);

        // The loading dialog was shown by the deferred button press, so it is hidden here before
        // the connection error message.
        if (this.removeAdBuyingInvoke || this.piggyBankBuyingInvoke)
        {
            this.HideLoading();
            this.ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_ConnectionError"));
            // The user was told the request failed, so a later initialization must not start it.
            this.removeAdBuyingInvoke = false;
            this.piggyBankBuyingInvoke = false;
        }

        // Only logs; the references stay null, so IsInitialized remains false and a later button
        // press starts initialization again.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    public void BuyConsumable()
    {
        this.BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {
        this.BuyProductID(kProductIDNonConsumable);
    }


    /// <summary>
    /// Starts a store purchase by generic id. The outcome arrives later in ProcessPurchase or
    /// OnPurchaseFailed, which close the loading dialog.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // Gem-buy logging happens for every id except the remove-ads one, and it happens before
        // the initialization check. Ids that are not gem packs log a count of 0.
        if (!productId.ToLower().Contains("removead"))
        {
            GameLog.SingleInstance.LogGemBuy(productId, howManyGemsFromProduct(productId));
        }

        if (this.IsInitialized())
        {
            // WithID looks up the generic product id, so the names registered in
            // InitializePurchasing must be used here.
            Product product = this.m_StoreController.products.WithID(productId);

            // A product the store could not load or cannot sell takes the error path right away,
            // with no store round trip.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                this.m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // Closes the loading dialog shown by RemoveAds_Invoked or PiggyBank_Invoked before
                // the error message.
                this.HideLoading();
                this.ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_Error"));
                Debug.Log(
                    "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            // In this branch no dialog is closed and no message is shown.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Restores transactions on iPhone and macOS players only. Restored purchases are delivered
    /// again through ProcessPurchase, so the callback here only logs.
    /// </summary>
    public void RestorePurchases()
    {
        Debug.Log("On RestoreOurchases()");

        if (!this.IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = this.m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The bool reports whether the restore request completed, not whether any purchase was
            // found.
            apple.RestoreTransactions(delegate(bool result)
            {
                Debug.Log("RestorePurchases continuing: " + result +
                          ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Checks the saved flag again, because a deferred press replayed after initialization may
    /// arrive after the flag has changed.
    /// </summary>
    private void RemoveAds_Invoked()
    {
        if (GameData.SingleInstance.CurrentUserPref.RemoveAdsPurchased)
        {
            this.ShowMessage(
                MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_RemoveAds_Purchased"));
            return;
        }

        // The loading dialog is closed later by ProcessPurchase, OnPurchaseFailed or
        // BuyProductID's error path.
        this.ShowLoading();
        this.BuyProductID("RemoveAd");
    }

    private void PiggyBank_Invoked()
    {
        // Checks the offer again, because it may have expired while initialization was pending.
        if (!PiggyBankPanel.IsPiggyOfferActive())
            return;

        this.ShowLoading();
        this.BuyProductID("PiggyBank");
    }

    /// <summary>
    /// Validates the receipt, checks that the product maps to a remove-ads unlock or a positive gem
    /// count, and then unlocks content or shows an error. All paths return Complete.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("ProcessPurchase() ==PWS== ");

        // Check the validation first
        bool validPurchase = true;

        // Checks receipts locally against the bundled Google Play and Apple tangle data and the
        // app identifier; a receipt that fails raises IAPSecurityException.
        var validator =
            new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);

            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            // The loop only logs the receipt fields; nothing from them decides what is unlocked.
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);

                GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                if (google != null)
                {
                    Debug.Log(google.purchaseState);
                    Debug.Log(google.purchaseToken);
                }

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
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        // On Amazon builds any validation result is overridden, so the purchase is treated as
        // valid.
        if (GameData.SingleInstance.IsAmazon)
        {
            validPurchase = true;
        }

        // Check if it's a valid gem pack by checking if purchaseProduct.definition.id counts more than ZERO gems
        if (String.IsNullOrEmpty(args.purchasedProduct.definition.id) ||
            ((args.purchasedProduct.definition.id != "RemoveAd") &&
             howManyGemsFromProduct(args.purchasedProduct.definition.id) <= 0))
        {
            // Reached for an empty id, or for any product other than RemoveAd that maps to zero
            // gems. Example: PiggyBank bought while PiggyBankAmount is 0 gives 0 gems and lands
            // here.
            this.HideLoading();
            this.ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_Error"));
            Debug.Log("Purchase Failed, product: " + args.purchasedProduct.definition.id + " gems:" +
                      howManyGemsFromProduct(args.purchasedProduct.definition.id));
        }
        else if (validPurchase)
        {
            Debug.Log("Purchase valid, args.purchasedProduct.definition.id: " + args.purchasedProduct.definition.id);

            // Unlock the appropriate content here.
            if (args.purchasedProduct.definition.id == "RemoveAd")
            {
                // RemoveAd is the only product routed here; every other id that passed the gem
                // check goes to UnlockGems.
                this.UnlockRemoveAds(args.purchasedProduct.definition.id);
            }
            else
            {
                this.UnlockGems(args.purchasedProduct.definition.id);
            }

            Debug.Log("Successfully Purchased: " + args.purchasedProduct.definition.id);
        }
        else if (!validPurchase)
        {
            // Receipt rejected and not an Amazon build: no content is granted.
            this.HideLoading();
            this.ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_InvalidError"));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Called by the store when a purchase is cancelled or fails; it closes the loading dialog and
    /// shows the generic error.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        this.HideLoading();
        this.ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_Error"));

        // Logs the store-specific id, for example "gems100" on Google Play, rather than the
        // generic id.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. ==PWS== Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId,
            failureReason.ToString()));
    }

    /// <summary>
    /// Sets and saves the remove-ads flag, closes the loading dialog, shows success and sends
    /// purchase and analytics events.
    /// </summary>
    public void UnlockRemoveAds(string productId)
    {
        Debug.Log("Called: UnlockRemoveAds(" + productId + ")");

        // Read only for the valid-purchase log below.
        Product purchasedProductRemoveAds = this.m_StoreController.products.WithID(productId);

        // Saving right away keeps the unlock if the app closes before any later save.
        GameData.SingleInstance.CurrentUserPref.RemoveAdsPurchased = true;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, false);
        this.HideLoading();

        this.ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_RemoveAds_Success"));

        // Log in app valid purchase
        GameLog.SingleInstance.LogInAppValidPurchase(purchasedProductRemoveAds);

        string eventNameRemoveAds = "IAP_" + productId;
        Dictionary<string, object> eventParamsRemoveAds = new Dictionary<string, object>();
        eventParamsRemoveAds.Add("gemCount", GameData.SingleInstance.CurrentUserPref.Gems);
        eventParamsRemoveAds.Add("levelno", GameData.SingleInstance.CurrentLevel);
        eventParamsRemoveAds.Add("rankNo", GameData.SingleInstance.CurrentUserPref.ShamanRank);
        // Indexes 0 to 2 of the booster list, so that list must hold at least three entries or
        // this throws after the unlock has already been saved.
        eventParamsRemoveAds.Add("Charger", GameData.SingleInstance.CurrentGameBoosters.BoosterList[0].Count);
        eventParamsRemoveAds.Add("Collector", GameData.SingleInstance.CurrentGameBoosters.BoosterList[1].Count);
        eventParamsRemoveAds.Add("Smasher", GameData.SingleInstance.CurrentGameBoosters.BoosterList[2].Count);
        Analytics.CustomEvent(eventNameRemoveAds, eventParamsRemoveAds);
    }

    /// <summary>
    /// Credits the gems and saves the profile. For the piggy bank it also empties the bank and
    /// schedules the GUI refresh and success message; it then sends analytics.
    /// </summary>
    public void UnlockGems(string productId)
    {
        Product purchasedProduct = this.m_StoreController.products.WithID(productId);
        this.HideLoading();

        // Must run before PiggyBankAmount is reset below, since the piggy-bank count is read from
        // it. Example: an amount of 250 and 1000 gems give gemsBought 250 and a balance of 1250.
        int gemsBought = howManyGemsFromProduct(productId);
        // Kept for the analytics event, which reports the balance before the credit (1000 in the
        // example above).
        int gemCountBeforeProcessing = GameData.SingleInstance.CurrentUserPref.Gems;
        
        // Add gems to user profile
        GameData.SingleInstance.CurrentUserPref.Gems += gemsBought;
        
        // Special handling for PiggyBank IAP
        if (productId == "PiggyBank")
        {
            // Logged before the reset so the event carries the amount just bought.
            TGAdjust.inst.LogPiggyBankBuy(GameData.SingleInstance.CurrentUserPref.PiggyBankAmount,
                TGAdjust.PiggyBankUI.Bottom, true);

            // Together with the minimum end date this ends the offer, which IsPiggyOfferActive and
            // the OnChange listeners rely on.
            GameData.SingleInstance.CurrentUserPref.PiggyBankAmount = 0; // Clear the gems inside the piggy bank
            GameData.SingleInstance.CurrentUserPref.PiggyBankOfferEndDate = DateTime.MinValue; // Set the timeout to minimum
            
            // Cancel the schedules for notification
            SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter
                .SendMessage("CancelNotificationForPiggyBankTimeout");
        }

        // Save the data
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, true);
        
        // Set only in the piggy-bank branch. For other products no delayed GUI refresh or success
        // message is scheduled here.
        float delay;
        // The default delay of 1 second applies when no panel reference is assigned.
        if (productId == "PiggyBank")
        {
            // Animate the gems
            delay = 1f;
            if (this.referencePiggyPanel != null)
            {
                // The animation returns its own length, so the refresh below waits for it to
                // finish.
                delay = this.referencePiggyPanel.GetComponent<PiggyBankPanel>().AnimatePiggyBank(gemsBought);
            }

            // The gem display is refreshed after the animation, so the shown total does not jump
            // before the gems fly in.
            LeanTween.delayedCall(delay,
                delegate
                {
                    GUIManager.SingleInstance.WriteBoostersGemsToGUI();

                    // When purchasing PiggyBank in game, hide it
                    if (PiggyBankPanel.OnChange != null)
                    {
                        PiggyBankPanel.OnChange();
                    }
                });

            // The success message waits half a second after the refresh; gemsBought is captured,
            // so it shows the credited amount even though PiggyBankAmount is already 0.
            LeanTween.delayedCall(delay + 0.5f,
                () => { this.ShowMessage(string.Format(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_Financial_GemPurchase_Success"), gemsBought)); });
        }

        // Log in app valid purchase
        try
        {
            // Any exception from logging is discarded here, so a logging failure cannot stop the
            // analytics below after the gems are saved.
            GameLog.SingleInstance.LogInAppValidPurchase(purchasedProduct);
        }
        catch (Exception)
        {
        }

        // The event name is the generic id, for example "IAP_Gems300".
        string eventName = "IAP_" + productId;
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("gemCount", gemCountBeforeProcessing);
        eventParams.Add("levelno", GameData.SingleInstance.CurrentLevel);
        eventParams.Add("rankNo", GameData.SingleInstance.CurrentUserPref.ShamanRank);
        eventParams.Add("Charger", GameData.SingleInstance.CurrentGameBoosters.BoosterList[0].Count);
        eventParams.Add("Collector", GameData.SingleInstance.CurrentGameBoosters.BoosterList[1].Count);
        eventParams.Add("Smasher", GameData.SingleInstance.CurrentGameBoosters.BoosterList[2].Count);
        Analytics.CustomEvent(eventName, eventParams);
        
        // Reports the same gemsBought value that was added to the profile.
        TGAdjust.inst.LogGemsAdd(GemEarnedSources.Purchase, gemsBought);
    }

    /// <summary>
    /// Maps a generic product id to the gems it grants, with 0 for any id that grants none, such as
    /// RemoveAd.
    /// </summary>
    private int howManyGemsFromProduct(string productId)
    {
        int numGems = 0;

        // Lower-casing makes the match case-insensitive, so "Pack_S" and "pack_s" both give 200.
        switch (productId.ToLower())
        {
            case "gems100":
                numGems = 100;
                break;

            case "gems300":
                numGems = 300;
                break;

            case "gems600":
                numGems = 600;
                break;

            case "gems1400":
                numGems = 1400;
                break;

            case "gems3000":
                numGems = 3000;
                break;

            case "gems7000":
                numGems = 7000;
                break;

            case "pack_s":
                numGems = 200;
                break;

            case "pack_m":
                numGems = 400;
                break;

            case "piggybank":
                // The only amount that is not constant, so this id's count depends on when the
                // method is called.
                numGems = GameData.SingleInstance.CurrentUserPref.PiggyBankAmount;
                break;
        }

        // ProcessPurchase treats 0 as an unknown or empty product.
        return numGems;
    }

    /// <summary>
    /// Shows a modal info dialog, but only when no message is already open; a message requested
    /// while one is showing is logged and dropped.
    /// </summary>
    private void ShowMessage(string message)
    {
        Debug.Log("Called: ShowMessage(" + message + ")");
        // Closes the loading dialog first, so the two never show at the same time.
        this.HideLoading();
        if (this.pnlBuyGemsMessage == null)
        {
            this.pnlBuyGemsMessage = UILoader.Instance.PushDialog(UIPrefabs.panelInfo);

            DialogInfo BuyGemsMessageDialog = this.pnlBuyGemsMessage.GetComponent<DialogInfo>();
            BuyGemsMessageDialog.SetText(message);
            BuyGemsMessageDialog.animationType = Dialog.AnimationType.Modal;
            // Clearing the field when the dialog closes lets the next ShowMessage create a new
            // one.
            BuyGemsMessageDialog.SetOnHideCompleteAction(() => { this.pnlBuyGemsMessage = null; });
        }
    }

    /// <summary>
    /// Closes both the message and the loading dialog and clears their references; exceptions are
    /// only logged.
    /// </summary>
    public void HideMessage()
    {
        try
        {
            if (this.pnlBuyGemsMessage != null)
            {
                this.pnlBuyGemsMessage.GetComponent<DialogInfo>().HideAndCleanUp();
                this.pnlBuyGemsMessage = null;
            }

            if (this.pnlBuyGemsLoading != null)
            {
                this.pnlBuyGemsLoading.GetComponent<DialogInfo>().HideAndCleanUp();
                this.pnlBuyGemsLoading = null;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// Opens the loading dialog unless a message is active or a loading dialog already exists, so
    /// repeated calls never stack dialogs.
    /// </summary>
    private void ShowLoading()
    {
        Debug.Log("Called ShowLoading PWS go: " + this.name);
        // Keeps an error or success message from being covered by a loading dialog opened later in
        // the same flow.
        if (this.pnlBuyGemsMessage != null &&
            this.pnlBuyGemsMessage.activeSelf)
        {
            Debug.Log("ShowLoading will not run because message is active ");
            return;
        }

        if (this.pnlBuyGemsLoading == null)
        {
            this.pnlBuyGemsLoading = UILoader.Instance.PushDialog(UIPrefabs.panelInfo);
            DialogInfo BuyGemsLoadingDialog = this.pnlBuyGemsLoading.GetComponent<DialogInfo>();
            BuyGemsLoadingDialog.SetText(MonoSingleton<LocalizationService>.Instance.GetTextByKey(
                "txt_Financial_Loading2"));
            BuyGemsLoadingDialog.animationType = Dialog.AnimationType.Modal;
            // The hide callback frees the field for the next ShowLoading.
            BuyGemsLoadingDialog.SetOnHideCompleteAction(() => { this.pnlBuyGemsLoading = null; });
        }
    }

    /// <summary>
    /// Closes the loading dialog if there is one; a failure is sent to GameAnalytics with the
    /// active scene name instead of being thrown to the store callback.
    /// </summary>
    private void HideLoading()
    {
        try
        {
            Debug.Log("HideLoading() of PWS,go: " + this.name + " pnlBuyGemsLoading is null?" +
                      (this.pnlBuyGemsLoading == null));
            // Checks for the DialogInfo component so an object without it is left alone.
            if (pnlBuyGemsLoading != null && pnlBuyGemsLoading.GetComponent<DialogInfo>() != null)
            {
                pnlBuyGemsLoading.GetComponent<DialogInfo>().HideAndCleanUp();
                pnlBuyGemsLoading = null;
            }
        }
        catch (Exception ex)
        {
            // The error is reported and not rethrown, so callers such as ProcessPurchase go on to
            // unlock content.
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Error,
                "PWS HideLoading error, current scene : " + SceneManager.GetActiveScene().name + " error:\n" +
                ex.ToString());
        }
    }

    // Caching IAP Prices
    public void SaveCacheAndSetPrices(ProductCollection productCollection)
    {
        // The localized price strings are saved under the generic ids; PlayerPrefs keeps them
        // across sessions for SetGUIPricesFromCache.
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

        // Update GUI Prices in Scene        
        this.SetGUIPricesFromCache();
    }


    public void SetGUIPricesFromCache()
    {
        // Caching IAP Prices
        if (PlayerPrefs.HasKey("PiggyBank") && this.txtGemCostPiggyBank != null)
        {
            // Only the piggy-bank price reaches the GUI here; it is shown only when a price has
            // been cached and the text object is assigned.
            this.txtGemCostPiggyBank.GetComponent<Text>().text = PlayerPrefs.GetString("PiggyBank");
        }
    }
}
