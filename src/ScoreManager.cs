/// <summary>
/// Picks the user's high score by theme: the winter score only for the exact theme "winter", and
/// the general score for any other theme, including null.
/// </summary>
public class ScoreManager {
    private static ScoreManager singleInstance;
    public static ScoreManager SingleInstance { get { if (singleInstance == null) singleInstance = new ScoreManager(); return singleInstance; } }

    public int GetHighScoreOfTheme() {
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        return pref.CurrentActiveTheme == "winter" ? pref.UserHighScore_Winter : pref.UserHighScore;
    }
}
