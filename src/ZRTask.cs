/*
 * Holds one mission's data and runs its life cycle. Begin charges keys and records progress, End
 * turns a completion percent into Complete plus a proportional award, and Fail only changes
 * status. Init indexes conditions by statistic and by peak action, GetComplexity picks the
 * difficulty tier for the current vehicle, and targets form a runtime set without duplicates. Main
 * quest progress is kept in PlayerPrefs under MainQuest_ plus the act, which ZRExtensions.GetNext
 * reads to pick the next task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void OnTaskStatusChangedHandler(ZRTaskStatus status);

[Serializable]
public class ZRTask
{
    public string title = "Task_0";

    public int nextId = -1;

    public bool enabled = true;
    public string name;
    public string text;
    public Sprite screen;
    public string part;
    public int act;
    public int id;

    public string description;

    public ZRTaskType type;

    public ZRTaskStatus status;

    public int money;

    public int expa;

    public int keys = 1;

    public float time = 120f;
    public string actor = "Task_0_Actor";

    public Sprite icon;
    public Sprite actorIcon;

    [Range(-1, 5)]
    public List<int> maps = new List<int>();

    public ZRTaskAction action = ZRTaskAction.Task;

    public List<ZRCondition> conditions = new List<ZRCondition>();
    [NonSerialized]
    public List<ZRTaskTarget> targets = new List<ZRTaskTarget>();

    public List<ZRComplexitySettings> settings = new List<ZRComplexitySettings>();

    /// <summary>
    /// Built by Init. Both dictionaries hold the same condition objects as conditions, grouped two
    /// ways.
    /// </summary>
    public Dictionary<ZRStatisticParam, List<ZRCondition>> conds = new Dictionary<ZRStatisticParam, List<ZRCondition>>();
    public Dictionary<ZRPeakParamAction, List<ZRCondition>> condsComplete = new Dictionary<ZRPeakParamAction, List<ZRCondition>>();

    public event OnTaskStatusChangedHandler OnTaskStatusChangedEvent = delegate(ZRTaskStatus a) { };

    /// <summary>
    /// Recomputed on each access from the current vehicle.
    /// </summary>
    public ZRComplexitySettings complexity
    {
        get
        {
            return this.GetComplexity();
        }
    }

    public List<ZRComplexitySettings> CloneComplexity()
    {
        List<ZRComplexitySettings> list = new List<ZRComplexitySettings>();
        for (int i = 0; i < this.settings.Count; i++)
        {
            list.Add(this.settings[i].Clone());
        }
        return list;
    }

    public void Init()
    {
        // Clearing first makes repeated calls rebuild the lookups instead of adding duplicates.
        this.conds.Clear();
        this.condsComplete.Clear();
        for (int i = 0; i < this.conditions.Count; i++)
        {
            if (!this.conds.ContainsKey(this.conditions[i].param))
            {
                this.conds.Add(this.conditions[i].param, new List<ZRCondition>());
            }
            this.conds[this.conditions[i].param].Add(this.conditions[i]);
            if (!this.condsComplete.ContainsKey(this.conditions[i].peakAction))
            {
                this.condsComplete.Add(this.conditions[i].peakAction, new List<ZRCondition>());
            }
            this.condsComplete[this.conditions[i].peakAction].Add(this.conditions[i]);
        }
    }

    public bool Begin()
    {
        // Non-tournament tasks pay their keys up front and stop with nothing else changed when
        // ChangeValue returns false. Tournaments pay in Complete instead.
        if (type != ZRTaskType.Tournament && !ZRPlayer.ChangeValue(ZRUserParam.Keys, -keys))
        {
            Debug.Log("Count of keys is zero");
            return false;
        }
        if (this.type == ZRTaskType.Main)
        {
            // This lets GetNext return to this task until Complete stores nextId.
            PlayerPrefs.SetInt("MainQuest_" + this.act, this.id);
        }
        if (this.action == ZRTaskAction.Survival)
        {
            // Each successful call appends one time goal, for example 115 for a 120-second task.
            // The goal reaches conds only when Init runs afterward.
            this.conditions.Add(new ZRCondition("Time", ZRStatisticParam.Time, ZRPeakParamAction.Complete, (int)this.time - 5));
        }
        Debug.Log(ZRExtensions.SetFormating(this.name + " Begun", "color:green"));
        this.status = ZRTaskStatus.Begin;
        this.OnTaskStatusChangedEvent(ZRTaskStatus.Begin);
        return true;
    }

    public void SetTexts()
    {
        this.name = "Task_" + this.id + "_Name";
        this.description = "Task_" + this.id + "_Description";
        this.text = "Task_" + this.id + "_Text";
        this.part = "Task_" + this.id + "_Part";
    }

    public ZRComplexity GetRandomComplexity()
    {
        // The int overload excludes 5, so values 0 to 4 are produced.
        return (ZRComplexity)UnityEngine.Random.Range(0, 5);
    }

    public ZRComplexitySettings GetComplexity()
    {
        if (this.settings.Count == 0)
        {
            return null;
        }
        ZRVehicleStaff currentVehicle = ZRStaff.GetCurrentVehicle();
        if (currentVehicle == null)
        {
            return null;
        }
        // Falls back to the last tier when nothing matches.
        ZRComplexitySettings result = this.settings[this.settings.Count - 1];
        for (int i = 0; i < this.settings.Count; i++)
        {
            // The scan stops at the first tier bound to another vehicle, so later tiers are never
            // tried.
            if (this.settings[i].vehicleId >= 0 && this.settings[i].vehicleId != currentVehicle.id)
            {
                break;
            }
            // The first tier the vehicle meets wins. At level 1 with 2 slots, a tier needing level
            // 3 is skipped and one needing level 1 and 2 upgrades is taken.
            if (this.settings[i].vehicleLevel <= currentVehicle.expa.level && this.settings[i].upgrades <= currentVehicle.slots.Count)
            {
                result = this.settings[i];
                break;
            }
        }
        return result;
    }

    public bool RemoveTarget(ZRTaskTarget target)
    {
        if (this.targets.Contains(target))
        {
            this.targets.Remove(target);
        }
        // Returns true whether or not the target was present.
        return true;
    }

    public void AddTarget(ZRTaskTarget target)
    {
        if (!this.targets.Contains(target))
        {
            this.targets.Add(target);
        }
    }

    public void End(float percent)
    {
        Debug.Log("Task: " + this.name + " End!");
        // Only a task in Begin status ends. After Complete changes the status, a second End does
        // nothing, while a partial End leaves the status at Begin.
        if (this.status != ZRTaskStatus.Begin)
        {
            return;
        }
        // 0.99 is the completion threshold, but the award runs for any percent: 0.5 of 200 expa
        // pays 100.
        if (percent > 0.99f)
        {
            this.Complete();
        }
        this.Award(percent);
    }

    public void Fail()
    {
        // No event is raised for failure.
        this.status = ZRTaskStatus.Fail;
    }

    public void Complete()
    {
        this.status = ZRTaskStatus.Complete;
        if (this.type == ZRTaskType.Tournament)
        {
            // Tournament keys are charged here rather than in Begin, and the result of the charge
            // is not checked.
            ZRPlayer.ChangeValue(ZRUserParam.Keys, -this.keys);
        }
        if (this.type == ZRTaskType.Main)
        {
            // A nextId of -1 makes GetNext return null for this act.
            PlayerPrefs.SetInt("MainQuest_" + this.act, this.nextId);
        }
        Debug.Log("Task " + this.name + " completed");
        this.OnTaskStatusChangedEvent(ZRTaskStatus.Complete);
    }

    public void Award(float percent)
    {
        // Amounts are truncated toward zero after scaling.
        ZRPlayer.ChangeValue(ZRUserParam.Expa, (int)(this.expa * percent));
        ZRPlayer.ChangeValue(ZRUserParam.Money, (int)(this.money * percent));
    }
}
