/*
 * Tracks a kill streak with a required weapon and pays experience when it completes. Check runs on
 * each kill: a kill with another weapon resets tracking, while a matching kill starts tracking
 * through Begin and counts down frags. Complete records the combo in the killer's statistics and
 * hands it to ZRComboSystem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZRCombo
{

    public string name = string.Empty;

    public int id = -1;

    public Sprite icon;

    public List<string> title = new List<string>();

    /// <summary>
    /// A value of -1 accepts kills from any weapon.
    /// </summary>
    public int weaponId = -1;

    public ZRValue frags = new ZRValue(5f);

    public ZRValue timer = new ZRValue(5f);

    public int expaAward = 100;

    public int expaOpenAward = 1000;

    /// <summary>
    /// True while a streak is being counted; Begin does nothing while it is set.
    /// </summary>
    public bool check;

    public void Begin()
    {
        if (this.check)
        {
            return;
        }
        this.check = true;
        this.frags.Refresh();
        this.timer.Refresh();
        ZRComboSystem.BeginCheck(this);
    }

    public int GetAward()
    {
        // While the stored value for this combo id is 0, the larger unlock award is paid.
        if (PlayerPrefs.GetInt("Combo_" + this.id, 0) == 0)
        {
            return this.expaOpenAward;
        }
        return this.expaAward;
    }

    /// <summary>
    /// The award for count completions in one battle: only the first can pay the unlock award.
    /// </summary>
    public int GetAward(int count)
    {
        // For example, three completions before unlock give 1000 + 2 × 100 = 1200 with the default
        // awards, and zero completions give 0.
        return count > 0 ? this.GetAward() + (count - 1) * this.expaAward : 0;
    }

    public void Complete(Transform victim, ZRCommonSettings killer)
    {
        this.check = false;
        killer.statistic.ExecuteCombo(this.id);
        ZRComboSystem.CompleteCombo(this, victim);
    }

    public void Check(ZRVehicle killer, int weaponId, ZRVehicle victim)
    {
        // Kills by vehicles not under player control never count.
        if (!killer.playerControlled)
        {
            return;
        }
        if (this.weaponId != weaponId && this.weaponId != -1)
        {
            this.check = false;
            return;
        }
        this.Begin();
        // Each matching kill lowers the counter by one, and the streak completes once it reaches
        // zero.
        this.frags.current -= 1f;
        if (this.frags.current <= 0f)
        {
            this.Complete(victim.transform, killer.commonSettings);
        }
    }
}
