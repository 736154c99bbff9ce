// Stand-in for Google Play Games services: the local user signs in at once; scores and
// achievements are kept in memory, and the boards "show" by printing through the host.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }

            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            /// <summary>
            /// Succeeds at once and always, without signing in to Google Play Games, where the real
            /// plugin can fail.
            /// </summary>
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }

            public void Authenticate(Action<bool, string> callback) { authenticated = true; callback(true, null); }
        }

        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// <summary>
        /// Ignores the configuration, which the real plugin keeps for the platform it creates.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration config) { }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void SignOut() { user.authenticated = false; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            double done;
            if (!achievements.TryGetValue(achievementID, out done) || progress > done) achievements[achievementID] = progress;
            callback(user.authenticated);
        }

        /// <summary>
        /// Prints the stored best score, or 0, instead of opening Google Play's leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string board)
        {
            long best;
            scores.TryGetValue(board, out best);
            EngineHost.Print("leaderboard " + board + ": " + best);
        }

        public void ShowAchievementsUI()
        {
            foreach (KeyValuePair<string, double> a in achievements) EngineHost.Print("achievement " + a.Key + ": " + a.Value);
        }
    }
}
