// Stand-in for Google Play Games and Unity's Social API: before Activate a local platform whose user can't sign in; Play Games signs in and keeps reported scores in memory per leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, Offline }

    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        UserState state { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    class StandInUser : ILocalUser
    {
        readonly string signInId;

        public StandInUser(string signInId) { this.signInId = signInId; id = "0"; }

        public string id { get; private set; }
        public bool authenticated { get; private set; }
        public UserState state { get { return authenticated ? UserState.Online : UserState.Offline; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = signInId != null;
            if (authenticated) id = signInId;
            Debug.Log("Social: sign-in " + (authenticated ? "succeeded, user " + id : "failed, no game service"));
            if (callback != null) callback(authenticated);
        }
    }

    class Local : ISocialPlatform
    {
        readonly StandInUser user = new StandInUser(null);

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: no game service, score " + score + " not reported");
            if (callback != null) callback(false);
        }

        public void ShowLeaderboardUI() { Debug.Log("Social: no game service, no leaderboard"); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { if (active == null) active = new Local(); return active; }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        /// <summary>
        /// Sign-in always succeeds with this fixed id once the platform is active. In Play Games,
        /// it depends on the device account and the network.
        /// </summary>
        readonly StandInUser user = new StandInUser("g01234567890123456789");
        readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { if (instance == null) instance = new PlayGamesPlatform(); return instance; } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("PlayGamesPlatform activated");
            return Instance;
        }

        public IReadOnlyDictionary<string, List<long>> ReportedScores { get { return scores; } }
        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                if (!scores.ContainsKey(board)) scores[board] = new List<long>();
                // Scores are kept only in memory, one entry per report, and are never sent to Play
                // Games servers.
                scores[board].Add(score);
            }
            Debug.Log("PlayGames: score " + score + " on " + board + (ok ? " reported" : " not reported, not signed in"));
            if (callback != null) callback(ok);
        }

        public void ShowLeaderboardUI()
        {
            // Instead of Play Games' native leaderboard screen, this only writes each stored board
            // and its scores to the log.
            if (!user.authenticated) { Debug.Log("PlayGames: not signed in, no leaderboard"); return; }
            Debug.Log("PlayGames leaderboards: " + scores.Count);
            foreach (KeyValuePair<string, List<long>> board in scores)
                Debug.Log("  " + board.Key + ": " + string.Join(", ", board.Value));
        }
    }
}
