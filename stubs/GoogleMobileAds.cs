// Stand-in for the Google Mobile Ads mediation adapters' consent calls: each logs its value, Unity Ads also records it (null until set); also makes namespace GoogleMobileAds.Api exist.
using UnityEngine;

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public static class UnityAds
    {
        public static bool? GDPRConsentMetaData { get; private set; }

        public static void SetGDPRConsentMetaData(bool consent) { GDPRConsentMetaData = consent; Debug.Log("UnityAds GDPR consent: " + consent); }
    }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        public static void SetHasUserConsent(bool consent) { Debug.Log("AppLovin user consent: " + consent); }
    }
}

namespace GoogleMobileAds.Api.Mediation.Chartboost
{
    public static class Chartboost
    {
        public static void RestrictDataCollection(bool restrict) { Debug.Log("Chartboost data collection restricted: " + restrict); }
    }
}

namespace GoogleMobileAds.Api.Mediation.IronSource
{
    public static class IronSource
    {
        public static void SetConsent(bool consent) { Debug.Log("IronSource consent: " + consent); }
    }
}
