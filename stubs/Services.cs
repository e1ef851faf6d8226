// Stand-ins for the small SDKs the scripts call: GameAnalytics and AppsFlyer (print one line),
// NativeShare (prints the share sheet), NiobiumStudios' daily rewards (an empty behaviour) and the
// Google Play services classes that the game's interfaces name (empty).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() { Console.WriteLine("[analytics] initialized"); }
    }
}

public static class AppsFlyer
{
    static string devKey, appId;
    public static void setAppsFlyerKey(string key) { devKey = key; }
    public static void setAppID(string appleAppId) { appId = appleAppId; }
    public static void init(string key, string callbackObject) { Console.WriteLine("[appsflyer] started " + devKey + " " + appId); }
}

public class NativeShare
{
    string subject, text, title;
    List<string> files = new List<string>();

    public void SetSubject(string subject) { this.subject = subject; }
    public void SetText(string text) { this.text = text; }
    public void SetTitle(string title) { this.title = title; }
    public void AddFile(string filePath, string mime) { files.Add(filePath); }

    public void Share()
    {
        Console.WriteLine("[share] " + title + " | " + subject + " | " + text);
        foreach (string file in files) Console.WriteLine("[share] file " + file + (File.Exists(file) ? " (exists)" : " (missing)"));
    }
}

namespace NiobiumStudios
{
    public class DailyRewardsInterface : UnityEngine.MonoBehaviour { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
