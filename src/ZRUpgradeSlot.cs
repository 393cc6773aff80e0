using System;
using UnityEngine;

/// <summary>
/// One upgrade slot of a vehicle; upgId -1 is empty. Saved under its key once Init gave it one.
/// </summary>
[Serializable]
public class ZRUpgradeSlot
{
    public int upgId = -1;

    [NonSerialized]
    public string key;

    public void Init(string key)
    {
        this.key = key;
        this.upgId = PlayerPrefs.GetInt(key, this.upgId);
    }

    public void SetUpgrade(int id)
    {
        this.upgId = id;
        if (!string.IsNullOrEmpty(this.key))
        {
            PlayerPrefs.SetInt(this.key, id);
        }
    }
}
