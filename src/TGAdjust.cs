/*
 * Writes analytics-style game events to the Unity log. Each line is prefixed with the scene and
 * play-button location last set. Callers reach the component through the static inst, which stays
 * null until Awake runs. The enums list the placements, actions and buttons callers may pass.
 */
using UnityEngine;

public class TGAdjust : MonoBehaviour {
    public static TGAdjust inst;

    public enum SceneName { HOME, IN_GAME }
    public enum PlayButtonLocation { HOME }
    public enum InterstitialAdsPlacement { NULL }
    public enum InterstitialAdsAction { REQUEST }
    public enum VideoAdsPlacement { NULL, VIDEO_IN_GAME_2, IN_GAME_BUTTON, HOME_BUTTON }
    public enum VideoAdsAction { REQUEST, CLOSE, IMPRESSION, REWARDED, CLICK }
    public enum ThemeSelectionButton { HOME }
    public enum ButtonName { NOTRDY_WATCH_AD_IN_GAME_BUTTON, NOTRDY_WATCH_AD_BUTTON }
    public enum ButtonResult { BUSY }
    public enum PiggyBankUI { Main, Bottom }

    /// <summary>
    /// These are nullable so an unset value prints as nothing: before SetScene, each line begins
    /// "TGAdjust [scene , play ]".
    /// </summary>
    private SceneName? scene;
    private PlayButtonLocation? playButtonLocation;

    void Awake() {
        // A later Awake on another TGAdjust overwrites inst, so the most recently woken component
        // receives all calls.
        inst = this;
    }

    void Log(string text) {
        Debug.Log("TGAdjust [scene " + scene + ", play " + playButtonLocation + "] " + text);
    }

    public void SetScene(SceneName sceneName) {
        scene = sceneName;
        Log("scene set");
    }

    public void SetPlayButtonLocation(PlayButtonLocation location) {
        playButtonLocation = location;
        Log("play button location set");
    }

    /// <summary>
    /// A result left at its default null adds nothing, so the line ends with "result ".
    /// </summary>
    public void LogInterstitialAds(InterstitialAdsPlacement placement, InterstitialAdsAction action, string network, string result = null) {
        Log("interstitial " + placement + " " + action + " network " + network + " result " + result);
    }

    public void LogVideoAds(VideoAdsPlacement placement, VideoAdsAction action, string network, string result = null) {
        Log("video " + placement + " " + action + " network " + network + " result " + result);
    }

    public void LogThemeSelected(ThemeSelectionButton button, string theme) {
        Log("theme " + theme + " selected from " + button);
    }

    public void LogSetting(string from) {
        Log("settings opened from " + from);
    }

    public void PressButton(ButtonName button, ButtonResult result) {
        Log("button " + button + " " + result);
    }

    public void LogGemsSub(GemSinkSources sink, int gems) {
        Log("gems -" + gems + " " + sink);
    }

    public void LogGemsAdd(GemEarnedSources source, int gems) {
        Log("gems +" + gems + " " + source);
    }

    /// <summary>
    /// When offer is null, only "revival used" or "revival declined" is logged, with no price or
    /// booster.
    /// </summary>
    public void LogRevival(bool revived, RevivalObject offer) {
        Log("revival " + (revived ? "used" : "declined") + (offer == null ? "" : " offer " + offer.RevivalOfferPriceType + " price " + offer.RevivalIAPPrice + " booster " + offer.OfferBundledBooster));
    }

    /// <summary>
    /// With bought false, only the button press is recorded. For example, (50, Main, false) logs
    /// "piggy bank 50 gems from Main buy pressed".
    /// </summary>
    public void LogPiggyBankBuy(int amount, PiggyBankUI ui, bool bought) {
        Log("piggy bank " + amount + " gems from " + ui + (bought ? " bought" : " buy pressed"));
    }
}
