// Stand-in for Google Play Games (GooglePlayGames): plain stand-in (sign-in service); Activate makes it Social.Active,
// sign-in succeeds, and it records the scores and progress it is given.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        // Last score per board and last progress per achievement.
        public Dictionary<string, long> scores = new Dictionary<string, long>();
        public Dictionary<string, double> progress = new Dictionary<string, double>();

        class User : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                if (callback != null) callback(true);
            }
        }

        readonly User user = new User();
        public ILocalUser localUser { get { return user; } }

        public static PlayGamesPlatform Activate()
        {
            var p = new PlayGamesPlatform();
            Social.Active = p;
            return p;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            if (callback != null) callback(true);
        }

        public void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            progress[achievementID] = value;
            if (callback != null) callback(true);
        }

        public void ShowLeaderboardUI() { }
        public void ShowAchievementsUI() { }
    }
}
