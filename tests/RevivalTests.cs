/*
 * Tests the RevivalManager popup that Main opens at game over. It checks which offer is made
 * (Free, IAP gems or RewardedAd), its price and bundled booster, which popup parts show it, and
 * what using or cancelling does to Pref, the saved prefs and GameLogic. The offer depends on
 * tutorialRevivalCount (0 to 2 are tutorial steps, 3 is past them), on whether an ad was loaded
 * through AdsRequestHelper.Init, on cancelledGemRevivalCount and RevivalsUsedInThisGame, and on a
 * random roll per score row seeded with UnityEngine.Random.InitState. Ads are initialised before
 * the scene loads, and counters are set after the load but before GameOver.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RevivalTests : GameTest
{
    // The board game's game over; returns the revival popup it opened.
    static RevivalManager GameOver(int score)
    {
        Send("Main", "GameOver", score.ToString());
        return Find<Main>("Main").RevivalPopup;
    }

    /// <summary>
    /// Count 0 gives a free revive and count 1 gems at 50. Count 2 gives a rewarded ad if one is
    /// loaded, otherwise gems at 50. None of these bundle a booster.
    /// </summary>
    [Theory]
    [InlineData(0, true, RevivalPriceType.Free, 0)]
    [InlineData(1, true, RevivalPriceType.IAP, 50)]
    [InlineData(2, true, RevivalPriceType.RewardedAd, 0)]
    [InlineData(2, false, RevivalPriceType.IAP, 50)]
    public void TutorialOffersFollowTheSequence(int count, bool adLoaded, RevivalPriceType type, int price)
    {
        if (adLoaded) AdsRequestHelper.Init(new AdsRequestHelper.AdsConfiguration());
        Load("LevelCommonScene");
        Pref.tutorialRevivalCount = count;
        var offer = GameOver(2000000).CurrentRevivalObject;
        Assert.Equal(type, offer.RevivalOfferPriceType);
        Assert.Equal(price, offer.RevivalIAPPrice);
        Assert.Null(offer.OfferBundledBooster);
    }

    // Seed 6 rolls 6 of 1..6 (row 5000: video 5, gems 1) and 5 of 1..5; seed 0 rolls 5 of 1..6.
    [Theory]
    [InlineData(2, true, 5000, 6, RevivalPriceType.RewardedAd)]
    [InlineData(2, false, 0, 0, RevivalPriceType.IAP)]
    [InlineData(1, true, 5000, 6, RevivalPriceType.IAP)]
    [InlineData(0, true, 4999, 6, RevivalPriceType.RewardedAd)]
    [InlineData(0, true, 5000, 0, RevivalPriceType.RewardedAd)]
    public void LaterOffersFollowDeclineStreakThenScoreRoll(int declined, bool adLoaded, int score, int seed, RevivalPriceType type)
    {
        if (adLoaded) AdsRequestHelper.Init(new AdsRequestHelper.AdsConfiguration());
        Load("LevelCommonScene");
        Pref.tutorialRevivalCount = 3;
        Pref.cancelledGemRevivalCount = declined;
        UnityEngine.Random.InitState(seed);
        Assert.Equal(type, GameOver(score).CurrentRevivalObject.RevivalOfferPriceType);
    }

    /// <summary>
    /// No revival used so far gives 50 and no bundle. After one revival the price is 100 and a
    /// booster is bundled. The rows show CleanBoard or CleanColor chosen among the unlocked ones,
    /// and BlowingBrick when none is unlocked.
    /// </summary>
    [Theory]
    [InlineData(0, "CleanBoard", 50, null)]
    [InlineData(1, "CleanBoard CleanColor", 100, BoosterName.CleanBoard)]
    [InlineData(1, "CleanColor BlowingBrick", 100, BoosterName.CleanColor)]
    [InlineData(1, "", 100, BoosterName.BlowingBrick)]
    public void GemOfferPriceAndBundleDependOnRevivalsThisGame(int revivalsUsed, string unlocked, int price, BoosterName? booster)
    {
        Load("LevelCommonScene");
        Pref.tutorialRevivalCount = 3;
        // RemoveEmptyEntries lets the empty row unlock nothing.
        foreach (var name in unlocked.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(b => b.BoosterName.ToString() == name).Unlocked = true;
        GameData.SingleInstance.RevivalsUsedInThisGame = revivalsUsed;
        var offer = GameOver(0).CurrentRevivalObject;
        Assert.Equal(RevivalPriceType.IAP, offer.RevivalOfferPriceType);
        Assert.Equal(price, offer.RevivalIAPPrice);
        Assert.Equal(booster, offer.OfferBundledBooster);
    }

    /// <summary>
    /// The first game uses its free revive, then the tutorial count jumps to 3. The next game,
    /// started from Home, must again offer gems at 50 with no bundle, so the per-game revival count
    /// starts fresh.
    /// </summary>
    [Fact]
    public void NextGameOffersTheFirstRevivalPrice()
    {
        Pref.TutorialPlayed = true;
        Load("LevelCommonScene");
        GameOver(0);
        Send("BtnRevivalItemUse", "Press");
        Pref.tutorialRevivalCount = 3;
        Load("Home");
        Send("Intro", "BtnPlay_Clicked");
        EngineHost.Wait(2f);
        UnityEngine.Random.InitState(6);
        var offer = GameOver(2000000).CurrentRevivalObject;
        Assert.Equal(RevivalPriceType.IAP, offer.RevivalOfferPriceType);
        Assert.Equal(50, offer.RevivalIAPPrice);
        Assert.Null(offer.OfferBundledBooster);
    }

    /// <summary>
    /// Each row lists which of the six parts are active. The free offer shows txtUseFree and no
    /// close button. The price label is empty unless gems are charged. The booster icon has a
    /// sprite only after a revival, and the score label ends with the score.
    /// </summary>
    [Theory]
    [InlineData(0, false, 0, "txtUseFree pnlRevivalItemsExplanation_OnlyRevive", "")]
    [InlineData(1, false, 0, "btnCloseButton PnlRevivalButtonBuyRevival pnlRevivalItemsExplanation_OnlyRevive", "50")]
    [InlineData(2, true, 0, "btnCloseButton PnlRevivalButtonWatchAd pnlRevivalItemsExplanation_OnlyRevive", "")]
    [InlineData(3, false, 1, "btnCloseButton PnlRevivalButtonBuyRevival pnlRevivalItemsExplanation_ReviveBundle", "100")]
    public void PopupShowsTheOffer(int count, bool adLoaded, int revivalsUsed, string shown, string price)
    {
        if (adLoaded) AdsRequestHelper.Init(new AdsRequestHelper.AdsConfiguration());
        Load("LevelCommonScene");
        Pref.tutorialRevivalCount = count;
        GameData.SingleInstance.RevivalsUsedInThisGame = revivalsUsed;
        var r = GameOver(1234);
        // The array order fixes the order of names in the joined string compared with shown.
        var parts = new[] { r.btnCloseButton, r.txtUseFree, r.PnlRevivalButtonWatchAd, r.PnlRevivalButtonBuyRevival,
            r.pnlRevivalItemsExplanation_OnlyRevive, r.pnlRevivalItemsExplanation_ReviveBundle };
        Assert.Equal(shown, string.Join(" ", parts.Where(g => g.activeSelf).Select(g => g.name)));
        // The ?? "" lets a null label text match an empty expected price.
        Assert.Equal(price, r.TxtRevivalButtonPrice.GetComponent<Text>().text ?? "");
        Assert.Equal(revivalsUsed > 0, r.go_imgBoosterIcon.GetComponent<Image>().sprite != null);
        Assert.EndsWith("1234", r.txtScore.GetComponent<Text>().text);
    }

    [Fact]
    public void FreeReviveContinuesTheGameAndAdvancesTheTutorial()
    {
        // At count 0 the free revive continues the game, counts one revival in this game, saves a
        // count of 1 and hides the popup.
        Load("LevelCommonScene");
        var r = GameOver(0);
        Send("BtnRevivalItemUse", "Press");
        Assert.True(GameLogic.SingleInstance.isRevival);
        Assert.Equal(1, GameData.SingleInstance.RevivalsUsedInThisGame);
        Assert.Equal(1, IOManager.SingleInstance.LoadUserPref().tutorialRevivalCount);
        Assert.False(r.gameObject.activeSelf);
        Assert.True(Logged("Game continues"));
    }

    [Fact]
    public void GemReviveInTheTutorialChargesThePriceAndAdvancesTheTutorial()
    {
        Load("LevelCommonScene");
        // Exactly 50 gems cover the price of 50: 0 gems and a count of 2 are saved.
        Pref.tutorialRevivalCount = 1;
        Pref.Gems = 50;
        GameOver(0);
        Send("BtnRevivalItemUse", "Press");
        var saved = IOManager.SingleInstance.LoadUserPref();
        Assert.Equal(0, saved.Gems);
        Assert.Equal(2, saved.tutorialRevivalCount);
        Assert.True(GameLogic.SingleInstance.isRevival);
        Assert.True(Logged("gems -50 Revival"));
    }

    // Seed 0 rolls 6 and 7 of 1..8 (row 10000: video 5, gems 3): gems both times.
    [Fact]
    public void GameOverOffersTheScoreRollThenTheBundleAfterARevive()
    {
        // Trace: 150 gems minus 50 leaves 100. The second game over reuses r and offers the bundle
        // at 100, leaving 0 and one BlowingBrick, since no booster is unlocked.
        AdsRequestHelper.Init(new AdsRequestHelper.AdsConfiguration());
        Pref.TutorialPlayed = true;
        Load("LevelCommonScene");
        Pref.tutorialRevivalCount = 3;
        Pref.Gems = 150;
        UnityEngine.Random.InitState(0);
        var r = GameOver(12000);
        Assert.EndsWith("12000", r.txtScore.GetComponent<Text>().text);
        Assert.Equal("50", r.TxtRevivalButtonPrice.GetComponent<Text>().text);
        Send("BtnRevivalItemUse", "Press");
        Assert.Equal(100, IOManager.SingleInstance.LoadUserPref().Gems);
        GameOver(15000);
        Assert.True(r.pnlRevivalItemsExplanation_ReviveBundle.activeSelf);
        Send("BtnRevivalItemUse", "Press");
        Assert.Equal(0, IOManager.SingleInstance.LoadUserPref().Gems);
        Assert.Equal(1, GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(b => b.BoosterName == BoosterName.BlowingBrick).Count);
        Assert.True(Logged("gems -100 Revival"));
        Assert.False(r.gameObject.activeSelf);
    }

    [Fact]
    public void GemReviveWithoutEnoughGemsOpensTheShopAndChargesNothing()
    {
        Load("LevelCommonScene");
        Pref.tutorialRevivalCount = 1;
        // 49 is one short of the 50 price, so the shop opens instead. Gems, the tutorial count and
        // the revival state are unchanged, and the popup stays open.
        Pref.Gems = 49;
        var r = GameOver(0);
        Send("BtnRevivalItemUse", "Press");
        Assert.NotNull(GameObject.Find("pnlBuyGems"));
        Assert.Equal(49, Pref.Gems);
        Assert.Equal(1, Pref.tutorialRevivalCount);
        Assert.False(GameLogic.SingleInstance.isRevival);
        Assert.True(r.gameObject.activeSelf);
    }

    [Fact]
    public void VideoReviveRevivesWhenTheSdkRewards()
    {
        Load("LevelLoader");
        Pref.tutorialRevivalCount = 2;
        GameOver(0);
        Send("BtnRevivalItemUse", "Press");
        // At count 2 the revive waits for the rewarded video. The SDK's reward then revives the
        // game and saves a count of 3.
        Assert.True(Logged("startRewardVideoActivity(RevivalManager)"));
        Assert.True(GameLogic.SingleInstance.isRevival);
        Assert.Equal(3, IOManager.SingleInstance.LoadUserPref().tutorialRevivalCount);
        Assert.True(Logged("video VIDEO_IN_GAME_2 REWARDED"));
    }

    [Theory]
    [InlineData(1, false, 1, 2, 2)]
    [InlineData(2, true, 1, 0, 3)]
    [InlineData(3, false, 0, 1, 3)]
    public void CancelEndsTheGameAndCountsDeclinedGemOffers(int count, bool adLoaded, int declined, int declinedAfter, int countAfter)
    {
        if (adLoaded) AdsRequestHelper.Init(new AdsRequestHelper.AdsConfiguration());
        Load("LevelCommonScene");
        Pref.tutorialRevivalCount = count;
        Pref.cancelledGemRevivalCount = declined;
        GameOver(0);
        // Time is stopped first, so the final assert shows that cancelling resets timeScale to 1.
        Time.timeScale = 0;
        Send("RevivalManager", "CancelRevivalPopup");
        var saved = IOManager.SingleInstance.LoadUserPref();
        Assert.Equal(declinedAfter, saved.cancelledGemRevivalCount);
        Assert.Equal(countAfter, saved.tutorialRevivalCount);
        Assert.True(GameData.SingleInstance.GameOverActive);
        Assert.True(GameLogic.SingleInstance.levelOver);
        Assert.False(GameLogic.SingleInstance.isRevival);
        Assert.Equal(1f, Time.timeScale);
    }
}
