/*
 * Turns a saved experience total into a level and the experience window for that level. Init fills
 * in missing level tables, reads the total from PlayerPrefs, and sets level and experience.
 * Calculate re-derives both once the window is full. Save writes the running total back under the
 * same key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZRExperience
{
    public int maxLevel = 5;
    public int level;
    public ZRValue experience = new ZRValue(100f);
    /// <summary>
    /// Experience needed for each level step; a level is found by summing the entries in order.
    /// </summary>
    public List<int> experienceTable = new List<int>();
    /// <summary>
    /// Upgrade costs indexed by the current level, read by ZRItemStaff.GetNextLevelExpaCost.
    /// </summary>
    public List<int> costTable = new List<int>();

    public bool maximum
    {
        get
        {
            return this.level == this.maxLevel;
        }
    }

    public ZRValue Init(string key, ZRItemType type = ZRItemType.Vehicle)
    {
        if (this.maxLevel == 0)
        {
            this.maxLevel = 5;
        }
        if (this.experienceTable.Count == 0)
        {
            this.experienceTable.Add(500);
            this.experienceTable.Add(700);
        }
        // With exactly two seed entries, the table grows to maxLevel entries. Each new entry is
        // 0.45 times the last plus 0.75 times the one before, so 500, 700 continues with about
        // 690.
        if (this.experienceTable.Count == 2)
        {
            for (int i = 1; i < this.maxLevel - 1; i++)
            {
                this.experienceTable.Add((int)(this.experienceTable[i] * 0.45f + this.experienceTable[i - 1] * 0.75f));
            }
        }
        if (this.costTable.Count == 0)
        {
            this.costTable.Add(256);
            this.costTable.Add(384);
        }
        // Cost growth weights the last entry by 0.75 and the one before by 0.45, so 256, 384
        // continues with about 403.
        if (this.costTable.Count == 2)
        {
            for (int j = 1; j < this.maxLevel - 1; j++)
            {
                this.costTable.Add((int)(this.costTable[j] * 0.75f + this.costTable[j - 1] * 0.45f));
            }
        }
        int expa = PlayerPrefs.GetInt(key, 0);
        this.level = this.GetLevelFromExperience(expa);
        this.experience = this.GetExpFromLevel(this.level, expa);
        return this.experience;
    }

    public int GetLevelFromExperience(int expa)
    {
        int sum = 0;
        int result = 0;
        // Example with 500, 700: a total of 600 passes 500 but not 1200, giving level 1. A total
        // beyond the whole table returns the last index.
        for (int i = 0; i < this.experienceTable.Count; i++)
        {
            sum += this.experienceTable[i];
            result = i;
            if (expa < sum)
            {
                return i;
            }
        }
        return result;
    }

    public ZRValue GetExpFromLevel(int level, int expa)
    {
        if (level > this.experienceTable.Count - 1)
        {
            level = this.experienceTable.Count - 1;
        }
        // begin is the sum of all earlier levels. For level 1 in 500, 700 that is 500, and the
        // window ends at 1200.
        int begin = 0;
        for (int i = 0; i < level; i++)
        {
            begin += this.experienceTable[i];
        }
        int step = 0;
        if (level < this.experienceTable.Count - 1)
        {
            step = this.experienceTable[level];
        }
        else
        {
            // At the last table index the window has no width, and the total is pinned to its
            // start.
            expa = begin;
        }
        return new ZRValue(begin, expa, begin + step);
    }

    public bool Calculate()
    {
        // Does nothing and returns false until the window reports peaked.
        if (!this.experience.peaked)
        {
            return false;
        }
        this.level = this.GetLevelFromExperience((int)this.experience.current);
        this.experience = this.GetExpFromLevel(this.level, (int)this.experience.current);
        return true;
    }

    public void Save(string key)
    {
        PlayerPrefs.SetInt(key, (int)this.experience.current);
    }
}
