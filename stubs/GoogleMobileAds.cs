// Stand-in for the Google Mobile Ads mediation adapters' consent calls: each logs and records its value (null until set); also makes namespace GoogleMobileAds.Api exist.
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
        public static bool? HasUserConsent { get; private set; }

        public static void SetHasUserConsent(bool consent) { HasUserConsent = consent; Debug.Log("AppLovin user consent: " + consent); }
    }
}

namespace GoogleMobileAds.Api.Mediation.Chartboost
{
    public static class Chartboost
    {
        public static bool? DataCollectionRestricted { get; private set; }

        public static void RestrictDataCollection(bool restrict) { DataCollectionRestricted = restrict; Debug.Log("Chartboost data collection restricted: " + restrict); }
    }
}

namespace GoogleMobileAds.Api.Mediation.IronSource
{
    public static class IronSource
    {
        public static bool? Consent { get; private set; }

        public static void SetConsent(bool consent) { Consent = consent; Debug.Log("IronSource consent: " + consent); }
    }
}
