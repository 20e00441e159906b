/*
 * Tests PurchaserWithoutShop, the in-game purchaser in LevelCommonScene that sells the piggy bank
 * and ad removal without the shop panel. It covers the piggy price and button state, deriving
 * isGDPRArea from the store currency, clicks made before the store has started, receipt
 * validation, and the timing of the piggy unlock. Tests that change the store's environment
 * variables restore them in finally.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PurchaserWithoutShopTests : GameTest
{
    [Fact]
    public void InitShowsPiggyPriceAndLocksInactiveOffer()
    {
        Load("LevelCommonScene");
        Assert.Equal("USD 0.99", Find<Text>("txtGemCostPiggyBank").text);
        // The piggy price is shown, but no offer end date is seeded here, so the buy button stays
        // disabled.
        Assert.False(Find<Button>("btnPurchasePiggyBank").interactable);
    }

    [Theory]
    [InlineData("EUR", -1, 1)]
    [InlineData("GBP", -1, 1)]
    [InlineData("USD", -1, 0)]
    [InlineData("EUR", 0, 0)]
    public void GdprAreaComesFromStoreCurrency(string currency, int before, int after)
    {
        string old = Environment.GetEnvironmentVariable("STORE_CURRENCY");
        Environment.SetEnvironmentVariable("STORE_CURRENCY", currency);
        try
        {
            Pref.isGDPRArea = before;
            IOManager.SingleInstance.SaveUserPref(Pref);
            Load("LevelCommonScene");
            Assert.Equal(after, Pref.isGDPRArea);
            Assert.Equal(after, IOManager.SingleInstance.LoadUserPref().isGDPRArea);
        }
        finally { Environment.SetEnvironmentVariable("STORE_CURRENCY", old); }
    }

    [Theory]
    [InlineData("Btn_RemoveAdsClicked", "removead")]
    [InlineData("Btn_PiggyBankClicked", "piggybank")]
    public void ClickWhileStoreStartsBuysOnceItAnswers(string button, string storeId)
    {
        Pref.PiggyBankAmount = 80;
        Pref.PiggyBankOfferEndDate = DateTime.Now.AddHours(5);
        // Two frames end before the store has reported OnInitialized, so the click arrives while
        // the store is still starting. The range check requires that "Loading..." was logged and
        // that it came no later than OnInitialized. No payment is primed, so the queued purchase
        // ends unpaid and shows the error dialog.
        SceneManager.LoadScene("LevelCommonScene");
        EngineHost.RunFrames(2);
        Assert.False(Logged("OnInitialized: PASS ==PWS=="));
        Send("PurchaserWithoutShop", button);
        int loading = EngineHost.Log.FindIndex(l => l.Contains("[Dialog] Loading..."));
        Assert.InRange(loading, 0, EngineHost.Log.FindIndex(l => l.Contains("OnInitialized: PASS ==PWS==")));
        Assert.True(Logged("Store: purchase of " + storeId + " not paid"));
        Assert.True(Logged("[Dialog] Something went wrong with your purchase."));
    }

    [Theory]
    [InlineData(false, false, "Your purchase could not be verified.")]
    [InlineData(true, true, "The ads are removed.")]
    public void PaidPurchaseIsValidatedBeforeUnlocking(bool amazon, bool removed, string message)
    {
        GameData.SingleInstance.IsAmazon = amazon;
        Load("LevelCommonScene");
        // The next purchase is primed to be paid. With IsAmazon false the receipt fails validation
        // and ads stay on; with true they are removed.
        UnityPurchasing.PayNextPurchaseForTest();
        Send("PurchaserWithoutShop", "Btn_RemoveAdsClicked");
        Assert.Equal(removed, Pref.RemoveAdsPurchased);
        Assert.True(Logged("[Dialog] " + message));
    }

    [Fact]
    public void PiggyUnlockAddsGemsAndThanksAfterTheAnimation()
    {
        // Trace: 10 gems plus a bank of 120 gives 130. The panel is still open at 1.4 seconds with
        // no dialog yet; by 1.6 seconds the thanks dialog is logged and txtGems reads 130.
        Pref.Gems = 10;
        Pref.PiggyBankAmount = 120;
        Pref.PiggyBankOfferEndDate = DateTime.Now.AddHours(3);
        Load("LevelCommonScene");
        Send("GameCenter", "ScheduleNotificationForPiggyBankTimeout");
        Find<PurchaserWithoutShop>("PurchaserWithoutShop").UnlockGems("PiggyBank");
        Assert.Equal(130, Pref.Gems);
        Assert.Equal(0, Pref.PiggyBankAmount);
        Assert.Empty(NotificationManager.Scheduled);
        Assert.True(Logged("Piggy bank opens: 120 gems"));
        Assert.NotNull(GameObject.Find("referencePiggyPanel"));
        EngineHost.Wait(1.4f);
        Assert.Null(GameObject.Find("referencePiggyPanel"));
        Assert.False(Logged("[Dialog] 120 gems were added"));
        EngineHost.Wait(0.2f);
        Assert.True(Logged("[Dialog] 120 gems were added"));
        Assert.Equal("130", Find<Text>("txtGems").text);
    }
}
