// Stand-in for the Facebook SDK (Facebook.Unity): init succeeds, login grants the asked permissions (a host or test can make the next one fail or be cancelled), Graph API and invites answer an error.
using System;
using System.Collections.Generic;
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

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("FB.Init: initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result;
            if (NextLoginError != null) result = Result.Failed(NextLoginError);
            else if (NextLoginCancelled)
                result = new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken("100000000000001");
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
            if (callback != null) callback(Result.Failed("Graph API not available"));
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Debug.Log("FB.Mobile.AppInvite " + appLinkUrl + ": no app invites here");
                if (callback != null) callback(Result.Failed("App invites not available"));
            }
        }
    }
}
