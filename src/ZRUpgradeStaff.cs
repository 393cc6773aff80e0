using System;
using UnityEngine;

/// <summary>
/// A vehicle upgrade: bought with money, then levelled with expa per level until Upgraded. State
/// and level are kept under "Upgrade(id)_State" and "Upgrade(id)_Expa".
/// </summary>
[Serializable]
public class ZRUpgradeStaff : ZRItemStaff
{
    public void Init()
    {
        this.expa.Init("Upgrade(" + this.id + ")_Expa");
        this.state = (ZRItemState)PlayerPrefs.GetInt("Upgrade(" + this.id + ")_State", (int)this.state);
        // The expa total cannot tell the last level from the one before it.
        if (this.state == ZRItemState.Upgraded)
        {
            this.expa.level = this.expa.maxLevel;
        }
    }

    /// <summary>
    /// Pays cost in money until bought, then the next level's expa cost; false when short or
    /// already Upgraded.
    /// </summary>
    public new bool Buy()
    {
        if (this.state < ZRItemState.Bought)
        {
            if (!ZRPlayer.ChangeValue(ZRUserParam.Money, -this.cost))
            {
                return false;
            }
            base.Buy();
            this.Save();
            return true;
        }
        if (this.state == ZRItemState.Upgraded)
        {
            return false;
        }
        if (!ZRPlayer.ChangeValue(ZRUserParam.Expa, -this.GetNextLevelExpaCost()))
        {
            return false;
        }
        this.Upgrade();
        return true;
    }

    /// <summary>
    /// The bar starts at the new level, so the saved total gives that level back.
    /// </summary>
    public override void Upgrade()
    {
        base.Upgrade();
        this.expa.experience.current = this.expa.experience.min;
        this.Save();
    }

    void Save()
    {
        PlayerPrefs.SetInt("Upgrade(" + this.id + ")_State", (int)this.state);
        this.expa.Save("Upgrade(" + this.id + ")_Expa");
    }
}
