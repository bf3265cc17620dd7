// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local game service that keeps and prints progress.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SocialPlatforms;

// The game service signs the local player in under an id of its own (fixed for the device), keeps the achievement
// progress and scores it is given this run, prints them ("[social] ..."), and answers on later frames.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string id { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }

    internal class StandInAchievement : IAchievement
    {
        public string id { get; internal set; }
        public double percentCompleted { get; internal set; }
        public bool completed { get { return percentCompleted >= 100.0; } }
    }

    // The game service behind both UnityEngine.Social and PlayGamesPlatform.
    internal static class GameService
    {
        internal static bool signInFails;
        internal static bool authenticated;
        static string playerId;

        // Achievement progress (percent, never going down) and best score per leaderboard, given this run.
        internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        internal static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        internal static void later(Action action) { Engine.after(Engine.FRAME_TIME, action); }

        // The player's id on this service: fixed for this device, as an account is.
        internal static string localPlayerId
        {
            get
            {
                if (playerId == null)
                {
                    byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes("stand-in game service:" + SystemInfo.deviceUniqueIdentifier));
                    StringBuilder digits = new StringBuilder("g");
                    for (int i = 0; i < 10; i++) digits.Append((hash[i] % 100).ToString("00"));
                    playerId = digits.ToString();
                }
                return playerId;
            }
        }

        internal static void authenticate(Action<bool> callback)
        {
            later(() =>
            {
                bool success = !signInFails;
                if (success != authenticated)
                    Debug.Log(success ? "[social] signed in as " + localPlayerId : "[social] sign-in failed");
                authenticated = success;
                if (callback != null) callback(success);
            });
        }
    }

    internal class StandInLocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback) { GameService.authenticate(callback); }

        public string id { get { return GameService.authenticated ? GameService.localPlayerId : "0"; } }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser user = new StandInLocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            GameService.later(() =>
            {
                List<IAchievement> list = new List<IAchievement>();
                if (GameService.authenticated)
                    foreach (KeyValuePair<string, double> a in GameService.achievements)
                        list.Add(new StandInAchievement { id = a.Key, percentCompleted = a.Value });
                if (callback != null) callback(list.ToArray());
            });
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            GameService.later(() =>
            {
                bool ok = GameService.authenticated && !string.IsNullOrEmpty(achievementID);
                if (ok)
                {
                    double value = Math.Max(0.0, Math.Min(100.0, progress));
                    if (GameService.achievements.TryGetValue(achievementID, out double old)) value = Math.Max(old, value);
                    GameService.achievements[achievementID] = value;
                    Debug.Log("[social] achievement " + achievementID + " " + value.ToString("0.##", CultureInfo.InvariantCulture) + "%");
                }
                if (callback != null) callback(ok);
            });
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            GameService.later(() =>
            {
                bool ok = GameService.authenticated && !string.IsNullOrEmpty(board);
                if (ok)
                {
                    if (!GameService.bestScores.TryGetValue(board, out long best) || score > best)
                        GameService.bestScores[board] = score;
                    Debug.Log("[social] score " + board + " " + score);
                }
                if (callback != null) callback(ok);
            });
        }

        public static void ShowAchievementsUI()
        {
            if (!GameService.authenticated) { Debug.Log("[social] achievements: not signed in"); return; }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, double> a in GameService.achievements)
                lines.Add(a.Key + " " + a.Value.ToString("0.##", CultureInfo.InvariantCulture) + "%");
            Debug.Log("[social] achievements: " + (lines.Count == 0 ? "none yet" : string.Join(", ", lines)));
        }

        public static void ShowLeaderboardUI()
        {
            if (!GameService.authenticated) { Debug.Log("[social] leaderboards: not signed in"); return; }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, long> s in GameService.bestScores)
                lines.Add(s.Key + " " + s.Value);
            Debug.Log("[social] leaderboards: " + (lines.Count == 0 ? "no scores yet" : string.Join(", ", lines)));
        }
    }
}
