/*
 * Holds the display name, description and color shown for a difficulty level.
 */
using System;
using UnityEngine;

[Serializable]
public class ZRComplexityVisualSettings
{
    public string name;

    public string description;

    public ZRComplexity complexity;

    public Color color;
}
