using System;
using UnityEngine;
[Serializable]
public class ZRModuleStaff : ZRItemStaff
{
    public ZRModuleStaff()
    {

    }

    public void Init()
    {
        this.expa.Init("Module(" + this.id + ")_Expa", ZRItemType.Weapon);
    }

    /// <summary>
    /// Adds experience, levels up when the bar peaks, and always saves the total under the same key
    /// Init reads.
    /// </summary>
    public void ChangeExpa(int delta)
    {
        this.expa.experience.current += delta;
        if (this.expa.experience.peaked)
        {
            this.LevelUp();
        }
        else
        {
            this.expa.Save("Module(" + this.id + ")_Expa");
        }
    }

    /// <summary>
    /// Raises the level and saves a total that reaches at least the new level's start, so Init
    /// reads the same level back.
    /// </summary>
    public void LevelUp()
    {
        this.Upgrade();
        this.expa.experience.current = Mathf.Max(this.expa.experience.current, this.expa.experience.min);
        this.expa.Save("Module(" + this.id + ")_Expa");
    }
}
