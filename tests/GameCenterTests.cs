/*
 * Checks how the GameCenter object handles the leaderboard, score submission and rating from the
 * Home scene. Each test sends it messages by name, then checks sign-in, the scores recorded per
 * leaderboard id, the log, the prefs saved to disk and the URLs opened.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class GameCenterTests : GameTest
{
    /// <summary>
    /// The prefs are written to disk before Home loads, so the scene starts with the tutorial done
    /// and a high score of 4200.
    /// </summary>
    public GameCenterTests()
    {
        Pref.TutorialPlayed = true;
        Pref.UserHighScore = 4200;
        IOManager.SingleInstance.SaveUserPref(Pref);
        Load("Home");
    }

    [Fact]
    public void LeaderboardSignsInAndShows()
    {
        Send("GameCenter", "ShowLeaderBoard");
        Assert.True(Social.localUser.authenticated);
        Assert.True(Logged("PlayGames leaderboards:"));
    }

    [Fact]
    public void ScoreIsSubmittedToTheLeaderboard()
    {
        Send("GameCenter", "ShowLeaderBoard");
        Send("GameCenter", "SubmitSinglePlayerScore", 777);
        Assert.Contains(777L, PlayGamesPlatform.Instance.ReportedScores[Constants.LeaderboardGooglePlayID]);
        Assert.True(Logged("GPGS Score Submission Success"));
    }

    [Fact]
    public void HighScoreIsSubmittedOnceAfterSignIn()
    {
        // ShowLeaderBoard signs in first, and that lets the saved 4200 be reported; a single entry
        // shows it went out once, and the prefs then record it as sent.
        Send("GameCenter", "ShowLeaderBoard");
        Send("GameCenter", "OnPlayerConnectedSaveThisState");
        Assert.Equal(new long[] { 4200 }, PlayGamesPlatform.Instance.ReportedScores[Constants.LeaderboardGooglePlayID]);
        UserPref saved = IOManager.SingleInstance.LoadUserPref();
        Assert.True(saved.UserHighScoreSentToServer);
        Assert.Equal((int)INGAMEPOPUPSHOW.SHOWN, saved.GameCenterAutoConnectStatus);
    }

    [Fact]
    public void HighScoreIsNotMarkedSentWithoutSignIn()
    {
        // With no ShowLeaderBoard sign-in, the prompt is still marked shown, but nothing is
        // reported and the score stays unsent.
        Send("GameCenter", "OnPlayerConnectedSaveThisState");
        UserPref saved = IOManager.SingleInstance.LoadUserPref();
        Assert.False(saved.UserHighScoreSentToServer);
        Assert.Equal((int)INGAMEPOPUPSHOW.SHOWN, saved.GameCenterAutoConnectStatus);
        Assert.Empty(PlayGamesPlatform.Instance.ReportedScores);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Send("GameCenter", "RateClicked");
        Assert.Equal(new[] { GameData.SingleInstance.GameRateUrlUnified }, EngineHost.OpenedUrls);
    }
}
