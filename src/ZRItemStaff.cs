/*
 * Holds base data for an item that can be bought and levelled: lock state, prices, an experience
 * track, and a list of per-level entries. The current level in expa selects which ZRLevelUp
 * supplies settings, which level-up window is shown next, and the next upgrade cost. Upgrade
 * advances that level and marks the item Upgraded at maxLevel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZRItemStaff
{
    public int id;

    public string name = "Item";

    public Sprite icon;

    public List<string> descriptions = new List<string>();

    public int cost = 1000;

    public int expaCost = 500;

    public ZRItemState state;

    public bool enabled = true;

    /// <summary>
    /// Its level indexes both levelUps and expa.costTable.
    /// </summary>
    public ZRExperience expa;
    public List<ZRLevelUp> levelUps = new List<ZRLevelUp>();

    public virtual void Unlock()
    {
        this.state = ZRItemState.Unlocked;
    }

    public virtual void Buy()
    {
        this.state = ZRItemState.Bought;
    }
	
	public virtual void ShowLevelUp()
	{
		// Nothing is shown when there is no entry beyond the current level.
		if(this.levelUps.Count > this.expa.level + 1)
		{
			ZRWindowLevelUp.Show(this.levelUps[this.expa.level + 1]);
		}
	}

    public virtual void Upgrade()
    {
        this.expa.level++;
        // The experience window is rebuilt for the new level from the same running total.
        this.expa.experience = this.expa.GetExpFromLevel(this.expa.level, (int)this.expa.experience.current);
        if (this.expa.level >= this.expa.maxLevel)
        {
            this.state = ZRItemState.Upgraded;
        }
    }

	public int GetNextLevelExpaCost()
	{
		// Returns 99999 once the level passes the end of the cost table.
		if(this.expa.costTable.Count > this.expa.level)
		{
			return this.expa.costTable[this.expa.level];
		}
		return 99999;
	}

    public virtual ZRLevelUp GetCurrentLevel()
    {
        // Example with five entries: level 2 returns entry 3, while level 3 and above return entry
        // 4, the last. An empty list throws.
        if (this.levelUps.Count > this.expa.level + 2)
        {
            return this.levelUps[this.expa.level + 1];
        }
        return this.levelUps[this.levelUps.Count - 1];
    }

    public virtual void StartLevelUpTimer()
    {
        if (this.levelUps.Count <= this.expa.level + 1)
        {
            return;
        }
        this.levelUps[this.expa.level].timer.Save();
    }

    public virtual ZRSettings GetSettings(int level)
    {
		if(this.levelUps.Count == 0)
		{
			Debug.Log(name + ": levels.Count == 0".SetFormating("color:red"));
			return new ZRSettings();
		}
		
        // The level is clamped to the last entry, and a clone of the stored settings is returned.
        return this.levelUps[Mathf.Min(this.levelUps.Count - 1, level)].settings.Clone();
    }

    public virtual ZRSettings GetSettings()
    {
        if (this.levelUps.Count == 0)
        {
			Debug.Log(name + ": levels.Count == 0".SetFormating("color:red"));
            return new ZRSettings();
        }
        int index = this.expa.level;
        // Levels past the end use the last entry.
        if (this.levelUps.Count <= this.expa.level)
        {
            index = this.levelUps.Count - 1;
        }
        return this.levelUps[index].settings.Clone();
    }
}
