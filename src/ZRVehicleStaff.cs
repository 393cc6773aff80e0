using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hangar data for one vehicle. levelUps[0] is the base level; the rest are grouped by type into
/// the level-up ways (lUpsDict), each taken in order. Every level-up done raises expa.level by one.
/// Saved under "Vehicle(id)_..." keys; the weapon choice under the "_Module(slot)" keys SetWeapon
/// writes.
/// </summary>
[Serializable]
public class ZRVehicleStaff : ZRItemStaff
{
    public int mainWeaponId;

    /// <summary>
    /// Module index of the vehicle's ability; -1 for none.
    /// </summary>
    public int abilityId = -1;

    /// <summary>
    /// -1 while the ability is not installed.
    /// </summary>
    public int abilityInstalled = -1;

    public int rent;

    public int slotsCount;
    public List<ZRUpgradeSlot> slots = new List<ZRUpgradeSlot>();

    public List<ZRPaintSlot> colors = new List<ZRPaintSlot>();

    /// <summary>
    /// Index in levelUps of the running level-up; -1 when none runs.
    /// </summary>
    [NonSerialized]
    public int inUpgrade = -1;

    [NonSerialized]
    public Dictionary<ZRLevelType, List<ZRLevelUp>> lUpsDict = new Dictionary<ZRLevelType, List<ZRLevelUp>>();

    /// <summary>
    /// Level-ups done per way.
    /// </summary>
    [NonSerialized]
    Dictionary<ZRLevelType, int> wayLevels = new Dictionary<ZRLevelType, int>();

    string Key(string name)
    {
        return "Vehicle(" + this.id + ")_" + name;
    }

    public void Init()
    {
        this.expa.Init(Key("Expa"), ZRItemType.Vehicle);
        this.state = (ZRItemState)PlayerPrefs.GetInt(Key("State"), (int)this.state);
        // The expa total cannot tell the last level from the one before it.
        if (this.state == ZRItemState.Upgraded)
        {
            this.expa.level = this.expa.maxLevel;
        }

        this.mainWeaponId = PlayerPrefs.GetInt(Key("Module(" + ZRBattleSlot.Main + ")"), this.mainWeaponId);
        this.abilityInstalled = PlayerPrefs.GetInt(Key("Module(" + ZRBattleSlot.Unique + ")"), this.abilityInstalled);
        this.inUpgrade = PlayerPrefs.GetInt(Key("InUpgrade"), -1);

        this.slotsCount = PlayerPrefs.GetInt(Key("Slots"), Mathf.Max(this.slotsCount, this.slots.Count));
        for (int i = 0; i < this.slotsCount; i++)
        {
            if (i == this.slots.Count)
            {
                this.slots.Add(new ZRUpgradeSlot());
            }
            this.slots[i].Init(Key("Slot(" + i + ")"));
        }

        for (int i = 0; i < this.colors.Count; i++)
        {
            this.colors[i].installed = PlayerPrefs.GetInt(Key("Color(" + i + ")"), this.colors[i].installed);
        }

        this.lUpsDict = new Dictionary<ZRLevelType, List<ZRLevelUp>>();
        this.wayLevels = new Dictionary<ZRLevelType, int>();
        for (int i = 0; i < this.levelUps.Count; i++)
        {
            ZRLevelUp lUp = this.levelUps[i];
            if (lUp.timer == null)
            {
                lUp.timer = new ZRTimer(Key("LevelUp(" + i + ")"));
            }
            else
            {
                lUp.timer.key = Key("LevelUp(" + i + ")");
            }

            // The base level is no step of a way.
            if (i == 0)
            {
                continue;
            }

            if (!this.lUpsDict.ContainsKey(lUp.type))
            {
                this.lUpsDict.Add(lUp.type, new List<ZRLevelUp>());
                this.wayLevels.Add(lUp.type, PlayerPrefs.GetInt(Key("Way(" + lUp.type + ")"), 0));
            }
            lUp.index = this.lUpsDict[lUp.type].Count;
            this.lUpsDict[lUp.type].Add(lUp);
        }
    }

    /// <summary>
    /// The next level-up of the way. A way with all done gives a copy of its last one with an index
    /// past any level group, so it reads full and cannot be chosen.
    /// </summary>
    public ZRLevelUp GetLevelByWay(ZRLevelType type)
    {
        List<ZRLevelUp> list = this.lUpsDict[type];
        if (this.wayLevels[type] < list.Count)
        {
            return list[this.wayLevels[type]];
        }
        ZRLevelUp last = list[list.Count - 1].Clone();
        last.index = int.MaxValue;
        return last;
    }

    /// <summary>
    /// Expa of the cheapest next level-up; 99999 when none is left.
    /// </summary>
    public int GetLevelCost()
    {
        int result = 99999;
        if (this.state == ZRItemState.Upgraded)
        {
            return result;
        }
        foreach (KeyValuePair<ZRLevelType, List<ZRLevelUp>> way in this.lUpsDict)
        {
            if (this.wayLevels[way.Key] < way.Value.Count)
            {
                result = Mathf.Min(result, way.Value[this.wayLevels[way.Key]].expa);
            }
        }
        return result;
    }

    /// <summary>
    /// Starts a level-up (already paid for): its timer runs from now.
    /// </summary>
    public void Upgrade(ZRLevelUp levelUp)
    {
        this.inUpgrade = this.levelUps.IndexOf(levelUp);
        PlayerPrefs.SetInt(Key("InUpgrade"), this.inUpgrade);
        levelUp.timer.Save();
    }

    /// <summary>
    /// Completes the running level-up: its reward, one level more, and the way advanced.
    /// </summary>
    public void LevelUp()
    {
        if (this.inUpgrade == -1)
        {
            return;
        }
        ZRLevelUp levelUp = this.levelUps[this.inUpgrade];
        this.inUpgrade = -1;
        PlayerPrefs.SetInt(Key("InUpgrade"), -1);

        this.wayLevels[levelUp.type]++;
        PlayerPrefs.SetInt(Key("Way(" + levelUp.type + ")"), this.wayLevels[levelUp.type]);

        levelUp.Complete(this);
        this.Upgrade();

        if (ZRVehicleInfo.instance != null)
        {
            ZRVehicleInfo.Refresh();
        }
    }

    public void BuySlot()
    {
        ZRUpgradeSlot slot = new ZRUpgradeSlot();
        slot.Init(Key("Slot(" + this.slots.Count + ")"));
        this.slots.Add(slot);
        this.slotsCount = this.slots.Count;
        PlayerPrefs.SetInt(Key("Slots"), this.slotsCount);
    }

    public int GetTransportCost()
    {
        if (this.levelUps.Count == 0)
        {
            return 0;
        }
        return this.levelUps[Mathf.Min(this.expa.level, this.levelUps.Count - 1)].transportCost;
    }

    public void BuyColor(int slot, int colorId)
    {
        this.colors[slot].installed = colorId;
        PlayerPrefs.SetInt(Key("Color(" + slot + ")"), colorId);
    }

    public int[] GetInstalledColors()
    {
        int[] result = new int[this.colors.Count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = this.colors[i].installed;
        }
        return result;
    }

    /// <summary>
    /// Opens the level-up ways for this vehicle.
    /// </summary>
    public override void ShowLevelUp()
    {
        ZRWindowLevelUp.Show(this);
    }

    public override void Unlock()
    {
        base.Unlock();
        PlayerPrefs.SetInt(Key("State"), (int)this.state);
    }

    public override void Buy()
    {
        base.Buy();
        PlayerPrefs.SetInt(Key("State"), (int)this.state);
    }

    /// <summary>
    /// The bar starts at the new level, so the saved total gives that level back.
    /// </summary>
    public override void Upgrade()
    {
        base.Upgrade();
        this.expa.experience.current = this.expa.experience.min;
        this.expa.Save(Key("Expa"));
        PlayerPrefs.SetInt(Key("State"), (int)this.state);
    }
}
