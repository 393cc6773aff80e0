using System;
using UnityEngine;

/// <summary>
/// Player rank, reached at a battles count; id is its position in ZRStaff.ranks.
/// </summary>
[Serializable]
public class ZRRank
{
    public int id;

    /// <summary>
    /// A localization key; never null, so a blank rank still translates.
    /// </summary>
    public string name = string.Empty;

    public Color color;

    public int battles;
}
