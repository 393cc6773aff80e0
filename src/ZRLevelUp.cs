/*
 * Describes one step on an item's level track: display texts, costs, a timer, and the stat
 * settings for that level. Complete finishes the timer and then applies the step's effect on the
 * vehicle. A Slot step buys a slot, a Uniq step installs or levels the ability, and other types
 * only finish the timer.
 */
using System;
using UnityEngine;

[Serializable]
public class ZRLevelUp
{
    public int level;

    public int index;

    public Sprite icon;

    public ZRTimer timer;

    public int transportCost;

    public string text = "LevelUp!";

    public ZRLevelType type = ZRLevelType.Settings;

    public string title = "Ultimate is opened";

    [Multiline(5)]
    public string description = "EEEE";

    public int expa = 150;

    public int cost = 1000;

    public float videoTimePercent = 0.2f;
    public int videoTimeValue = 3600;

    public ZRSettings settings = new ZRSettings();
    public ZRLevelUp()
    {
    }

    public ZRLevelUp(int level, string text, Sprite icon, string title, string description, ZRLevelType type)
    {
        this.level = level;
        this.text = text;
        this.icon = icon;
        this.title = title;
        this.description = description;
        this.type = type;
    }

    /// <summary>
    /// Only level, text, icon, title, description and type are carried over. Index, costs, timer
    /// and settings take whatever the field declarations give a new instance.
    /// </summary>
    public  ZRLevelUp Clone()
    {
        return new ZRLevelUp(this.level, this.text, this.icon, this.title, this.description, this.type);
    }

    public void Complete(ZRVehicleStaff vehicle)
    {
        Debug.Log(this.title + ": " + this.type);
        // The timer is finished before the step's effect, whatever the step's type.
        this.timer.Complete();
        switch (this.type)
        {
            case ZRLevelType.Slot:
                vehicle.BuySlot();
                break;

            case ZRLevelType.Uniq:
                // The way's first step installs the ability, a later one levels it.
                if (this.index == 0)
                {
                    ZRStaff.SetWeapon(vehicle.id, ZRBattleSlot.Unique, vehicle.abilityId);
                }
                else
                {
                    ZRStaff.GetModules()[vehicle.abilityId].LevelUp();
                }
                break;
        }
    }
}
