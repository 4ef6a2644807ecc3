// Stand-in for the sign-in service (UnityEngine.Social and GooglePlayGames): the local user is
// signed in once Authenticate is called; reported scores (a leaderboard keeps the best), progress and
// increments are kept and printed, and the show-UI calls print what was kept.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>What the signed-in player has reported.</summary>
    public static class Reported
    {
        public static readonly Dictionary<string, double> values = new Dictionary<string, double>();

        public static void Keep(string id, double value, Action<bool> callback, bool keepBest = false)
        {
            if (!UnityEngine.Social.localUser.authenticated) { callback(false); return; }
            values[id] = keepBest && values.TryGetValue(id, out double best) ? Math.Max(best, value) : value;
            UnityEngine.Engine.Log("social", "reported " + id + " " + value);
            callback(true);
        }

        public static void Show(string prefix)
        {
            UnityEngine.Engine.Log("social", "shows " + string.Join(", ", values.Where(p => p.Key.StartsWith(prefix)).Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            /// <summary>
            /// Always succeeds here, with no platform sign-in; in Unity the callback can report
            /// failure.
            /// </summary>
            public void Authenticate(Action<bool> callback) { authenticated = true; Engine.Log("social", "signed in"); callback(true); }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback) { Reported.Keep(board, score, callback, true); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Reported.Keep(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Reported.Show("ACHIEVEMENT"); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Reported.values.TryGetValue(achievementID, out double done);
            Reported.Keep(achievementID, done + steps, callback);
        }

        public void ShowLeaderboardUI(string leaderboardId) { Reported.Show(leaderboardId); }
    }
}
