/*
 * Checks where the LevelLoader scene sends the player and what it sets up on the way, driven
 * through the GameTest helpers. Each test first seeds Pref or GameData.SingleInstance state, then
 * loads "LevelLoader", then checks the current Scene and the resulting flags. The cases cover a
 * new user, the SDK start-up with GDPR consent and stored commands, each SceneCommandEnum route,
 * resuming a saved game, the rate dialog rules, the Facebook id, and the skin-select tutorial. The
 * loader reads whatever state exists when it starts, so every setup step must come before the
 * load.
 */
using System;
using Facebook.Unity;
using GoogleMobileAds.Api.Mediation.UnityAds;
using UnityEngine;
using Xunit;

public class LoaderTests : GameTest
{
    [Fact]
    public void NewUserIsSentToTheTutorialGame()
    {
        // No prefs are seeded here, unlike the tests below that set TutorialPlayed, so the loader
        // treats this as a user who has not played the tutorial.
        Load("LevelLoader");
        Assert.Equal("LevelCommonScene", Scene);
        Assert.True(GameData.SingleInstance.TutorialMode);
    }

    /// <summary>
    /// isGDPRArea is pinned to 1 below, so the consent value decides what reaches Unity Ads: -1
    /// sends nothing (null), 0 sends false and 1 sends true.
    /// </summary>
    [Theory]
    [InlineData(-1, null)]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void FirstStartInitialisesTheSdksAndRunsTheStoredCommands(int consent, bool? consentSent)
    {
        Pref.isGDPRArea = 1;
        Pref.consentGiven = consent;
        Pref.MusicOn = false;
        Pref.FacebookConnected = true;
        // The stored qURL and qSET commands must open that URL soon after start-up. Quit must not
        // be requested at 0.2 seconds but must be requested after 10 more seconds.
        PlayerPrefs.SetString("qURL", "https://example.com/q");
        PlayerPrefs.SetInt("qSET", 1);
        // The scene is loaded directly and run for exactly two frames, so the first asserts see
        // the state after start-up and before any timed waits.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LevelLoader");
        EngineHost.RunFrames(2);
        Assert.True(GameObject.Find("gameSparksScript").activeSelf);
        // MusicOn set to false mutes only the music; sound effects stay on.
        Assert.True(SoundManager.IsMusicMuted);
        Assert.False(SoundManager.IsSFXMuted);
        Assert.True(FB.IsInitialized);
        Assert.True(AdsRequestHelper.isInitialized());
        Assert.Equal(consentSent, UnityAds.GDPRConsentMetaData);
        EngineHost.Wait(0.2f);
        Assert.True(Logged("interstitial NULL REQUEST network admob result SUCCESS"));
        Assert.True(Logged("video NULL REQUEST network admob result SUCCESS"));
        Assert.Contains("https://example.com/q", EngineHost.OpenedUrls);
        Assert.False(EngineHost.QuitRequested);
        EngineHost.Wait(10f);
        Assert.True(EngineHost.QuitRequested);
    }

    /// <summary>
    /// Each command maps to its target scene. Only LoadLevelChallenge also turns on
    /// GameChallengeMode, which is why the last assert compares that flag against the command.
    /// </summary>
    [Theory]
    [InlineData(SceneCommandEnum.LoadHomeScene, "Home")]
    [InlineData(SceneCommandEnum.LoadChallengeHome, "ChallengeHome")]
    [InlineData(SceneCommandEnum.LoadGameChallenge, "LevelCommonScene")]
    [InlineData(SceneCommandEnum.LoadSettings, "Settings")]
    [InlineData(SceneCommandEnum.LoadLevelChallenge, "LevelCommonChallenge")]
    [InlineData(SceneCommandEnum.LoadGameSingle, "LevelCommonScene")]
    public void TheLoaderRoutesEachSceneCommand(SceneCommandEnum command, string scene)
    {
        // TutorialPlayed is set so the first-time tutorial route does not take over from the
        // queued command.
        Pref.TutorialPlayed = true;
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(command);
        Load("LevelLoader", 0.3f);
        Assert.Equal(scene, Scene);
        Assert.Equal(command == SceneCommandEnum.LoadLevelChallenge, GameData.SingleInstance.GameChallengeMode);
    }

    [Fact]
    public void ASavedGameInProgressIsResumed()
    {
        Pref.TutorialPlayed = true;
        // Any GameInProgress.xml in persistentDataPath, even the minimal "<game/>", makes the
        // loader resume in LevelCommonScene with tutorial mode off.
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "GameInProgress.xml"), "<game/>");
        Load("LevelLoader");
        Assert.Equal("LevelCommonScene", Scene);
        Assert.False(GameData.SingleInstance.TutorialMode);
    }

    /// <summary>
    /// "fast" means a high score of 450 beaten 20 seconds ago. "slow" means a score of 100 with 2
    /// home loads, 4 starts and 2 game ends. The dialog is withheld for a FromGameplay referrer,
    /// for only 1 game end, for a last showing one hour ago rather than one day ago, and when
    /// RateAskingAllowed is false.
    /// </summary>
    [Theory]
    [InlineData("fast", SceneCommandReferrer.None, true)]
    [InlineData("fast", SceneCommandReferrer.FromGameplay, false)]
    [InlineData("slow", SceneCommandReferrer.None, true)]
    [InlineData("slow, too few game ends", SceneCommandReferrer.None, false)]
    [InlineData("slow, shown an hour ago", SceneCommandReferrer.None, false)]
    [InlineData("slow, asking off", SceneCommandReferrer.None, false)]
    public void TheRateDialogRules(string when, SceneCommandReferrer referrer, bool shown)
    {
        Pref.TutorialPlayed = true;
        Pref.Count_Session = 5;
        Pref.RateAppLastShowed = when.Contains("an hour ago") ? DateTime.Now.AddHours(-1) : DateTime.Now.AddDays(-1);
        Pref.RateAskingAllowed = !when.Contains("asking off");
        if (when.StartsWith("fast")) {
            Pref.UserHighScore = 450;
            Pref.UserHighScoreLastBeaten = DateTime.Now.AddSeconds(-20);
        } else {
            Pref.UserHighScore = 100;
            Pref.Count_HomeScreenLoad = 2;
            Pref.Count_TotalGameStart = 4;
            Pref.Count_TotalGameEnd = when.Contains("too few") ? 1 : 2;
        }
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle, referrer);
        Load("LevelLoader");
        // When the dialog is shown, the loader stays on LevelLoader and RateAppLastShowed is reset
        // to within 5 seconds of now. Otherwise the loader goes straight to the game.
        Assert.Equal(shown, GameObject.Find("panelRate") != null);
        Assert.Equal(shown ? "LevelLoader" : "LevelCommonScene", Scene);
        Assert.Equal(shown, (DateTime.Now - Pref.RateAppLastShowed).TotalSeconds < 5);
        // Pressing btnLater and waiting 2 seconds lets the shown rows reach LevelCommonScene too,
        // so the final assert holds for every row.
        if (shown) { Send("btnLater", "Press"); EngineHost.Wait(2f); }
        Assert.Equal("LevelCommonScene", Scene);
    }

    [Fact]
    public void ALoggedInFacebookUserIdIsRememberedAtInit()
    {
        // Logging in before the load gives the loader an access token. The loader copies the
        // token's user id into Pref and into GameData.
        FB.LogInWithReadPermissions(new[] { "public_profile" }, null);
        Load("LevelLoader");
        Assert.Equal(AccessToken.CurrentAccessToken.UserId, Pref.UserFacebookId);
        Assert.Equal(Pref.UserFacebookId, GameData.SingleInstance.CurrentUserGSFacebookId);
    }

    [Fact]
    public void TheSkinSelectTutorialContinuesToTheTutorialGame()
    {
        Pref.TutorialPlayed = true;
        // The scene runs one frame before LoadTutorialSkinSelect is sent. The skin select keeps
        // the player in LevelLoader until btnContinue, which then starts the tutorial game even
        // though TutorialPlayed is true.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LevelLoader");
        EngineHost.RunFrame();
        Send("LevelLoader", "LoadTutorialSkinSelect");
        Assert.Equal("LevelLoader", Scene);
        Send("btnContinue", "Press");
        Assert.Equal("LevelCommonScene", Scene);
        Assert.True(GameData.SingleInstance.TutorialMode);
    }
}
