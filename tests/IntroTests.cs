/*
 * Drives the Home scene through the Intro object and its popups. Most tests save prefs with the
 * tutorial done, load Home and send button handlers by name. They then check the active scene, the
 * game mode, the saved prefs, the UI texts, which named objects are live, the log and the opened
 * URLs.
 */
using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IntroTests : GameTest
{
    /// <summary>
    /// Setup edits the current prefs before they are saved and Home loads, so the scene reads the
    /// edits; TutorialPlayed is set first because without it Home moves on to the tutorial, as the
    /// first test shows.
    /// </summary>
    static void Home(Action<UserPref> setup = null)
    {
        Pref.TutorialPlayed = true;
        setup?.Invoke(Pref);
        IOManager.SingleInstance.SaveUserPref(Pref);
        Load("Home");
    }

    static string Text(string name) { return Find<Text>(name).text; }

    [Fact]
    public void HomeSendsANewPlayerToTheTutorial()
    {
        // No prefs are saved here, and two seconds let Home pass straight on to the tutorial
        // level.
        Load("Home", 2f);
        Assert.Equal("LevelCommonScene", Scene);
        Assert.True(GameData.SingleInstance.TutorialMode);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void HomeStartsWithSavedScoresAndTheWelcomeGiftOrTheWelcomePack(int gamesStarted, bool gift)
    {
        // Trace: a temporary classic high score of 500 beats the saved 100, so Home keeps 500,
        // deletes the temporary key and shows it. One game started gives the welcome gift message;
        // none gives the welcome pack panel instead.
        PlayerPrefs.SetInt(Constants.PlayerPrefKey.TempHighScore_Classic, 500);
        Home(p => { p.UserHighScore = 100; p.ShamanRank = 4; p.Count_TotalGameStart = gamesStarted; });
        Assert.Equal("Home", Scene);
        Assert.Equal(500, Pref.UserHighScore);
        Assert.False(PlayerPrefs.HasKey(Constants.PlayerPrefKey.TempHighScore_Classic));
        Assert.Equal("Best Score: 500", Text("txtHighScore"));
        Assert.Equal("4", Text("txtRank"));
        Assert.Equal(1, Pref.Count_HomeScreenLoad);
        Assert.Equal(gift, GameObject.Find("CanvasGameMessageImage") != null);
        Assert.Equal(!gift, GameObject.Find("pnlWelcomePack") != null);
    }

    [Fact]
    public void TheWelcomeGiftGives60GemsWhenClosedWithTheBackKey()
    {
        Home(p => p.Count_TotalGameStart = 1);
        // The back key closes the gift, and the 2.5-second wait lets the reward finish before the
        // check for 60 gems, the gift flag and the removal of the cloned diamond image.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Wait(2.5f);
        Assert.Equal(60, Pref.Gems);
        Assert.True(Pref.WelcomeGiftGiven);
        Assert.Equal("60", Text("txtGems"));
        Assert.Null(GameObject.Find("CanvasGameMessageImage"));
        Assert.Null(GameObject.Find("imgDiamondObj(Clone)"));
    }

    [Fact]
    public void TheConsentPopupIsAcceptedWithItsButton()
    {
        Home(p => p.isGDPRArea = 1);
        // The policy popup's button carries this name; Press is the message the Button turns into
        // its click, which records consent and loads Home a second time.
        Send("BtnContinueAfterInterstitialFail", "Press");
        Assert.Equal(1, Pref.consentGiven);
        Assert.Equal(2, Pref.Count_HomeScreenLoad);
        Assert.Null(GameObject.Find("panelPolicyUpdate"));
    }

    [Theory]
    [InlineData("BtnPlay_Clicked", "LevelCommonScene", GameModeEnum.Normal)]
    [InlineData("BtnPlayWinter_Clicked", "LevelCommonScene", GameModeEnum.Normal)]
    [InlineData("BtnPlayTimeBased_Clicked", "LevelCommonScene", GameModeEnum.TimeBased)]
    [InlineData("BtnPlayMoveBased_Clicked", "LevelCommonScene", GameModeEnum.MoveBased)]
    [InlineData("BtnPlayTutorial_Clicked", "LevelCommonScene", GameModeEnum.Normal)]
    [InlineData("BtnPlayChallengeLevels_Clicked", "LevelCommonChallenge", GameModeEnum.Normal)]
    [InlineData("BtnChallenge_Clicked", "ChallengeHome", GameModeEnum.Normal)]
    [InlineData("BtnSettingsClicked", "Settings", GameModeEnum.Normal)]
    public void PlayButtonsGoThroughTheLoader(string button, string scene, GameModeEnum mode)
    {
        Home(p => p.WelcomeGiftGiven = true);
        // Send waits half a second, and the extra second lets the loader reach the target scene;
        // only the tutorial button sets tutorial mode and only the winter button marks the winter
        // theme as used.
        Send("Intro", button);
        EngineHost.Wait(1f);
        Assert.Equal(scene, Scene);
        Assert.Equal(mode, GameData.SingleInstance.GameMode);
        Assert.Equal(button == "BtnPlayTutorial_Clicked", GameData.SingleInstance.TutorialMode);
        Assert.Equal(button == "BtnPlayWinter_Clicked", Pref.winterThemeUsed);
    }

    [Theory]
    [InlineData(15, "winter")]
    [InlineData(5, "winter")]
    [InlineData(2, "")]
    public void TheWinterThemeOpensByRank(int rank, string theme)
    {
        // Ranks 15 and 5 open the winter home and rank 2 does not; the lock icon is scaled above 1
        // only when it is refused, and the normal-home button clears the theme in every case.
        Home(p => p.ShamanRank = rank);
        Send("Intro", "BtnGoToWinterHome_Clicked");
        Assert.Equal(theme, Pref.CurrentActiveTheme);
        Assert.Equal(theme == "winter", GameObject.Find("pnlHomeWinter") != null);
        Assert.Equal(theme == "winter", Logged("theme winter selected from HOME"));
        Assert.NotEqual(theme == "winter", Find<Transform>("imgLockIcon").localScale.x > 1f);
        Send("Intro", "BtnGoToNormalHome_Clicked");
        Assert.Equal("", Pref.CurrentActiveTheme);
        Assert.NotNull(GameObject.Find("pnlHomeClassic"));
    }

    [Fact]
    public void ContactMailIsEscapedWithoutPluses()
    {
        Home();
        Send("Intro", "ContactUs_Clicked");
        var mail = EngineHost.OpenedUrls.Last();
        // Spaces in the subject are encoded as %20, and no plus may appear anywhere in the link.
        Assert.StartsWith("mailto:support@example.com?subject=My%20FeedBack%20About%20", mail);
        Assert.DoesNotContain("+", mail);
    }

    [Theory]
    [InlineData(null, false, null)]
    [InlineData("network down", false, "Facebook login failed.\nnetwork down")]
    [InlineData(null, true, "Facebook login failed.\n{\"cancelled\":true}")]
    public void FacebookLoginConnectsOrShowsWhyNot(string error, bool cancelled, string message)
    {
        Home();
        // Cases: no error means a login; an error is shown under a fixed first line; a cancel
        // shows the cancelled result as JSON. Expected newlines become the platform's own, as the
        // dialog text uses them.
        FB.NextLoginError = error;
        FB.NextLoginCancelled = cancelled;
        Send("Intro", "btnFacebookLoginClicked");
        Assert.Equal(message == null, Pref.FacebookConnected);
        Assert.Equal(message != null, GameObject.Find("panelInfo") != null);
        if (message != null) Assert.Equal(message.Replace("\n", Environment.NewLine), Text("txtMessage"));
    }

    [Fact]
    public void MessagesShowOnceAndHide()
    {
        Home();
        Send("Intro", "ShowMessage", "one");
        // A second message while one is open is dropped, so one dialog remains and it still shows
        // the first text.
        Send("Intro", "ShowMessage", "two");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DialogInfo>());
        Assert.Equal("one", Text("txtMessage"));
        Send("Intro", "HideMessage");
        Assert.Null(GameObject.Find("panelInfo"));
        Send("Intro", "btn_PopupTest_Clicked");
        Assert.Equal("Test Popup\nSeems like it works huh?", Text("txtMessage"));
    }

    [Fact]
    public void RateInviteAndExitButtons()
    {
        Home();
        Send("Intro", "RateNow_Clicked");
        Assert.Contains(GameData.SingleInstance.GameRateUrlUnified, EngineHost.OpenedUrls);
        Send("Intro", "btn_InviteFriends_Clicked");
        Assert.True(Logged("FB.Mobile.AppInvite " + GameData.SingleInstance.GameRateUrlAndroid));
        // Cancelling the exit panel must not request a quit; only the quit button does.
        Send("Intro", "pnlExitCancel_Clicked");
        Assert.False(EngineHost.QuitRequested);
        Send("Intro", "pnlExitQuitGame_Clicked");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void TheMaskBalloonShowsAfterAWaitWhenTheShamanIsUnlocked()
    {
        Home(p => p.ShamanUnlockedInGame = true);
        // A fixed seed makes the random sequence repeat from run to run before the ten simulated
        // seconds are waited.
        UnityEngine.Random.InitState(2);
        Send("Intro", "ShowChangeMaskBaloon");
        EngineHost.Wait(10f);
        Assert.NotNull(GameObject.Find("imgBaloonChangeMask"));
        Send("Intro", "HideChangeMaskBaloon");
        Assert.Null(GameObject.Find("imgBaloonChangeMask"));
    }

    [Fact]
    public void GemsAreBoughtInTheShopOrAdded()
    {
        Home(p => p.WelcomeGiftGiven = true);
        Send("Intro", "btnBuyGem_Clicked");
        Assert.NotNull(Find<Purchaser>("pnlBuyGems"));
        Send("Intro", "AddGem");
        Assert.Equal(20000, Pref.Gems);
    }

    [Fact]
    public void ChangingTheLanguageReloadsHomeInIt()
    {
        Home();
        // The string argument selects the language; Home is reloaded (its second counted load) and
        // the score label comes out in German.
        Send("Intro", "ChangeLanguage", "German");
        Assert.Equal("Home", Scene);
        Assert.Equal(2, Pref.Count_HomeScreenLoad);
        Assert.Equal("Bestwert: 0", Text("txtHighScore"));
    }
}
