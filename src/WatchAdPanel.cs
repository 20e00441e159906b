/*
 * Drives a rewarded-video panel: it shows whether a gem-for-ad reward is available, starts the ad,
 * and hands out gems when the ad reports a reward. Update refreshes the panel from the time stored
 * in WatchRewardedLastTime, and the panel stays locked for timeScale-independent 60 seconds after
 * each reward. A button click starts the video through an Android static call, and the ad
 * callbacks then pause the game, poll playback, grant gems and restore music and time scale. The
 * nullable rewardedVideoComplete flag is shared across these callbacks and tracks where the
 * current ad is in that sequence. A message box slides in for feedback and can be left up while
 * loading or hidden after a timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WatchAdPanel : MonoBehaviour {
	public GameObject pnlImgTvHolder;


    public GameObject messageBoxPanel;
    public GameObject messageBoxText;
	public GameObject pnlAdAvailable;
	public GameObject pnlAdNotAvailable;
	public GameObject txtRemainingTime;
	public GameObject imgDiamondObj;
	public GameObject imgHighlightObj;
	public Canvas canvasTopMenu;
	public GameObject imgNotificationIconForAds;




	public string MyLocation = "Home"; // "Home" or "InGameTopMenu"  
	private Text remainingTime;
	/// <summary>
	/// Update only refreshes the panel when this is triggered, so the initial IsTriggered = true in
	/// Start gives an immediate first refresh.
	/// </summary>
	public Every every1Sec;
	bool highlightTweenActive;
	/// <summary>
	/// Three states: null means no ad is in progress, false means an ad was requested or opened but
	/// not yet rewarded, and true means the reward arrived.
	/// </summary>
	bool? rewardedVideoComplete;
	int counter;
	/// <summary>
	/// Lock length after a reward; IsCountDownActive and PrintWatchAdTime both measure from
	/// WatchRewardedLastTime plus this value.
	/// </summary>
	int timeSpanBetweenRewardedInSeconds = 60;
	/// <summary>
	/// Lets the delayed text swaps from OfferRewardedAd write only while their offer is still on
	/// screen; hideMessage clears it.
	/// </summary>
	bool rewardedOfferTextOwnership;
	AdsRequestHelper.AdsAdapter rewardAd;
	Vector3 messageBoxPanelLocation;
	Coroutine hideMessageCoroutine;

	void Start () {
		every1Sec = new Every (1f);
		every1Sec.IsTriggered = true;
		remainingTime = txtRemainingTime.GetComponent<Text>();

		// Captured before the panel is hidden so every slide-in ends at this original spot, not
		// wherever a previous tween stopped.
		messageBoxPanelLocation = messageBoxPanel.GetComponent<RectTransform>().localPosition;
		messageBoxPanel.SetActive (false);

		rewardedVideoComplete = null;
	}

	void Update () {
		// The null check keeps updatePanel from reading preferences before they are loaded.
		if (every1Sec.IsTriggered && GameData.SingleInstance.CurrentUserPref != null) {
			updatePanel ();
		}
	}

	void updatePanel(){
		if (IsCountDownActive ()) {
			pnlAdNotAvailable.SetActive (true);
			pnlAdAvailable.SetActive (false);
			imgNotificationIconForAds.SetActive (false);
			PrintWatchAdTime ();

			// The flag keeps the looping highlight from being restarted or hidden again on every
			// refresh.
			if (highlightTweenActive) {
				deactivateHighlightTween ();
			}


		} else {
			pnlAdAvailable.SetActive (true);
			pnlAdNotAvailable.SetActive (false);
			imgNotificationIconForAds.SetActive (true);
			if (!highlightTweenActive) {
				activateHighlightTween ();
			}

		}
	}



	public void PrintWatchAdTime () {
		if (MyLocation == "InGameTopMenu") {
			// Remaining time is last reward plus 60 seconds minus now; for example, a reward 45
			// seconds ago shows 15 seconds.
			remainingTime.text = UtilitySlidey.ConvertTimeSpanToMinuteSecondsWithoutText (
				GameData.SingleInstance.CurrentUserPref.WatchRewardedLastTime.AddSeconds (timeSpanBetweenRewardedInSeconds).Subtract (System.DateTime.Now));
		
		} else {
			remainingTime.text = UtilitySlidey.ConvertTimeSpanToMinuteSeconds (
				GameData.SingleInstance.CurrentUserPref.WatchRewardedLastTime.AddSeconds (timeSpanBetweenRewardedInSeconds).Subtract (System.DateTime.Now));
		}
	}




	public bool IsCountDownActive () {
		bool isCountDownActive = false;

		// Elapsed time of exactly 60 seconds still counts as locked, because the comparison is
		// inclusive.
		if (System.DateTime.Now.Subtract (GameData.SingleInstance.CurrentUserPref.WatchRewardedLastTime) <=
			System.TimeSpan.FromSeconds (timeSpanBetweenRewardedInSeconds)) {
			isCountDownActive = true;

		}
		return isCountDownActive;
	}






	/// <summary>
	/// Loading messages stay up with a pulsing color until something hides them, while other
	/// messages hide themselves 3 seconds after the slide-in finishes.
	/// </summary>
	void setMessage (string message, bool loading) {
		hideMessage ();
		// An earlier message's hide timer would otherwise hide this one early.
		if (hideMessageCoroutine != null) StopCoroutine (hideMessageCoroutine);
		if (messageBoxPanel == null) {
			return;
		}

		messageBoxPanel.SetActive (true);

		// Stops the named pulse from a previous loading message and resets the color so a plain
		// message does not keep pulsing.
		iTween.StopByName (messageBoxPanel, "tween_adWatchPanelLoading");
		messageBoxPanel.GetComponent<Image> ().color = Color.white;

		messageBoxText.GetComponent<Text>().text = message;

		RectTransform rt = messageBoxPanel.GetComponent<RectTransform> ();
		Vector3 start = messageBoxPanelLocation;
		float offset = 30f;
		// Slides the panel in from 30 units right of its stored x back to that x over 2 seconds.
		iTween.ValueTo (messageBoxPanel, iTween.Hash (
			"from", start.x + offset,
			"to", start.x,
			"time", 2f,
			"easeType", iTween.EaseType.easeOutBack,
			"onupdate", (System.Action<object>)((newVal) => {
				
				rt.localPosition = new Vector3((float)newVal, start.y, start.z);
			}),
			"oncomplete", (System.Action<object>)((newVal) => {
				if (!loading) {
					hideMessageCoroutine = StartCoroutine (waitAndHideMessage ());
				}
			})
		));

		// The pulse loops between white and a second color, and it carries the name that the next
		// setMessage stops.
		if (loading) {
			Color darkback = new Color (1f, 0.8156863f, 0.20784314f) ;
			iTween.ValueTo (messageBoxPanel, iTween.Hash (
				"name", "tween_adWatchPanelLoading",
				"from", Color.white,
				"to", darkback,
				"time", 0.8f,
				"easeType", iTween.EaseType.easeInSine,
				"looptype", iTween.LoopType.pingPong,
				"onupdate", (System.Action<object>)((newVal) => {
					
					messageBoxPanel.GetComponent<Image> ().color = (Color) newVal;
				})
			));
		}
	}


	IEnumerator waitAndHideMessage () {
		yield return new WaitForSeconds (3f);
		hideMessage ();
	}


	void hideMessage () {
		rewardedOfferTextOwnership = false;
		if (messageBoxPanel != null) {
			messageBoxPanel.SetActive (false);
		}
    } 






	/// <summary>
	/// While locked, the click only shakes the TV holder and logs a busy press for the current
	/// placement; otherwise it starts the video.
	/// </summary>
	public void btn_ShowRewarded_Clicked () {
		Debug.Log ("WatchAdPanel btn_ShowRewarded_Clicked, rewardedVideoComplete: " + gameObject.name);
		if (IsCountDownActive ()) {
			iTween.ShakeRotation (pnlImgTvHolder, iTween.Hash (
				"z", 15f,
				"time", 1f,
				"easetype", iTween.EaseType.easeInOutCubic
			));

			if (MyLocation == "InGameTopMenu") {
				TGAdjust.inst.PressButton (TGAdjust.ButtonName.NOTRDY_WATCH_AD_IN_GAME_BUTTON, TGAdjust.ButtonResult.BUSY);
			} else {
				TGAdjust.inst.PressButton (TGAdjust.ButtonName.NOTRDY_WATCH_AD_BUTTON, TGAdjust.ButtonResult.BUSY);
			}

		} else {
			showRewarded ();
		}
    }




	/// <summary>
	/// Marks an ad as pending (false) so onLoad knows a show was asked for.
	/// </summary>
	void showRewarded(){
		Debug.Log("showRewarded turn music off and show rewarded video");
		SingletonManager.Instance.SoundTrigger.TurnMusicOff();
		rewardedVideoComplete = false;


		using (AndroidJavaClass sdk = new AndroidJavaClass("cn.m4399.game.SDKActivity"))
			sdk.CallStatic("startRewardVideoActivity", "WatcchPanel");
	}





	#region Ad Events
	public void onClose(AdsRequestHelper.AdsDriver sender, string networkName) // called after the user has actually seen the video ad 
	{
		Debug.Log ("WatchAdPanel OnAdClosed network: " + networkName);
		SingletonManager.Instance.SoundTrigger.SetMusicOn();
		Debug.Log ("OnAdClosed timescale = 1");
		Time.timeScale = 1;

		rewardedVideoComplete = null;

		TGAdjust.inst.LogVideoAds ((MyLocation == "InGameTopMenu") ? TGAdjust.VideoAdsPlacement.IN_GAME_BUTTON : TGAdjust.VideoAdsPlacement.HOME_BUTTON,
			                       TGAdjust.VideoAdsAction.CLOSE,
			                       networkName);

	} public void onOpen(AdsRequestHelper.AdsDriver sender, string networkName) {
		Debug.Log ("WatchAdPanel OnAdOpening adapter: " + networkName);
		// Pauses the game for the ad; checkRewardAdStatusAsync or onClose later restores timeScale
		// to 1.
		Time.timeScale = 0;
		rewardedVideoComplete = false;
		// The first status check runs 10 seconds later in unscaled time, since timeScale was just
		// set to 0.
		LeanTween.delayedCall (10f, checkRewardAdStatusAsync).setIgnoreTimeScale (true);

		TGAdjust.inst.LogVideoAds ((MyLocation == "InGameTopMenu") ? TGAdjust.VideoAdsPlacement.IN_GAME_BUTTON : TGAdjust.VideoAdsPlacement.HOME_BUTTON,
			TGAdjust.VideoAdsAction.IMPRESSION,
			networkName);

	} public void onReward(AdsRequestHelper.AdsDriver sender, string networkName) {
		Debug.Log ("WatchAdPanel OnAdRewarded adapter: " + networkName);
		hideMessage ();
		rewardedVideoComplete = true;
		// Random.Range with ints excludes the upper bound, so the reward is 6 to 12 gems.
		CongratulateAndGiveGems(Random.Range (6, 13));


	}
	public void onClick(AdsRequestHelper.AdsDriver sender, string networkName) // called when clicking the video (assuming clicks linking to play store)
	{
		TGAdjust.inst.LogVideoAds ((MyLocation == "InGameTopMenu") ? TGAdjust.VideoAdsPlacement.IN_GAME_BUTTON : TGAdjust.VideoAdsPlacement.HOME_BUTTON,
			TGAdjust.VideoAdsAction.CLICK,
			networkName);
	}
	#endregion Ad Events


    void CongratulateAndGiveGems(int howManyGems){
		Debug.Log ("CongratulateAndGiveGems");
		hideMessage ();
		// The localized text's "10" is replaced by the real count, for example 8 gives the same
		// sentence with 8.
		setMessage (MonoSingleton<LocalizationService>.Instance.GetTextByKey ("txt_Financial_AdSuccess").Replace("10", howManyGems.ToString()), false);

		SingletonManager.Instance.SoundTrigger.PlayGemsEarned();
		// Each flying diamond targets the world position of the scene object named imgBigDiamond.
		Vector3 dest = GameObject.Find ("imgBigDiamond").transform.position;
		for (int i = 0; i < howManyGems; i++) {
			GameObject copyDiamond = Instantiate (imgDiamondObj);
			copyDiamond.transform.SetParent (transform);
			copyDiamond.SetActive (true);

			float delay = Random.Range (0f, 0.3f);
			Vector3 source = new Vector3 (Random.Range (250f, 300f), Random.Range (100f, 0f), -1f);
			// In the top menu the diamonds start from a different local area, and the top canvas
			// is raised to sorting order 1, then reset to 0 after 5 seconds by a coroutine started
			// for each diamond.
			if (MyLocation == "InGameTopMenu") {
				source = new Vector3 (Random.Range (-80f, 80f), Random.Range (-10f, -60f), -1f);
				canvasTopMenu.sortingOrder = 1;
				StartCoroutine (WaitAndDeSortCanvas (5f));
			}
			copyDiamond.GetComponent<RectTransform> ().localPosition = source;
			copyDiamond.GetComponent<RectTransform> ().localScale = new Vector3(0.5f, 0.5f, 1f);
			iTween.MoveTo (copyDiamond, iTween.Hash (
				"x", dest.x,
				"y", dest.y,
				"delay", delay,
				"time", 1f,
				"easetype", iTween.EaseType.easeInSine
				));
			// Shrinks each copy from scale 0.5 to 0.3 in step with the 1-second move and destroys
			// it on completion.
			iTween.ValueTo (copyDiamond, iTween.Hash (
				"from", 0.5f,
				"to", 0.3f,
				"delay", delay,
				"time", 1f,
				"easetype", iTween.EaseType.easeInSine,
				"onstart", (System.Action<object>)((newVal) => {
					
				}),
				"onupdate", (System.Action<object>)((newVal) => {
					Vector3 newScale = new Vector3((float) newVal, (float) newVal, 1f);
					copyDiamond.transform.localScale = newScale;
				}),
				"oncomplete", (System.Action<object>)((newVal) => {
					Destroy(copyDiamond);
				})
				)); 
		}


		// Setting this starts the 60-second lock that updatePanel and IsCountDownActive read, and
		// the save right after persists it.
		GameData.SingleInstance.CurrentUserPref.WatchRewardedLastTime = System.DateTime.Now;
		if (MyLocation == "InGameTopMenu") {
			GameData.SingleInstance.CurrentUserPref.WatchRewardedInGame = true;
		}
		IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, false);

		FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase (howManyGems, GemEarnedSources.RewardedAdWatched);
		// Refreshes the gem display after 1.15 seconds, roughly when the 1-second diamond flights
		// with up to 0.3 seconds of delay have landed.
		StartCoroutine (WaitAndSaveGivenGems (1.15f, howManyGems));
	
    }

	IEnumerator WaitAndSaveGivenGems (float waitTime, int howManyGems) {
		yield return new WaitForSeconds (waitTime);

		GUIManager.SingleInstance.WriteBoostersGemsToGUI ();

	}




	IEnumerator WaitAndDeSortCanvas (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		canvasTopMenu.sortingOrder = 0;
	}



	void activateHighlightTween(){

		imgHighlightObj.SetActive (true);

		Vector3 start = imgHighlightObj.GetComponent<RectTransform>().localPosition;
		// Each activation restarts the highlight at local y 125 and then ping-pongs it to -100
		// every second, after a 0.5-second delay or a 20-second one in the top menu.
		start.y = 125f;
		imgHighlightObj.GetComponent<RectTransform>().localPosition = start;

		float delay = 0.5f;
		if (MyLocation == "InGameTopMenu") {
			delay = 20f;
		}

		iTween.MoveTo (imgHighlightObj, iTween.Hash (
			"name", "tween_WatchAdPanelHighlight",
			"y", -100f,
			"delay", delay,
			"time", 1f,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.pingPong,
			"islocal", true
		));

		highlightTweenActive = true;
	}


	/// <summary>
	/// Only hides the image and clears the flag, so the next availability runs
	/// activateHighlightTween again.
	/// </summary>
	void deactivateHighlightTween () {
		imgHighlightObj.SetActive (false);
		highlightTweenActive = false;
	}




	/// <summary>
	/// Offers ads only when the player has fewer than 80 gems and more than 3 game ends; for
	/// example, 50 gems with 3 game ends gives false.
	/// </summary>
	bool CheckRewardedSuggestConditions () {
		bool offerRewardedAds = false;

		if (GameData.SingleInstance.CurrentUserPref.Gems < 80) {
			offerRewardedAds = true;
		}
		if (GameData.SingleInstance.CurrentUserPref.Count_TotalGameEnd <= 3) {
			offerRewardedAds = false;
		}
		return offerRewardedAds;
	}


	void OfferRewardedAd () {
		string text = MonoSingleton<LocalizationService>.Instance.GetTextByKey ("txt_Financial_100Gems");
	
		setMessage (string.Empty, false);
		// Set after setMessage, because setMessage calls hideMessage, which clears ownership.
		rewardedOfferTextOwnership = true;
		for (int i = 0; i < 4; i++) {
			// Schedules four text swaps at 0, 1, 2 and 3 seconds, each showing a random amount
			// from 6 to 13 in place of "100".
			StartCoroutine (WaitAndChangeText (1f * i, text.Replace ("100", Random.Range (6, 14).ToString ()) + " ?"));
		}
	}


	IEnumerator WaitAndChangeText (float waitTime, string text) {
		Debug.Log ("waitTime" + waitTime + ", text:" + text);
		yield return new WaitForSeconds (waitTime);
		if (rewardedOfferTextOwnership) {
			messageBoxText.GetComponent<Text>().text = text;
		}
	}






	/// <summary>
	/// The adapter is obtained through DelayExecute.ExecuteAfter with a zero delay, so rewardAd
	/// stays null until that callback runs.
	/// </summary>
	void OnEnable () {
		DelayExecute.ExecuteAfter(() => {
			rewardAd = AdsRequestHelper.getRewardedAdapter();
			Debug.Log("ADMOB Video Register #1");
		}, 0f);
	}

	void OnDisable () {
		Debug.Log("ADMOB Video Unregister #1");
	}
	public void onRequest(AdsRequestHelper.AdsDriver sender, string networkName) {
	}
    //This method needs to be public
    public void onLoad(AdsRequestHelper.AdsDriver sender, string networkName) // called after the ad is successfully loaded from the server
	{
		// Ignores load events while the adapter is busy or not yet loaded.
		if (rewardAd.isBusy() || !rewardAd.isLoaded()) { return; }

		Debug.Log("WatchAdPanel OnVideoLoaded from WatchAdPanel: " + networkName);
		// Acts only when an ad is pending but not yet rewarded.
		if (rewardedVideoComplete != null && !rewardedVideoComplete.Value) {
			Debug.Log ("OnVideoReady turn music off and show rewarded video");
			SingletonManager.Instance.SoundTrigger.TurnMusicOff();
			hideMessage ();
		}
	}
    public void onFail(AdsRequestHelper.AdsDriver sender, string msg) {
        Debug.Log("WatchAdPanel OnVideoFailed from WatchAdPanel: " + msg);
	}





	/// <summary>
	/// Polls once a second in unscaled time while the ad plays, keeping music off; once playback
	/// stops it restores music and timeScale and clears the ad state.
	/// </summary>
	public void checkRewardAdStatusAsync () {
		Debug.Log ("WatchAdPanel adStatus : this.rewardAd null? " + (rewardAd == null).ToString());
		if (rewardAd != null && rewardAd.isPlaying()) {
			SingletonManager.Instance.SoundTrigger.TurnMusicOff();
			hideMessage ();
			LeanTween.delayedCall (1f, checkRewardAdStatusAsync).setIgnoreTimeScale (true);
		} else {
			SingletonManager.Instance.SoundTrigger.SetMusicOn();
			Time.timeScale = 1;
			rewardedVideoComplete = null;
		}
	}


	/// <summary>
	/// Forwards to onReward with a null sender, so the gem grant runs the same way for this entry
	/// point.
	/// </summary>
	public void onRewarded(string networkName) {
		Debug.Log ("WatchAdPanel YESS : " + networkName);
		onReward(null, networkName);
	}
}
