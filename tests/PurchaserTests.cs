/*
 * Tests the gem shop's Purchaser on the Home scene. Each test opens the shop with Intro's
 * btnBuyGem_Clicked and then checks price caching, billing calls, purchase processing and failure
 * handling. The constructor marks the tutorial as played and saves the prefs before loading Home,
 * so Home starts from that saved state. Purchases are passed straight to ProcessPurchase or
 * OnPurchaseFailed as Products built by StoreProduct. Outcomes are read from Pref, the saved
 * prefs, button state and "[Dialog]" log lines.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PurchaserTests : GameTest
{
    public PurchaserTests()
    {
        Pref.TutorialPlayed = true;
        IOManager.SingleInstance.SaveUserPref(Pref);
        Load("Home");
    }

    /// <summary>
    /// Builds a Product through non-public constructors by reflection. The definition takes the id,
    /// the id in lower case and the Consumable type; the Product takes that definition and null as
    /// its second argument.
    /// </summary>
    static Product StoreProduct(string id)
    {
        const BindingFlags inner = BindingFlags.NonPublic | BindingFlags.Instance;
        object definition = Activator.CreateInstance(typeof(ProductDefinition), inner, null, new object[] { id, id.ToLower(), ProductType.Consumable }, null);
        return (Product)Activator.CreateInstance(typeof(Product), inner, null, new object[] { definition, null }, null);
    }

    [Fact]
    public void StoreInitCachesPricesAndShowsThem()
    {
        Send("Intro", "btnBuyGem_Clicked");
        // After the store starts, each price is cached in PlayerPrefs under its product id and
        // shown on all six pack labels.
        Assert.Equal("USD 0.99", PlayerPrefs.GetString("Gems7000"));
        for (int pack = 1; pack <= 6; pack++)
            Assert.Equal("USD 0.99", Find<Text>("txtGemCostPack" + pack).text);
    }

    [Fact]
    public void StoreFailureShowsConnectionErrorAndCachedPrices()
    {
        // STORE_UNAVAILABLE makes the store fail to start. The old value is put back in finally so
        // later tests are not affected. The cached Gems100 price is stored before Home loads, so
        // pack 1 shows "EUR 1.09".
        string old = Environment.GetEnvironmentVariable("STORE_UNAVAILABLE");
        Environment.SetEnvironmentVariable("STORE_UNAVAILABLE", "1");
        try
        {
            PlayerPrefs.SetString("Gems100", "EUR 1.09");
            Load("Home");
            Send("Intro", "btnBuyGem_Clicked");
            Assert.True(Logged("[Dialog] Could not connect to the store."));
            Assert.Equal("EUR 1.09", Find<Text>("txtGemCostPack1").text);
        }
        finally { Environment.SetEnvironmentVariable("STORE_UNAVAILABLE", old); }
    }

    [Fact]
    public void GemPackButtonPaysThroughBillingSdkAndDisablesButtons()
    {
        Send("Intro", "btnBuyGem_Clicked");
        // Pack 3 pays for Gems600 through the billing SDK call. The pack buttons are disabled
        // while payment is pending, and no gems are added until the purchase is processed.
        Send("btnBuyGemPack3", "Press");
        Assert.True(Logged("cn.m4399.game.SDKActivity.doPay(Gems600)"));
        Assert.False(Find<Button>("btnBuyGemPack1").interactable);
        Assert.Equal(0, Pref.Gems);
    }

    [Theory]
    [InlineData(true, "[Dialog] You have already removed the ads.")]
    [InlineData(false, "SDKActivity.doPay(RemoveAd)")]
    public void RemoveAdsPaysOnlyWhenNotBought(bool bought, string result)
    {
        Pref.RemoveAdsPurchased = bought;
        Send("Intro", "btnBuyGem_Clicked");
        Find<Purchaser>("pnlBuyGems").BtnRemoveAds_Clicked();
        Assert.True(Logged(result));
    }

    /// <summary>
    /// With IsAmazon false the purchase fails verification and grants nothing. Gems250 is not a
    /// granted product. Each GemsN grants N gems, Pack_S grants 200 and Pack_M grants 400.
    /// </summary>
    [Theory]
    [InlineData("Gems100", false, 0, "Your purchase could not be verified.")]
    [InlineData("Gems250", true, 0, "Something went wrong with your purchase.")]
    [InlineData("Gems100", true, 100, "100 gems were added")]
    [InlineData("Gems300", true, 300, "300 gems were added")]
    [InlineData("Gems600", true, 600, "600 gems were added")]
    [InlineData("Gems1400", true, 1400, "1400 gems were added")]
    [InlineData("Gems3000", true, 3000, "3000 gems were added")]
    [InlineData("Gems7000", true, 7000, "7000 gems were added")]
    [InlineData("Pack_S", true, 200, "200 gems were added")]
    [InlineData("Pack_M", true, 400, "400 gems were added")]
    public void ProcessPurchaseGivesGemsPerValidProduct(string id, bool amazon, int gems, string message)
    {
        Send("Intro", "btnBuyGem_Clicked");
        GameData.SingleInstance.IsAmazon = amazon;
        Find<Purchaser>("pnlBuyGems").ProcessPurchase(new PurchaseEventArgs(StoreProduct(id)));
        Assert.Equal(gems, Pref.Gems);
        Assert.True(Logged("[Dialog] " + message));
    }

    [Fact]
    public void PiggyBankPurchaseEmptiesTheBankAndCancelsItsReminder()
    {
        // A bank of 50 moves into Gems and the bank drops to 0. Reminder 101, scheduled just
        // before, is cancelled, and the saved prefs also hold the 50 gems.
        Pref.PiggyBankAmount = 50;
        Pref.PiggyBankOfferEndDate = DateTime.Now.AddHours(2);
        GameData.SingleInstance.IsAmazon = true;
        Send("Intro", "btnBuyGem_Clicked");
        Send("GameCenter", "ScheduleNotificationForPiggyBankTimeout");
        Find<Purchaser>("pnlBuyGems").ProcessPurchase(new PurchaseEventArgs(StoreProduct("PiggyBank")));
        Assert.Equal(50, Pref.Gems);
        Assert.Equal(0, Pref.PiggyBankAmount);
        Assert.Empty(NotificationManager.Scheduled);
        Assert.Equal(50, IOManager.SingleInstance.LoadUserPref().Gems);
    }

    [Fact]
    public void RemoveAdPurchaseRemovesAds()
    {
        GameData.SingleInstance.IsAmazon = true;
        Send("Intro", "btnBuyGem_Clicked");
        Find<Purchaser>("pnlBuyGems").ProcessPurchase(new PurchaseEventArgs(StoreProduct("RemoveAd")));
        Assert.True(IOManager.SingleInstance.LoadUserPref().RemoveAdsPurchased);
        Assert.True(Logged("[Dialog] The ads are removed."));
    }

    [Fact]
    public void FailedPurchaseShowsErrorAndEnablesButtons()
    {
        Send("Intro", "btnBuyGem_Clicked");
        Send("btnBuyGemPack1", "Press");
        // Pressing pack 1 disables the buttons; the failure callback must enable them again and
        // show the error dialog.
        Find<Purchaser>("pnlBuyGems").OnPurchaseFailed(StoreProduct("Gems100"), PurchaseFailureReason.UserCancelled);
        Assert.True(Find<Button>("btnBuyGemPack1").interactable);
        Assert.True(Logged("[Dialog] Something went wrong with your purchase."));
    }

    [Fact]
    public void RestoreIsOnlyForApple()
    {
        Send("Intro", "btnBuyGem_Clicked");
        // Restore is logged as unsupported on this platform.
        Find<Purchaser>("pnlBuyGems").RestorePurchases();
        Assert.True(Logged("RestorePurchases FAIL. Not supported on this platform"));
    }

    [Fact]
    public void ObjectPathListsTheParents()
    {
        Send("Intro", "btnBuyGem_Clicked");
        // The path starts with "/" and joins the object names from the scene root down to the
        // button.
        Assert.Equal("/pnlBuyGems/pnlGemsPack/btnBuyGemPack1", Purchaser.GetGameObjectPath(GameObject.Find("btnBuyGemPack1")));
    }
}
