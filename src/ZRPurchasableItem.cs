using System;
using UnityEngine;

/// <summary>
/// In-app product; uniId is the billing product id. Buy credits value of param, and sets the
/// account when account is above 0.
/// </summary>
[Serializable]
public class ZRPurchasableItem
{
    public string uniId = string.Empty;

    public Sprite icon;

    public ZRUserParam param = ZRUserParam.Money;

    public int value;

    public int account;

    public void Buy()
    {
        if (this.param != ZRUserParam.None)
        {
            ZRPlayer.ChangeValue(this.param, this.value);
        }
        if (this.account > 0)
        {
            ZRStaff.BuyVIPAccount(this.account);
        }
    }
}
