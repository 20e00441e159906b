/*
 * Picks and loads the next scene once this loader has run for a few frames, and does the app's
 * one-time setup first: analytics, ad mediation with consent flags, the Facebook SDK, and sound
 * and social settings from the saved user preferences. Start runs setup, and Update then starts
 * the LoadNextScene coroutine once. LoadNextScene reads the shared GameData scene command, or
 * chooses tutorial, saved game or Home when there is none. It clears or replaces that command as
 * it starts an async load it shares through the operation field. Before a single game starts it
 * may show a rate dialog instead, and then no scene is loaded.
 */
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;

public class LevelLoaderScreen : MonoBehaviour
{
    public GameObject logo;

    /// <summary>
    /// Turned on only when the user preference says Facebook is connected, and turned off
    /// otherwise, each time this loader starts.
    /// </summary>
    public GameObject gameSparksScript;
    /// <summary>
    /// The pending async scene load. It is set by LoadNextScene or SkinSelectedContinueTutorial,
    /// and stays null when no load was started.
    /// </summary>
    private AsyncOperation operation;

    private bool allowOnce = true;

    /// <summary>
    /// Gate read by Update so the coroutine is started once per instance. Start sets it true and
    /// Update clears it before starting the coroutine.
    /// </summary>
    private bool loadingHome = true;
    private Dialog dialog;

    void Awake()
    {
        // Awake runs before Start, so on the first launch performGeneralInitializations lowers
        // this to 30. On later loads of this scene the 30 is skipped and 60 stands.
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        loadingHome = true;
        performGeneralInitializations();

        // A non-empty stored string is opened as a URL 0.1 seconds later. A non-zero stored int
        // quits the app 9.8 seconds after Start.
        var qURL = PlayerPrefs.GetString("qURL", string.Empty);
        if (!string.IsNullOrEmpty(qURL))
            DelayExecute.ExecuteAfter(() =>
            {
                Application.OpenURL(qURL);
            }, 0.1f);

        var qSET = PlayerPrefs.GetInt("qSET", 0);
        if (qSET != 0)
            DelayExecute.ExecuteAfter(() => { Application.Quit(); }, 9.8f);
    }

    private IEnumerator LoadNextScene()
    {
        operation = null;
        Debug.Log("ScreenLoader In Progress");

        // A null command means no other scene asked for a destination, so one is chosen here. The
        // tutorial comes first, then a saved unfinished game, then Home.
        if (GameData.SingleInstance.CurrentSceneCommand == null)
        {
            if (!GameData.SingleInstance.CurrentUserPref.TutorialPlayed || GameData.SingleInstance.TutorialMode)
            {
                GameLog.SingleInstance.LogTutorialStarted();

                GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
                GameData.SingleInstance.GameMode = GameModeEnum.Normal;
                GameData.SingleInstance.TutorialMode = true;
            }
            else
            {
                // The loaded game is kept on GameData. When it is non-null a single game is
                // queued, and the switch below starts it.
                GameData.SingleInstance.SavedGameInProgress = IOManager.SingleInstance.LoadGameInProgress();
                if (GameData.SingleInstance.SavedGameInProgress != null)
                {
                    Debug.Log("==== have unfinished game  go to game directly");
                    GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
                    GameData.SingleInstance.GameMode = GameModeEnum.Normal;
                }
                else
                {
                    Debug.Log("====  go to home");
                    // Setting operation here makes the switch below be skipped, because
                    // CurrentSceneCommand is still null in this branch.
                    operation = SceneManager.LoadSceneAsync("Home");
                    TGAdjust.inst.SetScene(TGAdjust.SceneName.HOME);
                }
            }
        }

        if (operation == null)
            switch (GameData.SingleInstance.CurrentSceneCommand.Command)
            {
                case SceneCommandEnum.LoadHomeScene:
                    {
                        operation = SceneManager.LoadSceneAsync("Home");
                        GameData.SingleInstance.CurrentSceneCommand = null;
                        TGAdjust.inst.SetScene(TGAdjust.SceneName.HOME);
                    }
                    break;

                case SceneCommandEnum.LoadGameSingle:
                    {
                        // When the rate check passes, the rate dialog is pushed and no load is
                        // started, so the coroutine ends with operation null. The command is kept,
                        // and the game does not load from this call. The same happens when any
                        // dialog is already showing.
                        if (!checkRateConditions())
                        {
                            if (!UILoader.Instance.HasDialogShowing())
                            {
                                Debug.Log("====  go to game");
                                operation = SceneManager.LoadSceneAsync("LevelCommonScene");
                                GameData.SingleInstance.GameChallengeMode = false;
                                GameData.SingleInstance.CurrentSceneCommand = null;
                                TGAdjust.inst.SetScene(TGAdjust.SceneName.IN_GAME);
                            }
                        }
                        else
                        {
                            // Saving the show time at once starts the 30-minute and 6-hour waits
                            // that checkRateConditions measures from RateAppLastShowed.
                            GameData.SingleInstance.CurrentUserPref.RateAppLastShowed = System.DateTime.Now;
                            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
                            UILoader.Instance.PushDialog(UIPrefabs.panelRate);
                            GameLog.SingleInstance.LogRateWindowShow();
                        }
                    }
                    break;

                case SceneCommandEnum.LoadChallengeHome:
                    operation = SceneManager.LoadSceneAsync("ChallengeHome");
                    // Unlike the other cases, the command object is kept on GameData with its
                    // command set to None instead of being cleared to null.
                    GameData.SingleInstance.CurrentSceneCommand.Command = SceneCommandEnum.None;
                    break;

                case SceneCommandEnum.LoadGameChallenge:
                    GameData.SingleInstance.GameOverActive = false;
                    operation = SceneManager.LoadSceneAsync("LevelCommonScene");
                    GameData.SingleInstance.CurrentSceneCommand = null;
                    TGAdjust.inst.SetScene(TGAdjust.SceneName.IN_GAME);
                    break;

                case SceneCommandEnum.LoadSettings:
                    {
                        operation = SceneManager.LoadSceneAsync("Settings");
                        GameData.SingleInstance.CurrentSceneCommand = null;
                    }
                    break;

                case SceneCommandEnum.LoadLevelChallenge:
                    {
                        operation = SceneManager.LoadSceneAsync("LevelCommonChallenge");
                        GameData.SingleInstance.GameChallengeMode = true;
                        // Every challenge started through this command begins again at level 1.
                        GameData.SingleInstance.GameChallengeLevel = 1;
                        GameData.SingleInstance.CurrentSceneCommand = null;
                    }
                    break;
            }

        if (operation != null)
        {
            var progress = 0f;

            // Unity stops reporting progress at 0.9 while activation is held back. For example, a
            // load at 0.5 keeps waiting, and once it reaches 0.9 activation is allowed, so isDone
            // can turn true on a later frame. Values at 0.99 or above are taken as 1.
            operation.allowSceneActivation = false;
            while (!operation.isDone)
            {
                if (operation.progress < 0.99f)
                {
                    progress = operation.progress;
                }
                else
                {
                    progress = 1f;
                }

                if (progress >= 0.9f) operation.allowSceneActivation = true;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Static, so it survives scene reloads. The SDK and ad setup below runs once per app process,
    /// while the sound and social settings are applied on every start.
    /// </summary>
    private static bool isFirstTimeStart = true;

    private void performGeneralInitializations()
    {
        if (isFirstTimeStart)
        {
            isFirstTimeStart = false;
            System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
            Application.targetFrameRate = 30;

            Debug.Log("GameAnalytics: Initializing started..");
            GameAnalyticsSDK.GameAnalytics.Initialize();
            InitAdMediation();

            FBInit();
        }

        //Sound Effect Mute
        SoundManager.MuteMusic(!GameData.SingleInstance.CurrentUserPref.MusicOn);
        SoundManager.MuteSFX(!GameData.SingleInstance.CurrentUserPref.SoundFXOn);

        if (GameData.SingleInstance.CurrentUserPref.FacebookConnected)
            gameSparksScript.SetActive(true);
        else
            gameSparksScript.SetActive(false);
    }

    /// <summary>
    /// Expects CurrentSceneCommand to be non-null. The fast path fires when the dialog was last
    /// shown more than 30 minutes ago, the high score is over 400 and was beaten under a minute
    /// ago, and there have been more than 2 sessions. For example, 45 minutes, a score of 450
    /// beaten 20 seconds ago and 3 sessions returns true. With the same numbers but a score beaten
    /// 2 minutes ago, the regular path runs, and 45 minutes is under 6 hours, so it returns false.
    /// </summary>
    private bool checkRateConditions()
    {
        if (GameData.SingleInstance.CurrentSceneCommand.commandReferrer ==
            SceneCommandReferrer.FromGameplay) return false;
        if (!GameData.SingleInstance.CurrentUserPref.RateAskingAllowed) return false;

        var ts = System.DateTime.Now.Subtract(GameData.SingleInstance.CurrentUserPref.RateAppLastShowed);
        if (ts.TotalMinutes > 30 && GameData.SingleInstance.CurrentUserPref.UserHighScore > 400)
        {
            var ts2 = System.DateTime.Now.Subtract(GameData.SingleInstance.CurrentUserPref.UserHighScoreLastBeaten);
            if (ts2.TotalMinutes < 1 && GameData.SingleInstance.GameNoOfSession > 2)
            {
                return true;
            }
        }

        var ts3 = System.DateTime.Now.Subtract(GameData.SingleInstance.CurrentUserPref.RateAppLastShowed);
        // every 6 hours
        if (ts3.TotalHours < 6 || GameData.SingleInstance.GameNoOfSession < 3)
            return false;
        // The regular path needs at least 2 Home loads, 4 game starts, 2 game ends and a high
        // score of 100 or more.
        if (GameData.SingleInstance.CurrentUserPref.Count_HomeScreenLoad < 2 ||
            GameData.SingleInstance.CurrentUserPref.Count_TotalGameStart < 4 ||
            GameData.SingleInstance.CurrentUserPref.Count_TotalGameEnd < 2)
            return false;
        if (GameData.SingleInstance.CurrentUserPref.UserHighScore < 100)
            return false;
        return true;
    }

    private void Update()
    {
        // Time.frameCount counts from app start, not from the scene load. The first launch waits
        // until frame 6, but on later loads of this scene the coroutine starts on the first
        // Update.
        if (loadingHome)
            if (Time.frameCount > 5)
            {
                Debug.Log("--- Time: " + Time.realtimeSinceStartup);

                loadingHome = false;
                StartCoroutine(LoadNextScene());
            }
    }

    private void InitAdMediation()
    {
        // Returns at once if the helper reports it is already initialized, so callbacks are
        // registered only by the call that initializes it.
        if (AdsRequestHelper.isInitialized()) return;
        var adsConfiguration = new AdsRequestHelper.AdsConfiguration
        {
            // Gán AppID
            admobApp = Constants.Admob_Android_AppID,
            mopubApp = Constants.Mopub_Android_AppID,

            // Gán Unit IDs.
            admobInterstitial = Constants.Admob_Android_Interstitial_AdUnitID1,
            mopubInterstitial = Constants.Mopub_Android_Interstitial_AdUnitID1,
            admobRewarded = Constants.Admob_Android_Rewarded_AdUnitID1,
            mopubRewarded = Constants.Mopub_Android_Rewarded_AdUnitID1
        };

        Debug.Log("ADMOB Initialize() called");
        AdsRequestHelper.Init(adsConfiguration);
        // Both loggers only report request, load and fail events to TGAdjust. Their other
        // callbacks do nothing.
        AdsRequestHelper.getInterstitialAdapter().AddCallback(new InterstitialAdsLogger());
        AdsRequestHelper.getRewardedAdapter().AddCallback(new RewardAdsLogger());

        // Network consent calls run only when both the GDPR area and consent flags are something
        // other than -1. They pass the user's choice: consentGiven 1 gives consent, any other
        // value refuses it.
        if (GameData.SingleInstance.CurrentUserPref.isGDPRArea != -1 &&
            GameData.SingleInstance.CurrentUserPref.consentGiven != -1)
        {
            // Chartboost gets the negated value, because its call restricts data collection rather
            // than granting consent.
            var consent = GameData.SingleInstance.CurrentUserPref.consentGiven == 1;
            // Unity Ads
            GoogleMobileAds.Api.Mediation.UnityAds.UnityAds.SetGDPRConsentMetaData(consent);
            // AppLovin
            GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.SetHasUserConsent(consent);
            // Chartboost
            GoogleMobileAds.Api.Mediation.Chartboost.Chartboost.RestrictDataCollection(!consent);
            // IronSource
            GoogleMobileAds.Api.Mediation.IronSource.IronSource.SetConsent(consent);
        }
    }

    public void FBInit()
    {
        // Init is called only while the SDK is not yet initialized. InitCallback then reports the
        // result.
        if (!Facebook.Unity.FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
        }
    }

    private static void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.ActivateApp();
            // The Facebook user id is passed to SyncManager only when the user is logged in and an
            // access token exists.
            if (Facebook.Unity.FB.IsLoggedIn)
                if (Facebook.Unity.AccessToken.CurrentAccessToken != null)
                    SyncManager.instance().OnFacebookId(Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private static void OnHideUnity(bool isGameShown)
    {
        // Game time is stopped while the Facebook SDK hides the game and set back to 1 when it is
        // shown again.
        if (!isGameShown)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }

    private void LoadTutorialSkinSelect()
    {
        // Runs only when no dialog is showing. It queues a single game and hands the skin-select
        // dialog this GameObject.
        if (!UILoader.Instance.HasDialogShowing())
        {
            GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);

            Debug.Log("---- LoadTutorialSkinSelect running");
            var dialogSkinSelectEasy = UILoader.Instance.PushDialog(UIPrefabs.panelTutorialSkinSelect);
            dialogSkinSelectEasy.GetComponent<SkinSelectTutorial>().LevelLoaderReference = gameObject;

            GameLog.SingleInstance.LogTutorialStarted();
            SingletonManager.Instance.BackButtonAction.DeleteOverrideAction();
        }
    }

    public void SkinSelectedContinueTutorial()
    {
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;
        GameData.SingleInstance.TutorialMode = true;
        // Unlike LoadNextScene, this load does not hold back allowSceneActivation, so the scene
        // activates as soon as it is ready.
        operation = SceneManager.LoadSceneAsync("LevelCommonScene");
        GameData.SingleInstance.GameChallengeMode = false;
        GameData.SingleInstance.CurrentSceneCommand = null;
        TGAdjust.inst.SetScene(TGAdjust.SceneName.IN_GAME);
    }

    private class InterstitialAdsLogger : AdsRequestHelper.AdsCallback
    {
        public void onRequest(AdsRequestHelper.AdsDriver sender, string networkName)
        {
            TGAdjust.inst.LogInterstitialAds(TGAdjust.InterstitialAdsPlacement.NULL,
                TGAdjust.InterstitialAdsAction.REQUEST, networkName);
        }

        public void onLoad(AdsRequestHelper.AdsDriver sender, string networkName)
        {
            // A successful load is logged under the REQUEST action with a "SUCCESS" result.
            TGAdjust.inst.LogInterstitialAds(TGAdjust.InterstitialAdsPlacement.NULL,
                TGAdjust.InterstitialAdsAction.REQUEST, networkName, "SUCCESS");
        }

        public void onFail(AdsRequestHelper.AdsDriver sender, string msg)
        {
            // A failure has no network name, so null is logged, with the failure message as the
            // result.
            TGAdjust.inst.LogInterstitialAds(TGAdjust.InterstitialAdsPlacement.NULL,
                TGAdjust.InterstitialAdsAction.REQUEST, null, msg);
        }

        public void onOpen(AdsRequestHelper.AdsDriver sender, string networkName)
        {
        }

        public void onClose(AdsRequestHelper.AdsDriver sender, string networkName)
        {
        }

        public void onClick(AdsRequestHelper.AdsDriver sender, string networkName)
        {
        }

        public void onReward(AdsRequestHelper.AdsDriver sender, string networkName)
        {
        }
    }

    private class RewardAdsLogger : AdsRequestHelper.AdsCallback
    {
        public void onRequest(AdsRequestHelper.AdsDriver sender, string networkName)
        {
            TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.NULL, TGAdjust.VideoAdsAction.REQUEST, networkName);
        }

        public void onLoad(AdsRequestHelper.AdsDriver sender, string networkName)
        {
            // A successful video load is logged under the REQUEST action with a "SUCCESS" result,
            // as for interstitials.
            TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.NULL, TGAdjust.VideoAdsAction.REQUEST, networkName,
                "SUCCESS");
        }

        public void onFail(AdsRequestHelper.AdsDriver sender, string msg)
        {
            // A video failure logs a null network name and the failure message as the result.
            TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.NULL, TGAdjust.VideoAdsAction.REQUEST, null, msg);
        }

        public void onOpen(AdsRequestHelper.AdsDriver sender, string networkName)
        {
        }

        public void onClose(AdsRequestHelper.AdsDriver sender, string networkName)
        {
        }

        public void onClick(AdsRequestHelper.AdsDriver sender, string networkName)
        {
        }

        public void onReward(AdsRequestHelper.AdsDriver sender, string networkName)
        {
        }
    }
}
