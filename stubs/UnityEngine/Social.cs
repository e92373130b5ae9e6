// Stand-in for Unity's Social API (Google Play Games sign-in and leaderboards): no service is reached. Sign-in is
// refused unless a test's own call sets signInAccepted; reported scores are kept for reading.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        bool underage { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return authenticated ? "Player" : ""; } }
            public string id { get { return authenticated ? "0" : ""; } }
            public bool underage { get { return false; } }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = signInAccepted;
                callback(authenticated);
            }
        }

        static readonly LocalUser user = new LocalUser();
        public static bool signInAccepted;
        public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) reportedScores[board] = score;
            callback?.Invoke(ok);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback?.Invoke(user.authenticated);
        }

        public static void ShowLeaderboardUI() { }

        /// <summary>Signs out and forgets what was reported (for a fresh start in tests).</summary>
        public static void Reset()
        {
            user.authenticated = false;
            signInAccepted = false;
            reportedScores.Clear();
        }
    }
}
