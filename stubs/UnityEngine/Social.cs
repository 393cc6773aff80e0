// Stand-in for the Unity engine (UnityEngine, UnityEngine.SocialPlatforms): Social, forwarding to the active platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // The platform in use; with none, every callback gets false.
        public static ISocialPlatform Active;

        class NoUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        }

        /// <summary>
        /// With no platform set, each read gives a new user that fails every Authenticate, whereas
        /// Unity falls back to a built-in default platform, so its Social.Active is not null.
        /// </summary>
        public static ILocalUser localUser { get { return Active != null ? Active.localUser : new NoUser(); } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active != null) Active.ReportScore(score, board, callback);
            else if (callback != null) callback(false);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active != null) Active.ReportProgress(achievementID, progress, callback);
            else if (callback != null) callback(false);
        }

        public static void ShowLeaderboardUI() { if (Active != null) Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { if (Active != null) Active.ShowAchievementsUI(); }
    }
}
