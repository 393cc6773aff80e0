/*
 * Defines a goal on one statistic parameter: once progress reaches value, peakAction applies.
 */
using System;
using UnityEngine;

[Serializable]
public class ZRCondition
{
    public string name = "Condition_1";

    public ZRStatisticParam param;

    public ZRPeakParamAction peakAction = ZRPeakParamAction.Complete;

    public int value = 1;
    /// <summary>
    /// Runtime progress only, excluded from serialization. maximum turns true once it reaches
    /// value, so the default value of 1 is met by the first count.
    /// </summary>
    [NonSerialized]
    public int current;

    public ZRCondition()
    {
    }

    public ZRCondition(string name, ZRStatisticParam param, ZRPeakParamAction peakAction, int value)
    {
        this.name = name;
        this.param = param;
        this.peakAction = peakAction;
        this.value = value;
    }

    public bool maximum
    {
        get
        {
            return this.current >= this.value;
        }
    }
}
