/*
 * Holds the saved player preferences and counters as public fields, saved through IOManager.
 * Fields without initialisers start at zero, false or DateTime.MinValue. Strings start empty, not
 * null, and isGDPRArea and consentGiven start at -1, a value distinct from 0 and 1.
 */
using System;
using System.Collections.Generic;

public class UserPref {
    public int Count_Session;
    public int Count_HomeScreenLoad;
    public int Count_TotalGameStart;
    public int Count_TotalGameEnd;
    public bool TutorialPlayed;
    public int tutorialRevivalCount;
    public int cancelledGemRevivalCount;
    public int Gems;
    public List<Booster> Boosters = new List<Booster>();
    public int UserHighScore;
    public int UserHighScore_Winter;
    public DateTime UserHighScoreLastBeaten;
    public bool UserHighScoreSentToServer;
    public int CurrentXP;
    public int ShamanRank;
    public bool ShamanUnlockedInGame;
    /// <summary>
    /// ThemeOrganizerHome treats exactly "winter" as the winter theme; empty or anything else shows
    /// classic.
    /// </summary>
    public string CurrentActiveTheme = "";
    public bool winterThemeUsed;
    public int WinterVersionUnlocked_BackwardCompatibility;
    public bool WelcomeGiftGiven;
    public bool MusicOn = true;
    public bool SoundFXOn = true;
    /// <summary>
    /// The rate dialog's Rate Now button clears this and saves it.
    /// </summary>
    public bool RateAskingAllowed = true;
    public DateTime RateAppLastShowed;
    public bool FacebookConnected;
    /// <summary>
    /// SyncManager.OnFacebookId sets this along with the game data's copy.
    /// </summary>
    public string UserFacebookId = "";
    public int GameCenterAutoConnectStatus;
    public bool RemoveAdsPurchased;
    public int PiggyBankAmount;
    public DateTime PiggyBankOfferEndDate = DateTime.MinValue;
    public DateTime WatchRewardedLastTime;
    public bool WatchRewardedInGame;
    public int isGDPRArea = -1;
    public int consentGiven = -1;
}
