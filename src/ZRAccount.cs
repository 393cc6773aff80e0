using System;
using UnityEngine;

/// <summary>
/// Account tier: duration in seconds and the award multipliers. ZRStaff.accounts[0] is the base one.
/// </summary>
[Serializable]
public class ZRAccount
{
    public ZRAccountType type;

    public int time;

    public float expa = 1f;

    public float money = 1f;
}
