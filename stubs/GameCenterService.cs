// Stand-in for Unity's UnityEngine.Social leaderboard service (Game Center / Play Games are not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static LocalUser localUser { get; } = new LocalUser();

        /// <summary>
        /// A board keeps the best score reported to it; reports before sign-in fail.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = localUser.authenticated;
            if (success)
            {
                long old;
                if (!best.TryGetValue(board, out old) || score > old)
                {
                    best[board] = score;
                }
            }
            callback?.Invoke(success);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboard: " + (best.Count == 0 ? "no scores" : string.Join(", ", best)));
        }

        public class LocalUser
        {
            public bool authenticated { get; private set; }

            /// <summary>
            /// The local player signs in without an account.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }
    }
}
