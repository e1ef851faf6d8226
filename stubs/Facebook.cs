// Stand-in for the Facebook SDK (Facebook.Unity) and its MiniJSON. Login succeeds as the user in
// FB_USER_ID, else it is cancelled; dialogs and app events print one line; FB.API fetches the
// Graph API through the engine's web request. MiniJSON hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET }

    public interface ILoginResult { }
    public interface IShareResult { }
    public interface IAppRequestResult { }

    public interface IGraphResult
    {
        string RawResult { get; }
    }

    class Result : ILoginResult, IGraphResult
    {
        public string RawResult { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string user = Environment.GetEnvironmentVariable("FB_USER_ID");
            if (!string.IsNullOrEmpty(user)) AccessToken.CurrentAccessToken = new AccessToken { UserId = user, Permissions = permissions.ToList() };
            callback(new Result());
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Console.WriteLine("[facebook] app event " + logEvent + " " + valueToSum);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            // The callback is never called here; the SDK calls it when the share dialog finishes.
            Console.WriteLine("[facebook] share link " + contentURL + " \"" + contentTitle + "\"");
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            // Here too the callback is never called, unlike the SDK.
            Console.WriteLine("[facebook] game request \"" + title + "\": " + message);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            UnityWebRequest request = UnityWebRequest.Get("https://graph.facebook.com" + query);
            request.SendWebRequest();
            callback(new Result { RawResult = request.error == null ? Encoding.UTF8.GetString(request.downloadHandler.data) : string.Empty });
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl)
            {
                Console.WriteLine("[facebook] app invite " + appLinkUrl);
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            // A null string throws here, where MiniJSON returns null.
            using (JsonDocument document = JsonDocument.Parse(json)) return Convert(document.RootElement);
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }
    }
}
