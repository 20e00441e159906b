/*
 * Drives the revival dialog shown when a game ends. It picks one offer (a free revive, a gem
 * purchase or a rewarded video), sets the popup's panels and its single use button to match, and
 * carries out the revive once the offer is taken. GetRevivalOfferObject chooses the offer from the
 * tutorial counter, the count of declined gem offers, whether a rewarded ad is loaded, and a
 * weighted random draw keyed by the current score. SetupRevivalPopup must run before any click
 * handler, because they all read CurrentRevivalObject. The free, gem and rewarded paths each end
 * in DoReviveOperation, which clears the offer through HideRevivalPopup, while
 * rewardedVideoComplete tracks whether a requested video has opened yet.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using UnityEngine.UI;

public class RevivalManager : Dialog
{
	/// <summary>
	/// Gem prices. The first applies to the tutorial gem offers and to the first revival of a game;
	/// the second applies once a revival was already used in the same game, and that offer also
	/// bundles a booster.
	/// </summary>
	private int FirstTimeRevivalPurchasePrice = 50;
	private int SecondTimeInGameIAPPurchasePrice = 100;

	public GameObject pnlRevivalItemsExplanation_OnlyRevive;
	public GameObject pnlRevivalItemsExplanation_ReviveBundle;
	public GameObject BtnRevivalItemUse;
	public GameObject txtUseFree;

	public GameObject PnlRevivalButtonWatchAd;
	public GameObject PnlRevivalButtonBuyRevival;
	public GameObject TxtRevivalButtonPrice;

	public RevivalObject CurrentRevivalObject;

	public GameObject txtMessageForRewarded;
	public GameObject btnCloseButton;

	public GameObject txtScore;

	public GameObject go_imgBoosterIcon;

	// AdMob adapters
	public AdsRequestHelper.AdsAdapter rewardAd;

	/// <summary>
	/// Holds three states. It is null when no video is pending, and false from the moment
	/// showRewarded requests one until onOpen, onClose, onReward or the status check clears it.
	/// </summary>
	bool? rewardedVideoComplete = null;

  /// <summary>
  /// Keyed by a minimum score. Each row holds the two weights that are read as RewardedWeight and
  /// IapWeight, and the loop in GetRevivalOfferObject uses the row with the largest key not above
  /// the current score.
  /// </summary>
  private SortedList<int, RevivalProb> revivalProbabilityMap = new SortedList<int, RevivalProb>() {
        { 0, new RevivalProb(5, 0) },
        { 500, new RevivalProb(5, 0) },
        { 3000, new RevivalProb(5, 0) },
        { 5000, new RevivalProb(5, 1) },
        { 10000, new RevivalProb(5, 3) },
        { 20000, new RevivalProb(5, 5) },
        { 30000, new RevivalProb(5, 8) },
        { 50000, new RevivalProb(5, 10) },
				{ 100000, new RevivalProb(5, 15) },
				{ 150000, new RevivalProb(5, 20) },
				{ 200000, new RevivalProb(5, 25) },
				{ 300000, new RevivalProb(5, 30) },
				{ 500000, new RevivalProb(5, 30) },
				{ 1000000, new RevivalProb(5, 40) },
				{ 1500000, new RevivalProb(5, 45) },
				{ 2000000, new RevivalProb(5, 95) },
				{ 2147483000, new RevivalProb(5, 95) }
  };

	/// <summary>
	/// Returns a new offer each call and changes no state. The Assumed fields record which offer
	/// the player is treated as having been given; they can differ from the actual offer when the
	/// draw favoured a video but none was loaded.
	/// </summary>
	public RevivalObject GetRevivalOfferObject()
	{
		RevivalObject _RevivalObject = new RevivalObject ();

		// Read once, so the tutorial, streak and weighted branches all see the same ad
		// availability.
		bool rewardedReady = this.rewardAd.isLoaded();
		Debug.Log ("tutorialRevivalCount: " + GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount + " rewardedReady: " + rewardedReady);

		// Look if we are in tutorial mode
		if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount < 3) {

			//Three tutorial revival offer
			switch (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount) {

			// Tutorial counts 0, 1 and 2 give, in order, a free revive, a gem offer, and then a
			// video if one is loaded, otherwise a gem offer again.
			case 0:
				_RevivalObject.RevivalOfferPriceType = RevivalPriceType.Free;
				break;
			case 1:
				_RevivalObject.RevivalOfferPriceType = RevivalPriceType.IAP;
				_RevivalObject.RevivalIAPPrice = FirstTimeRevivalPurchasePrice;
				break;
			case 2:
                if (rewardedReady)
                {
                    _RevivalObject.RevivalOfferPriceType = RevivalPriceType.RewardedAd;
                }
                else
                {
                    _RevivalObject.RevivalOfferPriceType = RevivalPriceType.IAP;
                    _RevivalObject.RevivalIAPPrice = FirstTimeRevivalPurchasePrice;
                }
				break;
			}

			// In tutorial mode the assumed offer always equals the actual one.
			_RevivalObject.AssumedPriceType = _RevivalObject.RevivalOfferPriceType;
			_RevivalObject.AssumedIAPPrice = _RevivalObject.RevivalIAPPrice;
		} else if (GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount >= 2 && rewardedReady){
			_RevivalObject.RevivalOfferPriceType = RevivalPriceType.RewardedAd;
			_RevivalObject.AssumedPriceType = RevivalPriceType.RewardedAd;
		} else{
			//Revival Probabilty
			int rewardedWeight = 0;
			int iapWeight = 0;
      // Keys are ascending, so the loop stops at the first key above the score. Example: a score
      // of 7000 passes the rows at 0, 500, 3000 and 5000 and stops at 10000, so the 5000 row's
      // weights are used.
      foreach (var sortItem in this.revivalProbabilityMap) {
        if (sortItem.Key > GameData.SingleInstance.CurrentScore) {
          break;
        } else {
          rewardedWeight = sortItem.Value.RewardedWeight;
          iapWeight = sortItem.Value.IapWeight;
        }
      }
			// Unity's integer Range excludes its upper bound, so this yields 1 through the sum of
			// both weights. Example: weights 5 and 3 give Range(1, 9), and a draw of 1 to 5
			// favours the video.
			int randomweight = UnityEngine.Random.Range(1,rewardedWeight + iapWeight + 1);
			Debug.Log(randomweight);

			// if in this offer ,player should get ad for free
			if (randomweight <= rewardedWeight && rewardedReady) {
				_RevivalObject.RevivalOfferPriceType= RevivalPriceType.RewardedAd;
				_RevivalObject.AssumedPriceType = _RevivalObject.RevivalOfferPriceType;
			} else {
				_RevivalObject.RevivalOfferPriceType= RevivalPriceType.IAP;


				//If they are playing this game session, we know we have a suggested cost for them ie. use our accelerator
				if (GameData.SingleInstance.RevivalsUsedInThisGame > 0) {
					_RevivalObject.RevivalIAPPrice = SecondTimeInGameIAPPurchasePrice;


					if (GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(name => name.BoosterName == BoosterName.CleanBoard).Unlocked) {
						_RevivalObject.OfferBundledBooster = BoosterName.CleanBoard;
					} else if (GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(name => name.BoosterName == BoosterName.CleanColor).Unlocked) {
						_RevivalObject.OfferBundledBooster = BoosterName.CleanColor;
					} else {
						_RevivalObject.OfferBundledBooster = BoosterName.BlowingBrick;
					}
				} else {
					//If NOT, they don't have an automatic boost. We'll assume the normal cost, which is 50
					_RevivalObject.RevivalIAPPrice = FirstTimeRevivalPurchasePrice;
					_RevivalObject.OfferBundledBooster = null;
				}

				// Assume what player got
				if (randomweight <= rewardedWeight) {
					_RevivalObject.AssumedPriceType = RevivalPriceType.RewardedAd;
				} else if (GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount >= 2) {
					_RevivalObject.AssumedPriceType = RevivalPriceType.RewardedAd;
				} else {
					_RevivalObject.AssumedPriceType = _RevivalObject.RevivalOfferPriceType;
					_RevivalObject.AssumedIAPPrice = _RevivalObject.RevivalIAPPrice;
				}
			}
		}

		return _RevivalObject;
	}

	/// <summary>
	/// Computes a fresh offer and rebuilds the popup from it.
	/// </summary>
	public void SetupRevivalPopup()
	{
		Debug.Log ("Setup Revival Popup");
		CurrentRevivalObject = GetRevivalOfferObject ();
		Debug.Log ("RevivalObject Received: " 
			+ "PriceType:"
			+ CurrentRevivalObject.RevivalOfferPriceType
			+ " IAPPrice"
			+ CurrentRevivalObject.RevivalIAPPrice
			+ " BundledBooster:"
			+ CurrentRevivalObject.OfferBundledBooster);

		//Explaining two boosters - Items to Use
		pnlRevivalItemsExplanation_OnlyRevive.SetActive(false);
		pnlRevivalItemsExplanation_ReviveBundle.SetActive(false);
		// The cast to BoosterName below runs only in this non-null branch.
		if (CurrentRevivalObject.OfferBundledBooster == null) {
			pnlRevivalItemsExplanation_OnlyRevive.SetActive (true);
		} else {
			pnlRevivalItemsExplanation_ReviveBundle.SetActive (true);
			//Setup its image
			go_imgBoosterIcon.GetComponent<Image>().sprite = SingletonManager.Instance.SkinManager.GetCurrentSkin ().GetBoosterIcon ((BoosterName)CurrentRevivalObject.OfferBundledBooster, SkinBoosterIconType.NORMAL);
		}

		txtScore.GetComponent<Text>().text = LocalizationService.Instance.GetTextByKey("txt_Score") + GameData.SingleInstance.CurrentScore.ToString(); 

			
		// Every optional element is first switched off and the button's listeners are cleared, so
		// nothing from an earlier showing stays visible or fires twice.
		this.btnCloseButton.SetActive(true);
		this.txtUseFree.SetActive(false);
		//Potential Call to Actions
		this.PnlRevivalButtonWatchAd.SetActive(false);
		this.PnlRevivalButtonBuyRevival.SetActive(false);

		//Remove all listeners
		this.BtnRevivalItemUse.GetComponent<Button>().onClick.RemoveAllListeners();

		//Custom offer text
		switch (CurrentRevivalObject.RevivalOfferPriceType) {
		case RevivalPriceType.RewardedAd:
			//Turn on the video option
			this.PnlRevivalButtonWatchAd.SetActive (true);
			//Add the revival as a result of rewardedvideo
			this.BtnRevivalItemUse.GetComponent<Button>().onClick.AddListener(() => {
				this.BtnWatchAdToRevive_Clicked();
			});
			break;
		// The close button is hidden for the free offer, so the player can only take it.
		case RevivalPriceType.Free:
			this.txtUseFree.SetActive(true);
			this.btnCloseButton.SetActive(false);
			this.BtnRevivalItemUse.GetComponent<Button>().onClick.AddListener(() => {
				this.BtnFreeUse_Clicked();
			});
			break;
		case RevivalPriceType.IAP:
				//Turn on the Revival GemBuything
				this.PnlRevivalButtonBuyRevival.SetActive (true);
				this.TxtRevivalButtonPrice.GetComponent<Text> ().text = CurrentRevivalObject.RevivalIAPPrice.ToString ();
				this.BtnRevivalItemUse.GetComponent<Button> ().onClick.AddListener (() => {
					this.BtnBuyRevivalWithGems_Clicked ();
				});
			break;
		}

		// Added after the offer's own listener, so every offer plays the click sound.
		this.BtnRevivalItemUse.GetComponent<Button>().onClick.AddListener(() => {
			SingletonManager.Instance.SoundTrigger.PlayButtonClick();
		});


		this.HideMessage();
		if (SingletonManager.Instance.Main != null)
			SingletonManager.Instance.Main.FingerGesturesScript.SetActive (false);
		// Finger gestures are switched off while the popup shows and back on once it has finished
		// hiding.
		this.AddOnHideCompleteAction (() => {
			Debug.Log ("Dialog Revival SetOnHideCompleteAction can run ?" + (SingletonManager.Instance.Main != null).ToString ());
			if (SingletonManager.Instance.Main != null)
				SingletonManager.Instance.Main.FingerGesturesScript.SetActive (true);
		});
	}

	/// <summary>
	/// The tutorial counter moves only from 0 to 1, so the free offer is shown once at most.
	/// </summary>
	public void BtnFreeUse_Clicked()
	{
		this.DoReviveOperation();
		//Increment the free revival count to number 4, where all other revival offers become meaningful
		if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount == 0) {
			GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount++;
			IOManager.SingleInstance.SaveUserPref (GameData.SingleInstance.CurrentUserPref, false);
		}

	}

	public void BtnWatchAdToRevive_Clicked()
	{
		Debug.Log("ADMOB BtnWatchAdToRevive_Clicked, rewardedVideoComplete: " + this.rewardedVideoComplete);
		this.showRewarded ();
	}

	/// <summary>
	/// With too few gems this opens the gem shop and returns with the popup still open. Nothing is
	/// charged and no counter changes.
	/// </summary>
	public void BtnBuyRevivalWithGems_Clicked()
	{
		if (GameData.SingleInstance.CurrentUserPref.Gems < CurrentRevivalObject.RevivalIAPPrice) {
			SingletonManager.Instance.CanvasManager.ShowBuyGemModal("Revival Popup");
			return;
		}

		//Increment the free revival count to number 4, where all other revival offers become meaningful
		if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount < 3) {
			GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount++;
			IOManager.SingleInstance.SaveUserPref (GameData.SingleInstance.CurrentUserPref, false);
		}

		// The bundled booster is bought before the gems for the revival are charged.
		if (CurrentRevivalObject.OfferBundledBooster != null) {
			var booster = CurrentRevivalObject.OfferBundledBooster ?? BoosterName.BlowingBrick;
			BoosterManager.SingleInstance.BuyBooster (booster, 1, 0);
			GUIManager.SingleInstance.WriteBoostersGemsToGUI ();
		}

		FinancialHelper.SingleInstance.UsePlayerGems (CurrentRevivalObject.RevivalIAPPrice, GemSinkSources.Revival);
		GUIManager.SingleInstance.WriteBoostersGemsToGUI ();

		// Kept because DoReviveOperation ends in HideRevivalPopup, which sets CurrentRevivalObject
		// to null before the log below runs.
		var usedRevival = this.CurrentRevivalObject;
		this.DoReviveOperation();
		TGAdjust.inst.LogGemsSub (GemSinkSources.Revival, usedRevival.RevivalIAPPrice);
	}

	/// <summary>
	/// Handles declining the offer. It updates the counters that steer later offers, resumes the
	/// game flow and logs the decline.
	/// </summary>
	public void CancelRevivalPopup()
	{
		//Increment the free revival count to number 4, where all other revival offers become meaningful
		if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount < 3 && GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount != 0) {
			GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount++;
			IOManager.SingleInstance.SaveUserPref (GameData.SingleInstance.CurrentUserPref, false);
		}

		try{
			// Declining a gem offer extends the streak that GetRevivalOfferObject checks against
			// 2; declining any other offer resets it. Any exception from this update or the save
			// is ignored, and cancelling goes on.
			if (this.CurrentRevivalObject.RevivalOfferPriceType == RevivalPriceType.IAP) {
				GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount++;
			} else {
				//Reset the counting only if not cancel gemrevival
				GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount = 0;
			}
			IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, false);
		}catch(Exception){

		}


		GUIManager.SingleInstance.CancelRevivalOption ();

		// Only a scale below 1 (a paused game) is raised to 1; a faster scale is left as it is.
		if (Time.timeScale <= 1)
			Time.timeScale = 1;

		// The offer is logged before the field is cleared.
		TGAdjust.inst.LogRevival (false, this.CurrentRevivalObject);
		this.CurrentRevivalObject = null;
	}

	/// <summary>
	/// Clears the offer, unpauses a slowed or paused game and hands control back to the game flow.
	/// </summary>
	public void HideRevivalPopup()
	{
		this.CurrentRevivalObject = null;

		if (Time.timeScale <= 1)
			Time.timeScale = 1;

		GUIManager.SingleInstance.HideRevivalPopupAndContinueGameFlow ();
	}

	/// <summary>
	/// Shared by all three revive routes. Raising RevivalsUsedInThisGame makes the next offer in
	/// this game cost the higher price, and taking any revival ends the declined-gem streak.
	/// </summary>
	public void DoReviveOperation()
	{
		GameData.SingleInstance.RevivalsUsedInThisGame++;
		if (GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount > 0) {
			GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount = 0;
			IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, false);
		}
		GameLogic.SingleInstance.isRevival = true;
		GameLogic.SingleInstance.levelOver = null;
		SingletonManager.Instance.CanvasManager.ShowRevivalMessage ();
		// Logged before HideRevivalPopup clears CurrentRevivalObject.
		TGAdjust.inst.LogRevival(true, this.CurrentRevivalObject);
		HideRevivalPopup ();
	}

	public void ShowMessage(string messageId){
		if (this.txtMessageForRewarded != null) {
			this.txtMessageForRewarded.SetActive (true);
			this.txtMessageForRewarded.GetComponent<Text>().text = LocalizationService.Instance.GetTextByKey(messageId);
		}
	}

	public void HideMessage(){
		if (this.txtMessageForRewarded != null) {
			this.txtMessageForRewarded.SetActive (false);
		}
	}

	//Wiring for UI objects
	public void btn_ShowRewarded_Clicked(){
	}

	/// <summary>
	/// Marks a video as requested, then asks the Android side through a static Java call to start
	/// it, passing the string RevivalManager. The Java class handle is disposed by the using block.
	/// </summary>
	private void showRewarded(){
		Debug.Log("YESS LEFT VIDEO : " + this.gameObject.name);
		SingletonManager.Instance.SoundTrigger.TurnMusicOff();

		rewardedVideoComplete = false;

    using (AndroidJavaClass jc = new AndroidJavaClass("cn.m4399.game.SDKActivity"))
      jc.CallStatic("startRewardVideoActivity", new object[] { "RevivalManager" });
	}

	private void OnVideoLoadedTest(object sender, EventArgs e){
		Debug.Log("ADMOB OnVideoLoaded 2nd event");
	}

  /// <summary>
  /// Ignored while the adapter is busy. If a requested video is still waiting to open, music stays
  /// off and any no-ads message is hidden.
  /// </summary>
  public void onLoad(AdsRequestHelper.AdsDriver sender, string networkName) {
		Debug.Log("Revival OnVideoLoaded adapter :" + networkName);

		if (rewardAd.isBusy()){
			return;
		}

		//A video is loaded and ready to display
		if(rewardAd.isLoaded()){
      if (rewardedVideoComplete != null && !(bool)rewardedVideoComplete) {
        Debug.Log("OnVideoReady turn music off and show rewarded video");
        SingletonManager.Instance.SoundTrigger.TurnMusicOff();
        this.HideMessage();
      }
		}
  }

  public void onFail(AdsRequestHelper.AdsDriver sender, string msg) {
		Debug.Log("Revival OnVideoFailed: " + msg);
	}

  /// <summary>
  /// Restores music and normal time and clears the pending flag.
  /// </summary>
  public void onClose(AdsRequestHelper.AdsDriver sender, string networkName) {
		Debug.Log("Revival OnAdClosed adapter: " + networkName);
		SingletonManager.Instance.SoundTrigger.SetMusicOn();

		Debug.Log("OnAdClosed timescale = 1");
		Time.timeScale = 1;

		rewardedVideoComplete = null;
    TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.VIDEO_IN_GAME_2, TGAdjust.VideoAdsAction.CLOSE, networkName, null);
	}

  /// <summary>
  /// Pauses the game while the ad plays. The status check runs after 10 real seconds because it
  /// ignores time scale, so a scale of 0 does not stall it. The pending flag is cleared here, so
  /// that check will not show the no-ads message.
  /// </summary>
  public void onOpen(AdsRequestHelper.AdsDriver sender, string networkName) {
    Debug.Log("Revival OnAdOpening, adapter: " + networkName);
    Time.timeScale = 0;
    LeanTween.delayedCall(10.0f, this.checkRewardAdStatusAsync).setIgnoreTimeScale (true);

    rewardedVideoComplete = null;
    TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.VIDEO_IN_GAME_2, TGAdjust.VideoAdsAction.IMPRESSION, networkName, null);
  }

  /// <summary>
  /// Revives the player, then advances the tutorial counter while it is 3 or less, so a video can
  /// take it from 3 to 4.
  /// </summary>
  public void onReward(AdsRequestHelper.AdsDriver sender, string networkName) {
  	Debug.Log("Revival OnAdRewarded network: " + networkName);

  	//Reward the player how ever you like!!
  	this.HideMessage();

  	rewardedVideoComplete = null;

    DoReviveOperation();
    if(GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount <= 3){
      GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount++;
      IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, false);
    }

    TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.VIDEO_IN_GAME_2, TGAdjust.VideoAdsAction.REWARDED, networkName, null);
  }

  public void onClick(AdsRequestHelper.AdsDriver sender, string networkName) {
    TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.VIDEO_IN_GAME_2, TGAdjust.VideoAdsAction.CLICK, networkName, null);
  }

  public void onRequest(AdsRequestHelper.AdsDriver sender, string networkName) {
    
  }
  

	/// <summary>
	/// The adapter is fetched again each time the dialog is enabled.
	/// </summary>
	private void OnEnable ()
	{
		rewardAd = AdsRequestHelper.getRewardedAdapter ();
		Debug.Log("ADMOB Video Register #2");
	}

	private void OnDisable ()
	{
		Debug.Log("ADMOB Video Unregister #2");
	}

	public void checkRewardAdStatusAsync() {
		Debug.Log ("Revival adStatus : this.rewardAd null? " + (rewardAd == null).ToString());
		// While the ad is playing, this polls once a second. Once the ad is not playing, it restores
		// music and time and clears the pending flag. The no-ads message shows only while a
		// requested video has not opened; after an ad was shown it would be wrong.
		if (rewardAd != null && this.rewardAd.isPlaying()) {
			SingletonManager.Instance.SoundTrigger.TurnMusicOff();
			this.HideMessage();
			LeanTween.delayedCall(1f, this.checkRewardAdStatusAsync).setIgnoreTimeScale(true);
		} else {
			// Comparing the nullable flag with false is true only when it holds false, not when it
			// is null.
			if (rewardedVideoComplete == false) this.ShowMessage("txt_Financial_NoAdsAvailable");
			SingletonManager.Instance.SoundTrigger.SetMusicOn();
			// Unlike the clamped resets in CancelRevivalPopup and HideRevivalPopup, this always
			// sets the scale to 1.
			Time.timeScale = 1;
			rewardedVideoComplete = null;
		}
	}
	/// <summary>
	/// Takes only a network name and forwards it to onReward with a null sender, so the reward path
	/// is the same as for the adapter callback.
	/// </summary>
	public void onRewarded(string networkName) {
		Debug.Log ("YESS RevivalManager : " + this.gameObject.name);
		this.onReward(null, networkName);
	}
}
