/// <summary>
/// Compile-time identifiers for two ad networks and a leaderboard, the piggy-bank offer length in
/// hours, and key names for per-theme temporary high scores.
/// </summary>
public static class Constants {
    public const string Admob_Android_AppID = "ca-app-pub-0000000000000000~0000000000";
    public const string Admob_Android_Interstitial_AdUnitID1 = "ca-app-pub-0000000000000000/0000000001";
    public const string Admob_Android_Rewarded_AdUnitID1 = "ca-app-pub-0000000000000000/0000000002";
    public const string Mopub_Android_AppID = "00000000000000000000000000000000";
    public const string Mopub_Android_Interstitial_AdUnitID1 = "00000000000000000000000000000001";
    public const string Mopub_Android_Rewarded_AdUnitID1 = "00000000000000000000000000000002";
    public const string LeaderboardGooglePlayID = "leaderboard_placeholder_id";
    public const int PiggyBankOfferActiveHours = 24;

    /// <summary>
    /// Each key string equals its constant's name, one key per theme.
    /// </summary>
    public static class PlayerPrefKey {
        public const string TempHighScore_Winter = "TempHighScore_Winter";
        public const string TempHighScore_Classic = "TempHighScore_Classic";
    }
}
