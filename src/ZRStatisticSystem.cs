/*
 * Collects one battle's statistics and turns them into experience and money. Callers add to
 * parameters through AdditionParameter, which raises the change event, and count combos through
 * ExecuteCombo. CalculateAward then replaces the expa and money fields with the final award, and
 * SaveToDevice adds them to the stored totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void OnStatisticParamChangedHandler(ZRStatisticParam param);

[Serializable]
public class ZRStatisticSystem
{

    /// <summary>
    /// The constructor seeds seven parameters at 0. AdditionParameter on any other key throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<ZRStatisticParam, float> parameters = new Dictionary<ZRStatisticParam, float>();

    /// <summary>
    /// Completion counts keyed by combo id; the constructor creates ids 0 to 3 only.
    /// </summary>
    public Dictionary<int, int> combos = new Dictionary<int, int>();

    public int expa = 150;

    public int money = 750;

    public int multyExpa = 5;

    public int singleExpa = 1;

    public float damK = 0.25f;

    public int multyFragMoney = 50;

    public int singleFragMoney = 10;

    public ZRValue fKoef = new ZRValue(0.75f, 0.75f, 1.5f);

    public ZRValue dKoef = new ZRValue(0.5f, 0.75f, 2.0f);

    /// <summary>
    /// Starting with an empty handler lets the event be raised without a null check.
    /// </summary>
    public event OnStatisticParamChangedHandler OnStatisticParamChangedEvent = delegate(ZRStatisticParam a) { };

    public ZRStatisticSystem()
    {
        this.parameters.Add(ZRStatisticParam.Damage, 0f);
        this.parameters.Add(ZRStatisticParam.Frags, 0f);
        this.parameters.Add(ZRStatisticParam.Deaths, 0f);
        this.parameters.Add(ZRStatisticParam.Loss, 0f);
        this.parameters.Add(ZRStatisticParam.Destroy, 0f);
        this.parameters.Add(ZRStatisticParam.Target, 0f);
        this.parameters.Add(ZRStatisticParam.Time, 0f);
        for (int i = 0; i < 4; i++)
        {
            this.combos.Add(i, 0);
        }
    }

    public void ExecuteCombo(int id)
    {
        this.combos[id]++;
    }

    public void AdditionParameter(ZRStatisticParam param, float delta)
    {
        this.parameters[param] += delta;
        this.OnStatisticParamChangedEvent(param);
    }

    public void CalculateAward(float expaKoef = 1f, float moneyCoef = 1f, int transportCost = 0, ZRTaskType taskType = ZRTaskType.Tournament)
    {
        // Adding 1 to frags and deaths avoids division by zero. For example, 3 frags and 1 death
        // give sqrt(4 / 1) = 2 before the clamp to fKoef's range.
        float fragsValue = this.parameters[ZRStatisticParam.Frags] + 1f;
        float deathsValue = (this.parameters[ZRStatisticParam.Deaths] + 1f) / 2f;
        float fragsKoef = Mathf.Clamp(Mathf.Sqrt(fragsValue / deathsValue), this.fKoef.min, this.fKoef.max);
        // Damage and loss use the same formula, clamped to dKoef's range instead.
        float damageValue = this.parameters[ZRStatisticParam.Damage] + 1f;
        float lossValue = (this.parameters[ZRStatisticParam.Loss] + 1f) / 2f;
        float damageKoef = Mathf.Clamp(Mathf.Sqrt(damageValue / lossValue), this.dKoef.min, this.dKoef.max);
        // The field serves as both base and result. A base of 150 with 3 frags in a Tournament
        // gives 150 + 3 × 5 = 165 before the damage and caller factors, so a second call would
        // start from the previous result.
        this.expa = (int)((this.expa + (int)this.parameters[ZRStatisticParam.Frags] * ((taskType != ZRTaskType.Tournament) ? this.singleExpa : this.multyExpa)) * damageKoef * expaKoef);
        Debug.Log("Expa: " + this.expa);
        // With a frags factor of 1, a base of 750 money and 100 damage give 750 + 100 × 0.25 =
        // 775. Three frags in a Tournament add 150, and one death at a transportCost of 100
        // removes 100, ending at 825. Money can fall below zero.
        this.money = (int)((this.money + this.parameters[ZRStatisticParam.Damage] * this.damK) * fragsKoef * moneyCoef);
        int deathsCost = (int)(transportCost * this.parameters[ZRStatisticParam.Deaths]);
        int fragsMoney = ((taskType != ZRTaskType.Tournament) ? this.singleFragMoney : this.multyFragMoney) * (int)this.parameters[ZRStatisticParam.Frags];
        this.money += fragsMoney;
        this.money -= deathsCost;
        // Combo i in ZRStaff is paired with counter key i, so more than four combos throws. Each
        // combo pays through ZRCombo.GetAward(count).
        for (int i = 0; i < ZRStaff.instance.combos.Count; i++)
        {
            this.expa += ZRStaff.instance.combos[i].GetAward(this.combos[i]);
        }
        Debug.Log("Money result: " + this.money);
    }

    public void SaveToDevice(string keyExpa, string keyMoney)
    {
        // Values are added to what is already stored rather than replacing it.
        PlayerPrefs.SetInt(keyExpa, PlayerPrefs.GetInt(keyExpa, 0) + this.expa);
        PlayerPrefs.SetInt(keyMoney, PlayerPrefs.GetInt(keyMoney, 0) + this.money);
    }

    override public string ToString()
    {
        string text = string.Empty;
        foreach (KeyValuePair<ZRStatisticParam, float> pair in this.parameters)
        {
            text += pair.Key + ": " + pair.Value + "\n";
        }
        return text;
    }
}
