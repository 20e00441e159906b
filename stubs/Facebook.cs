// Stand-in for the Facebook SDK (Facebook.Unity): init succeeds and restores a kept login, login grants the asked
// permissions and is kept with the player's data (facebook-login.txt), unless the setting FACEBOOK_LOGIN_ERROR=<text>
// or FACEBOOK_LOGIN_CANCELLED=1 (or a test) makes it fail or be cancelled; Graph API and invites answer an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string RawResult { get; }
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppInviteResult : IResult { }

    class Result : ILoginResult, IGraphResult, IAppInviteResult
    {
        public string RawResult { get; set; }
        public string Error { get; set; }
        public bool Cancelled { get; set; }

        public static Result Failed(string error)
        {
            return new Result { Error = error, RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "error", error } }) };
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; private set; }

        internal AccessToken(string userId) { UserId = userId; }
    }

    public static class FB
    {
        public static string NextLoginError;
        public static bool NextLoginCancelled;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
        static string LoginFile { get { return Path.Combine(Application.persistentDataPath, "facebook-login.txt"); } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            if (File.Exists(LoginFile)) AccessToken.CurrentAccessToken = new AccessToken(File.ReadAllText(LoginFile).Trim());
            Debug.Log("FB.Init: initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result;
            string error = NextLoginError ?? Environment.GetEnvironmentVariable("FACEBOOK_LOGIN_ERROR");
            if (!string.IsNullOrEmpty(error)) result = Result.Failed(error);
            else if (NextLoginCancelled || Environment.GetEnvironmentVariable("FACEBOOK_LOGIN_CANCELLED") == "1")
                result = new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
            else
            {
                // Every successful login gets this same fixed user id, whatever permissions were
                // asked. In the SDK, the id is the signed-in account's.
                AccessToken.CurrentAccessToken = new AccessToken("100000000000001");
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(LoginFile, AccessToken.CurrentAccessToken.UserId);
                result = new Result { RawResult = JsonSerializer.Serialize(new Dictionary<string, object> {
                    { "user_id", AccessToken.CurrentAccessToken.UserId }, { "granted_permissions", permissions } }) };
            }
            NextLoginError = null;
            NextLoginCancelled = false;
            Debug.Log("FB.LogInWithReadPermissions: " + result.RawResult);
            if (callback != null) callback(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Debug.Log("FB.API " + method + " " + query + ": no Graph API here");
            // Fails every Graph API call without sending a request, where the SDK queries
            // Facebook's Graph API.
            if (callback != null) callback(Result.Failed("Graph API not available"));
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Debug.Log("FB.Mobile.AppInvite " + appLinkUrl + ": no app invites here");
                // Reports failure at once and opens no invite dialog, unlike the SDK.
                if (callback != null) callback(Result.Failed("App invites not available"));
            }
        }
    }
}
