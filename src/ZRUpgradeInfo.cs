using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of ZRUpgradesInfo: level pips, free-upgrade background, empty mark and icon.
/// </summary>
[Serializable]
public class ZRUpgradeInfo
{
    public ZRLevelGroup levelGroup;

    public Image bg;

    public GameObject empty;

    public Image image;
}
