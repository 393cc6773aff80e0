using System;
using UnityEngine;

/// <summary>
/// A paint colour with its price per slot.
/// </summary>
[Serializable]
public class ZRColor
{
    public int id;

    public int cost;

    public Color color;
}
