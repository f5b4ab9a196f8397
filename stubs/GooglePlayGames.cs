// Stand-in for Google Play Games and Unity's Social API: sign-in succeeds; scores and achievements
// reported and the leaderboards shown are logged.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        /// <summary>
        /// Only logs; the real Activate also makes this the platform behind Unity's Social calls.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Debug.Log("[play games] activated");
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            UnityEngine.Debug.Log("[play games] leaderboard shown: " + leaderboardId);
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class Status
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            /// <summary>
            /// Always succeeds, unlike Unity's Social sign-in, whose callback gets false when
            /// sign-in fails.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[play games] signed in");
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[play games] score " + score + " posted to " + board);
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("[play games] achievement " + achievementID + " at " + progress + "%");
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[play games] leaderboards shown");
        }
    }
}
