using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using GameSparks.Api;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using Facebook.MiniJSON;
using Facebook.Unity;

public class Intro : MonoBehaviour {

    public GameObject CanvasGameMessageImage;
    public GameObject pnlGameMessageImage;
    public GameObject btnContinueGameMessage;
    public GameObject txtLogo;
    public GameObject txtHighScore;
    public GameObject btnSendFeedback;
    public GameObject btnFbLogin;
    public GameObject prefabShaman;
    public GameObject prefabFox;
    public Every every5Seconds;
    Every every4_6Seconds;
    Every every1minute;
    public GameObject pnlGameMessageImageOverlay;
    public GameObject imgDiamondObj;
    Animation shamanAnim;
    public GameObject pnlXpRankCircle;
    public GameObject pnlExitGame;
    public GameObject imgBaloonChangeMask;
    GameObject pnlMessage = null;
    public GameObject CanvasHome;
    public GameObject imgTopLine;
    public GameObject imgPlusSign;
    public GameObject txtHealthAdvice1;
    public GameObject txtHealthAdvice2;
    private DailyReward dailyRewardGiven = null;
    private Vector3 chestInitialPosition;
    private bool consentPopupActive = false;
    
    private bool _authenticated;
    private bool _accountUpdated;
    private bool _welcomeGiftChecked;
    private bool _heyzapCalled;

    #region Start & Update

    void Start() {
        if ((float)Screen.height / Screen.width < 1.45f) {
            CanvasHome.GetComponent<CanvasScaler>().matchWidthOrHeight = .75f;
        }
        GameLog.SingleInstance.LogHomeScreenLoad();
        ManageHomeScreenWelcomeOffers();

        //gdpr
        CheckConsentForGDPR();

        UnityEngine.Debug.Log("home 1111");

        if (!GameData.SingleInstance.CurrentUserPref.TutorialPlayed || GameData.SingleInstance.TutorialMode) {
            GameLog.SingleInstance.LogTutorialStarted();

            GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
            GameData.SingleInstance.GameMode = GameModeEnum.Normal;
            GameData.SingleInstance.TutorialMode = true;
            SceneManager.LoadScene("LevelLoader");
        }
        else {
            GameData.SingleInstance.SavedGameInProgress = IOManager.SingleInstance.LoadGameInProgress();
            if (!consentPopupActive && GameData.SingleInstance.SavedGameInProgress != null) {
                GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
                GameData.SingleInstance.GameMode = GameModeEnum.Normal;
                SceneManager.LoadScene("LevelLoader");
            }else{
                SingletonManager.Instance.BackButtonAction.SetDefaultAction(() => {
                    #if UNITY_EDITOR
                    #elif UNITY_ANDROID || UNITY_IPHONE
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.altazo.slidey.UnityPlayerActivity");
                    unityPlayer.CallStatic("onBackPresseded");
                    #endif
                });
                GUIManager.SingleInstance.WriteBoostersGemsToGUI();
                SetupRankXpCircle();
                CheckSavedHighscore();
                UnityEngine.Debug.Log("Language  " + Application.systemLanguage);
                ChangeTheme();

                if(!ThemeOrganizerHome.hasShamanGhost) {
                    if(GameData.SingleInstance.CurrentUserPref.Count_TotalGameStart >= 1 && !GameData.SingleInstance.CurrentUserPref.WelcomeGiftGiven) {
                        GiveWelcomeGift();
                    }else {
                        UpSellDecisionMaker.SingleInstance.DecideToShowWelcomePackPopup_OnHomeScreen();
                    }
                }
                
                ManageIconsForPlatform();
            }
        }
    }

    private void ChangeTheme() {
        if(GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme != "winter") {
            prefabShaman.GetComponent<ShamanRanking>().SetForUI("intro");
            prefabShaman.GetComponent<ShamanRanking>().WearMask();
            InvokeRepeating("ManageAnim", 3.0f, 5.0f);
            shamanAnim = prefabShaman.GetComponent<Animation>();
            shamanAnim.Play("shamanExcited2");
            shamanAnim.Play("shamanExcited2", AnimationPlayMode.Queue);
            shamanAnim.Play("shamanExcited2", AnimationPlayMode.Queue);
        }
        txtHighScore.GetComponent<Text>().text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_BestScore") + ": " + ScoreManager.SingleInstance.GetHighScoreOfTheme();
    }

    void CheckSavedHighscore() {
        try {
            if (PlayerPrefs.HasKey(Constants.PlayerPrefKey.TempHighScore_Winter) 
                && GameData.SingleInstance.CurrentUserPref.UserHighScore_Winter < PlayerPrefs.GetInt(Constants.PlayerPrefKey.TempHighScore_Winter)) {
                GameData.SingleInstance.CurrentUserPref.UserHighScore_Winter = PlayerPrefs.GetInt(Constants.PlayerPrefKey.TempHighScore_Winter);
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
                PlayerPrefs.DeleteKey(Constants.PlayerPrefKey.TempHighScore_Winter);
            }
            if (PlayerPrefs.HasKey(Constants.PlayerPrefKey.TempHighScore_Classic)
                && GameData.SingleInstance.CurrentUserPref.UserHighScore < PlayerPrefs.GetInt(Constants.PlayerPrefKey.TempHighScore_Classic)) {
                GameData.SingleInstance.CurrentUserPref.UserHighScore = PlayerPrefs.GetInt(Constants.PlayerPrefKey.TempHighScore_Classic);
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
                PlayerPrefs.DeleteKey(Constants.PlayerPrefKey.TempHighScore_Classic);
            }
        }catch(Exception _ex) {
            Debug.LogException(_ex);
        }
    }


    void Update() {
    }

    #endregion

    void ManageAnim() {
        if(GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme == "winter") {
            return;
        }
        if (!prefabShaman.GetComponent<Animation>().isPlaying) {
            int magicNumber = UnityEngine.Random.Range(0, 3);
            if (magicNumber == 0 || magicNumber == 1) {
                return;
            }
            else {
                shamanAnim.Play("shamanExcited2");
                shamanAnim.Play("shamanExcited2", AnimationPlayMode.Queue);
                if (UnityEngine.Random.Range(0, 2) == 1)
                    shamanAnim.Play("shamanExcited2", AnimationPlayMode.Queue);
            }
        }
    }

    #region Menu Buttons

    public void BtnPlay_Clicked() {
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("ScheduleNotifications");
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;
        SceneManager.LoadScene("LevelLoader");
        TGAdjust.inst.SetPlayButtonLocation(TGAdjust.PlayButtonLocation.HOME);
    }

    public void BtnPlayWinter_Clicked() {
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("ScheduleNotifications");
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;

        if (!GameData.SingleInstance.CurrentUserPref.winterThemeUsed) {
            GameData.SingleInstance.CurrentUserPref.winterThemeUsed = true;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }

        SceneManager.LoadScene("LevelLoader");
        TGAdjust.inst.SetPlayButtonLocation(TGAdjust.PlayButtonLocation.HOME);
    }

    public void BtnGoToWinterHome_Clicked()
    {
        if (GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility == 0)
        {
            if (GameData.SingleInstance.CurrentUserPref.ShamanRank < 3)
            {
                GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility = 1;
            }
            else
            {
                GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility = 2;
            }
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }

        if (GameData.SingleInstance.CurrentUserPref.ShamanRank >= 15 || GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility == 2) {
            GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme = "winter";
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
                
            GameData.SingleInstance.CurrentChallengeData = null;
            GetComponent<ThemeOrganizerHome>().ChangeTheme();
            ChangeTheme();

            TGAdjust.inst.LogThemeSelected(TGAdjust.ThemeSelectionButton.HOME, "winter");
        } else {
            LeanTween.scale(SingletonManager.Instance.ThemeOrganizerHome.imgLockIcon, new Vector3(1.6f, 1.6f, 0), 1f).setLoopPingPong(1);
            iTween.ShakeRotation(SingletonManager.Instance.ThemeOrganizerHome.imgLockIcon, iTween.Hash("z", 30f, "time", 2.0f));
        }
    }

    public void BtnGoToNormalHome_Clicked()
    {
        GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme = string.Empty;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);

        GameData.SingleInstance.CurrentChallengeData = null;
        GetComponent<ThemeOrganizerHome>().ChangeTheme();
        ChangeTheme();

        TGAdjust.inst.LogThemeSelected(TGAdjust.ThemeSelectionButton.HOME, "shaman");
    }

    public void BtnPlayTimeBased_Clicked() {
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("ScheduleNotifications");
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.TimeBased;
        SceneManager.LoadScene("LevelLoader");
    }

    public void BtnPlayMoveBased_Clicked() {
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.MoveBased;
        SceneManager.LoadScene("LevelLoader");
    }

    public void BtnPlayChallengeLevels_Clicked() {
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadLevelChallenge);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;
        SceneManager.LoadScene("LevelLoader");
    }

    public void BtnChallenge_Clicked() {
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadChallengeHome);
        SceneManager.LoadScene("LevelLoader");
    }

    public void BtnSettingsClicked() {
        GameData.SingleInstance.RedirectedFrom = "Home";
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadSettings);
        SceneManager.LoadScene("LevelLoader");
        TGAdjust.inst.LogSetting("Home");
    }
    
    public void BtnPlayTutorial_Clicked() {
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.TutorialMode = true;
        SceneManager.LoadScene("LevelLoader");
    }

    public void GiveWelcomeGift() {
        ShowWelcomeGift();
    }

    #endregion

    #region Gift Popup Related
    public void ShowWelcomeGift() {
        CanvasGameMessageImage.SetActive(true);

        pnlGameMessageImage.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        iTween.ScaleTo(pnlGameMessageImage, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        SingletonManager.Instance.BackButtonAction.SetOverrideAction(()=> {
            HideWelcomeGift();
        });
    }

    public void HideWelcomeGift() {
        SingletonManager.Instance.BackButtonAction.DeleteOverrideAction();
        List<GameObject> diamondList = new List<GameObject>();
        Vector3 targetPos = GameObject.Find("imgBigDiamond").transform.position;

        for (int i = 0; i < 20; i++) {
            GameObject diamond = Instantiate(imgDiamondObj);
            diamond.transform.SetParent(pnlGameMessageImageOverlay.transform);
            diamond.SetActive(true);
            float delayTime = UnityEngine.Random.Range(0f, 0.3f);

            diamond.GetComponent<RectTransform>().localPosition = new Vector3(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(100f, 0f), -1f);
            diamond.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1f);

            iTween.MoveTo(diamond, iTween.Hash("x", targetPos.x, "y", targetPos.y, "delay", delayTime, "time", 1f, "easetype", iTween.EaseType.easeInSine));
            iTween.ScaleTo(diamond, iTween.Hash("x", 0.4f, "y", 0.4f, "delay", delayTime, "time", 1f, "easetype", iTween.EaseType.easeInBack));

            diamondList.Add(diamond);
        }
        iTween.ValueTo(pnlGameMessageImageOverlay, iTween.Hash("from", 0, "to", 0, "delay", 1f, "time", 0.8f,
        "onstart", (System.Action<object>)((newVal) => {
            SingletonManager.Instance.SoundTrigger.PlayGemsEarned();
            FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(60, GemEarnedSources.WelcomeGift);
            GameData.SingleInstance.CurrentUserPref.WelcomeGiftGiven = true;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();

        }), "onupdate", (System.Action<object>)((newVal) => {

        }), "oncomplete", (System.Action<object>)((newVal) => {
            foreach (GameObject diamond in diamondList) {
                Destroy(diamond);
            }
            CanvasGameMessageImage.SetActive(false);
            pnlGameMessageImage.SetActive(true);
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();
        })));

        iTween.ValueTo(pnlGameMessageImage, iTween.Hash("from", 1f, "to", 0.5f, "time", 0.3f, "onupdate", (System.Action<object>)((newVal) => {
            pnlGameMessageImage.GetComponent<RectTransform>().localScale = new Vector3((float)newVal, (float)newVal, 0f);
        }), "oncomplete", (System.Action<object>)((newVal) => {
            pnlGameMessageImage.SetActive(false);
        })));
    }
    #endregion Gift Popup Related

    public void ContactUs_Clicked() {
        string email = GameData.SingleInstance.ContactEmailAddress;
        string subject = MyEscapeURL("My FeedBack About Slidey");
        string body = MyEscapeURL("Dear Altazo Games, \r\nWhat I like about Slidey :\r\n\r\nWhat I don't like about Slidey :\r\n\r\n\r\n\r\n\r\n\r\n" + GameData.SingleInstance.CurrentUserGSId);
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL(string url) {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    #region Facebook stuff

    public void LoadIfFBLoggedIn() {
    }

    public void btnFacebookLoginClicked() {
        List<string> permission = new List<string>();
        permission.Add("public_profile");
        permission.Add("email");
        permission.Add("user_friends");

        FB.LogInWithReadPermissions(permission, FacebookLoginResult);
    }

    private void FacebookLoginResult(ILoginResult result) {
        Debug.Log("FacebookLoginResult : " + result.RawResult);
        if (result == null) {
            ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_FacebookLoginFailed"));
            return;
        }

        if (!string.IsNullOrEmpty(result.Error)) {
            ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_FacebookLoginFailed") + Environment.NewLine + result.Error);
        }
        else if (result.Cancelled) {
            ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_FacebookLoginFailed") + Environment.NewLine + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult)) {

            GameData.SingleInstance.CurrentUserPref.FacebookConnected = true;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }
        else {
            ShowMessage(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_FacebookLoginFailed"));
        }
    }

    void GetFriends(ILoginResult fbResult) {
        FB.API("/me/friends", HttpMethod.GET, GetFriendsCallBack);
    }

    void GetFriendsCallBack(IGraphResult result) {
        Dictionary<string, object> dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
        object friends;
        List<object> friendEntries = new List<object>();
        List<SocialLeaderBoardItem> friendList = new List<SocialLeaderBoardItem>();
        if (dict.TryGetValue("friends", out friends)) {
            friendEntries = (List<object>)(((Dictionary<string, object>)friends)["data"]);
            for (int i = 0; i < friendEntries.Count; i++) {
                SocialLeaderBoardItem newFriendItem = new SocialLeaderBoardItem();
                Dictionary<string, object> tmpfrienditem = (Dictionary<string, object>)friendEntries[i];
                newFriendItem.fbID = ((string)tmpfrienditem["id"]);
                newFriendItem.name = (string)tmpfrienditem["first_name"];
                friendList.Add(newFriendItem);
            }
        }
        GameData.SingleInstance.friendsList = friendList;
    }

    void GetPublicProfile() {
        FB.API("/me", HttpMethod.GET, GetMyProfileCallBack);
    }

    void GetMyProfileCallBack(IGraphResult result) {
        var dict = Json.Deserialize(result.RawResult) as Dictionary<string,object>;
        GameData.SingleInstance.CurrentUserGSName = (string)dict["name"];
        GameData.SingleInstance.CurrentUserGSFacebookId = (string)dict["id"];
        GameData.SingleInstance.CurrentUserPref.UserFacebookId = (string)dict["id"];
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
    }

    public void btn_InviteFriends_Clicked() {
        string url = GameData.SingleInstance.GameRateUrlAndroid;

        Uri urlObj = new Uri(url);
        FB.Mobile.AppInvite(urlObj, null, InviteFriendsCallback);
    }

    public void InviteFriendsCallback(IAppInviteResult inviteResult) {
    }

    #endregion

    #region showMessage

    public void ShowMessage(string message) {
        if (pnlMessage == null) {
            pnlMessage = UILoader.Instance.PushDialog(UIPrefabs.panelInfo);
            DialogInfo d = pnlMessage.GetComponent<DialogInfo>();
            d.animationType = Dialog.AnimationType.None;
            d.SetOnHideCompleteAction(() =>
            {
                pnlMessage = null;
            });
            d.SetText(message);
        }
    }

    public void HideMessage() {
        if (pnlMessage != null) {
            pnlMessage.GetComponent<Dialog>().HideAndCleanUp();
            pnlMessage = null;
        }
    }

    #endregion

    public void btn_PopupTest_Clicked() {
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("ShowNativePopup", "Test Popup _Seems like it works huh? ");
    }

    public void SetupRankXpCircle() {
        pnlXpRankCircle.GetComponent<XPRankCircle>().InitiateHome(0, GameData.SingleInstance.CurrentUserPref.CurrentXP, GameData.SingleInstance.CurrentUserPref.ShamanRank,
            GameData.SingleInstance.CurrentUserPref.CurrentXP, true);
    }

    public void RateNow_Clicked() {
        Application.OpenURL(GameData.SingleInstance.GameRateUrlUnified);
    }

    public void pnlExitCancel_Clicked() {
        pnlExitGame.SetActive(false);
    }

    public void pnlExitQuitGame_Clicked() {
        Application.Quit();
    }

    public void ShowChangeMaskBaloon() {
        if(GameData.SingleInstance.CurrentUserPref.ShamanUnlockedInGame && UnityEngine.Random.Range(0, 2) == 1) {
            StartCoroutine(WaitAndShowBaloon(UnityEngine.Random.Range(5f, 10f)));
        }
    }

    IEnumerator WaitAndShowBaloon(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        imgBaloonChangeMask.SetActive(true);
        imgBaloonChangeMask.transform.localScale = new Vector3(.8f, .5f, 1f);
        iTween.ScaleTo(imgBaloonChangeMask.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
    }

    public void HideChangeMaskBaloon() {
        imgBaloonChangeMask.SetActive(false);
    }

    public void btnBuyGem_Clicked() {
        SingletonManager.Instance.CanvasManager.ShowBuyGemModal("Home");
    }

    public void ManageHomeScreenWelcomeOffers() {
    }

    public void AddGem() {
        FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(20000, GemEarnedSources.WelcomeGift);
    }

    public void ChangeLanguage(string language) {
        MonoSingleton<LocalizationService>.Instance.Localization = language;
        SceneManager.LoadScene("Home");

        if(TGAdjust.inst != null) {
            TGAdjust.inst.SetScene(TGAdjust.SceneName.HOME);
        }
    }
    void InitGameAnalytics() {
        UnityEngine.Debug.Log("GameAnalytics: Initializing started..");
        GameAnalyticsSDK.GameAnalytics.Initialize();
    }

    void CheckConsentForGDPR() {
        if(GameData.SingleInstance.CurrentUserPref.isGDPRArea == 1 && GameData.SingleInstance.CurrentUserPref.consentGiven == -1) {
            var go = UILoader.Instance.PushDialog(UIPrefabs.panelPolicyUpdate);

            go.transform.Find("pnlPopupBackground/BtnContinueAfterInterstitialFail").gameObject.GetComponent<Button>().onClick.AddListener(btn_AcceptConsentClicked);

            consentPopupActive = true;
        }

    }

    public void btn_AcceptConsentClicked() {
        consentPopupActive = false;

        GameData.SingleInstance.CurrentUserPref.consentGiven = 1;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        SceneManager.LoadScene("Home");

        if(TGAdjust.inst != null) {
            TGAdjust.inst.SetScene(TGAdjust.SceneName.HOME);
        }

    }








    #region UniversalManagers

    public void ManageAndroidLeaderboardConnectedStatus(bool connected) {
    }


    public void ManageIconsForPlatform() {
        ManageAndroidLeaderboardConnectedStatus(UM_GameServiceManager.Instance.IsConnected);
    }
    #endregion
}
