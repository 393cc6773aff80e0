/*
 * Connects the game to Google Play Games through Unity's Social API: it reports leaderboard scores
 * and achievement progress and opens the platform's UI. Awake activates the platform, indexes the
 * score settings by ZRScore into setts or replSetts according to their replace flag, loads saved
 * achievement progress and authenticates the user. The static SendScore and CheckAchievement calls
 * work through instance and do nothing until Awake has set it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class ZRGameServices : MonoBehaviour
{
    public static ZRGameServices instance;

    [Header("Scores")]
    public List<ZRScoreSetting> settings = new List<ZRScoreSetting>();

    [Header("Achieves")]
    public List<ZRAchievementSettings> achievements = new List<ZRAchievementSettings>();

    /// <summary>
    /// Only the first setting for each ZRScore is kept in each dictionary and later duplicates are
    /// skipped, so a score can appear at most once in each.
    /// </summary>
    public Dictionary<ZRScore, ZRScoreSetting> setts = new Dictionary<ZRScore, ZRScoreSetting>();
    public Dictionary<ZRScore, ZRScoreSetting> replSetts = new Dictionary<ZRScore, ZRScoreSetting>();

    void Awake()
    {
        instance = this;

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        for (int i = 0; i < settings.Count; i++)
        {
            if (!settings[i].replace)
            {
                if (setts.ContainsKey(settings[i].score)) continue;
                setts.Add(settings[i].score, settings[i]);
            }
            else
            {
                if (replSetts.ContainsKey(settings[i].score)) continue;
                replSetts.Add(settings[i].score, settings[i]);
            }
        }
        
        for (int i = 0; i < achievements.Count; i++)
        {
            achievements[i].Load();
        }
        Social.localUser.Authenticate((bool success) =>{
            if (success) Debug.Log("Social.localUser.Authenticate success");
            else Debug.LogWarning("Social.localUser.Authenticate not success!");
        });
    }

    void OnLevelWasLoaded(int id)
    {
        // Loading the hangar scene makes this component the instance again.
        if (Application.loadedLevelName == "lev_Hangar")
        {
            instance = this;
        }
    }

    /// <summary>
    /// With replace, value is looked up in replSetts and reported as given. Otherwise it is added
    /// to a running total stored in PlayerPrefs under sc_ plus the score name, and the total is
    /// reported; for example, a stored 120 plus a value of 30 stores and reports 150. Scores with
    /// no setting are ignored and nothing is stored for them.
    /// </summary>
    public static void SendScore(ZRScore score, int value, bool replace = false)
    {
        if (instance == null) return;
        Dictionary<ZRScore, ZRScoreSetting> s =
            (replace)
            ? instance.replSetts
            : instance.setts;
        if (s == null) return;
        if (!s.ContainsKey(score)) return;

        if (!replace)
        {
            value += PlayerPrefs.GetInt("sc_" + score.ToString(), 0);
            PlayerPrefs.SetInt("sc_" + score.ToString(), value );
        }

        Social.ReportScore(value, s[score].id, (bool success) => { if (success) Debug.Log("Social.ReportScore");});
    }

    public static void CheckAchievement(int id, int value, bool replace)
    {
        if (instance == null) return;
        // id indexes the achievements list. Out-of-range ids, and achievements whose purpose has
        // peaked, are ignored.
        if (id < 0 || id > instance.achievements.Count - 1) return;

        ZRAchievementSettings achieve = instance.achievements[id];
        if (achieve.purpose.peaked) return;

        if (replace) achieve.purpose.current = value;
        else
        {
            achieve.purpose.current += value;
        }

        // Progress is sent as a rounded whole percent, so a purpose percent of 0.456 reports 46.
        int curr = Mathf.RoundToInt(achieve.purpose.percent * 100);
        Debug.Log(achieve.name + ": " + curr + "%");
        Social.ReportProgress(achieve.id, (double)curr, (bool success) => 
        {
            if (success)
            {
                Debug.Log("Social.ReportProgress");
            }
            else
            {
                Debug.Log("!Social.ReportProgress");
            }
        });

        // Progress is saved even when the report fails.
        achieve.Save();
    }

    public void ShowScores()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
}

[Serializable]
public class ZRScoreSetting
{
    public ZRScore score;
    public string name = "Score1";
    /// <summary>
    /// Picks which dictionary Awake puts this setting into, and so whether SendScore accumulates
    /// it.
    /// </summary>
    public bool replace;
    /// <summary>
    /// Leaderboard id passed to Social.ReportScore.
    /// </summary>
    public string id = string.Empty;
}

[Serializable]
public class ZRAchievementSettings
{
    /// <summary>
    /// Keys the PlayerPrefs entry for this achievement's progress; id is the achievement id passed
    /// to Social.ReportProgress.
    /// </summary>
    public int achievementId;
    public string name = "Achieve1";
    public string id = string.Empty;

    public ZRValue purpose = new ZRValue(0f, 0f, 500f);

    public void Save()
    {
        // Progress is stored truncated to an int.
        PlayerPrefs.SetInt("Achievement_" + achievementId, (int)purpose.current);
    }

    public void Load()
    {
        purpose.current = PlayerPrefs.GetInt("Achievement_" + achievementId, 0);
    }
}
