/// <summary>
/// Data holder pairing a leaderboard entry's Facebook id with a name.
/// </summary>
public class SocialLeaderBoardItem {
    public string fbID;
    public string name;
}
