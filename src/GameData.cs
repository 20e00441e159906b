/*
 * Process-wide game state behind a lazily created singleton. It holds mode and scene flags, score
 * and social fields, and the user pref, which every caller shares once it is loaded.
 */
using System.Collections.Generic;

public enum GameModeEnum { Normal, TimeBased, MoveBased }

public class GameData {
    private static GameData singleInstance;
    public static GameData SingleInstance { get { if (singleInstance == null) singleInstance = new GameData(); return singleInstance; } }

    public SceneCommand CurrentSceneCommand;
    public bool TutorialMode;
    public GameModeEnum GameMode = GameModeEnum.Normal;
    public string SavedGameInProgress;
    public bool GameChallengeMode;
    public int GameChallengeLevel;
    public bool GameOverActive;
    public object CurrentChallengeData;
    public string RedirectedFrom;
    public string GameRateUrlUnified = "https://example.com/game/rate";
    public string GameRateUrlAndroid = "https://example.com/game/rate/android";
    public string ContactEmailAddress = "support@example.com";
    public string CurrentUserGSId;
    public string CurrentUserGSName;
    public string CurrentUserGSFacebookId;
    public List<SocialLeaderBoardItem> friendsList = new List<SocialLeaderBoardItem>();
    public bool IsAmazon = false;
    public int CurrentLevel;
    public int CurrentScore;
    public int RevivalsUsedInThisGame;

    private UserPref currentUserPref;

    // Loaded on first read; that first load of a run counts a new session. Set null to reload.
    public UserPref CurrentUserPref {
        get {
            if (currentUserPref == null) {
                currentUserPref = IOManager.SingleInstance.LoadUserPref();
                // The raised session count is saved at once, without a sync request.
                currentUserPref.Count_Session++;
                IOManager.SingleInstance.SaveUserPref(currentUserPref, false);
            }
            return currentUserPref;
        }
        // A pref set here is used as it is: it is not saved, and no session is counted.
        set { currentUserPref = value; }
    }

    public int GameNoOfSession { get { return CurrentUserPref.Count_Session; } }

    /// <summary>
    /// Each read wraps the pref's own Boosters list in a new GameBoosters, which appends missing
    /// kinds to that list and sorts it in place. The pref itself therefore changes, and booster
    /// edits made through the result are saved with it.
    /// </summary>
    public GameBoosters CurrentGameBoosters { get { return new GameBoosters(CurrentUserPref.Boosters); } }
}
