using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One paint slot of a vehicle: the colour ids it allows (keys into ZRStaff.colorsById) and the one
/// applied. installed should be one of colors.
/// </summary>
[Serializable]
public class ZRPaintSlot
{
    public List<int> colors = new List<int>();

    public int installed;
}
