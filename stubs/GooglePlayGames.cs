// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform). Activate makes it
// Social.Active; sign-in succeeds; scores (best per leaderboard) and achievement progress are kept
// in memory and reported false while signed out; the UIs print what is kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        Dictionary<string, long> scores = new Dictionary<string, long>();
        Dictionary<string, double> achievements = new Dictionary<string, double>();
        public bool authenticated { get; private set; }
        public ILocalUser localUser { get { return this; } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// Sign-in succeeds at once with no prompt in this stub, whereas the real plugin can call
        /// back with false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("[play games] signed in");
            callback(true);
        }

        public void SignOut()
        {
            authenticated = false;
            Console.WriteLine("[play games] signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!scores.ContainsKey(board) || scores[board] < score)) scores[board] = score;
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            callback(authenticated);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            // Steps are added to the stored value with no upper limit here, whereas the Play Games
            // service stops an incremental achievement at its total steps.
            if (authenticated) achievements[achievementID] = achievements.GetValueOrDefault(achievementID) + steps;
            callback(authenticated);
        }

        public void ShowLeaderboardUI(string leaderboardId, TimeScope span)
        {
            Console.WriteLine("[play games] leaderboard " + leaderboardId + " (" + span + "): " + (scores.ContainsKey(leaderboardId) ? "best " + scores[leaderboardId] : "no score"));
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[play games] achievements:");
            foreach (KeyValuePair<string, double> a in achievements) Console.WriteLine("  " + a.Key + " " + a.Value);
        }
    }
}

// Empty namespace that the game's scripts import.
namespace GooglePlayGames.BasicApi.SavedGame
{
    static class Empty { }
}
