// Stand-in for the ad mediation helper (AdMob/MoPub): Init requests one ad per adapter, reported requested and loaded on the next frame; no ad ever plays. State lives on a hidden kept object, so EngineHost.Reset uninitialises it.
using System.Collections.Generic;
using UnityEngine;

public class AdsRequestHelper
{
    public class AdsConfiguration
    {
        public string admobApp, mopubApp, admobInterstitial, mopubInterstitial, admobRewarded, mopubRewarded;
    }

    public interface AdsCallback
    {
        void onRequest(AdsDriver sender, string networkName);
        void onLoad(AdsDriver sender, string networkName);
        void onFail(AdsDriver sender, string msg);
        void onOpen(AdsDriver sender, string networkName);
        void onClose(AdsDriver sender, string networkName);
        void onClick(AdsDriver sender, string networkName);
        void onReward(AdsDriver sender, string networkName);
    }

    public class AdsDriver { }

    public class AdsAdapter
    {
        readonly List<AdsCallback> callbacks = new List<AdsCallback>();
        readonly AdsDriver driver = new AdsDriver();
        bool loaded;

        public void AddCallback(AdsCallback callback) { callbacks.Add(callback); }
        public bool isLoaded() { return loaded; }
        public bool isBusy() { return false; }
        public bool isPlaying() { return false; }

        internal void Request(string unitId)
        {
            Debug.Log("Ads: requesting " + unitId);
            EngineHost.Post(() =>
            {
                foreach (AdsCallback c in callbacks.ToArray()) c.onRequest(driver, "admob");
                loaded = true;
                foreach (AdsCallback c in callbacks.ToArray()) c.onLoad(driver, "admob");
            });
        }
    }

    class State : MonoBehaviour
    {
        public bool initialized;
        public readonly AdsAdapter interstitial = new AdsAdapter(), rewarded = new AdsAdapter();
    }

    static State state;

    static State Current
    {
        get
        {
            if (state == null)
            {
                var go = new GameObject("~AdsRequestHelper");
                Object.DontDestroyOnLoad(go);
                state = go.AddComponent<State>();
            }
            return state;
        }
    }

    public static bool isInitialized() { return state != null && state.initialized; }

    public static void Init(AdsConfiguration config)
    {
        Debug.Log("Ads: init, apps " + config.admobApp + " / " + config.mopubApp);
        Current.initialized = true;
        Current.interstitial.Request(config.admobInterstitial);
        Current.rewarded.Request(config.admobRewarded);
    }

    public static AdsAdapter getInterstitialAdapter() { return Current.interstitial; }
    public static AdsAdapter getRewardedAdapter() { return Current.rewarded; }
}
