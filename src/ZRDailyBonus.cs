/*
 * Holds one day's reward. Complete grants value to param and advances the saved Daily index.
 */
using UnityEngine;

[System.Serializable]
public class ZRDailyBonus
{
    public string title;
    public string description;
    public int day;

    public Sprite icon;

    public ZRUserParam param;
    public Sprite currencyIcon;
    public int value;

    public bool gotten;

    public ZRDailyBonus Clone()
    {
        return new ZRDailyBonus()
        {
            title = title,
            day = day,
            icon = icon,
            param = param,
            currencyIcon = currencyIcon,
            value = value,
            gotten = gotten
        };
    }

    public void Complete()
    {
        ZRPlayer.ChangeValue(param, value);

        // On day 29 the value is also handed to ZRStaff.Buy.
        if (day == 29)
        {
            ZRStaff.Buy(value);
        }

        // Day 30 wraps to 0 and any other day moves on by one, so day 5 saves 6.
        PlayerPrefs.SetInt("Daily", day == 30 ? 0 : day + 1);
    }
}
