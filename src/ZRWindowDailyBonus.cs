/*
 * Daily reward window. Show rebuilds a strip of up to seven day items around the current day,
 * which is read from the Daily counter in PlayerPrefs. Check opens the window when timer.Update
 * returns false, and Get completes the current reward, saves the timer and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowDailyBonus : ZRWindow
{
    public static ZRWindowDailyBonus instance;

    private ZRDailyBonus dailyBonus;

    public Transform slider;
    public ZRTimer timer;

    void Awake()
    {
        instance = this;
        timer.Init();
    }

    public override void Show(bool value)
    {
        if (value)
        {
            // The scroll position resets and old items are destroyed before the strip is rebuilt.
            GetComponent<ScrollRect>().content.anchoredPosition = Vector2.zero;

            ZRDailyBonusItem[] dailies = slider.GetComponentsInChildren<ZRDailyBonusItem>(true);
            Debug.Log("Dailies: " + dailies.Length);
            for (int i = 0; i < dailies.Length; i++)
            {
                Destroy(dailies[i].gameObject);
            }

            int day = PlayerPrefs.GetInt("Daily", 0) % 30;
            if (day > 30)
            {
                day = 0;
            }
            dailyBonus = ZRStaff.instance.dailies[day];

            // Up to three earlier days are shown, then later days up to seven items in all, cut
            // off at the end of the list. Example: day 5 gives sDay -3 and count 4, so the strip
            // holds days 2 to 8 with day 5 at x 0, while day 0 holds days 0 to 6.
            int sDay = Mathf.Max(0 - day, -3);

            int count = Mathf.Min(7 + sDay, ZRStaff.instance.dailies.Count - day);

            for (int i = sDay; i < count; i++)
            {
                ZRStaff.instance.dailies[day + i].day = day + i;
                // Earlier days are marked gotten. Items sit 600 units apart, with the current day
                // at 0.
                ZRStaff.instance.dailies[day + i].gotten = ZRStaff.instance.dailies[day + i].day < day;
                ZRDailyBonusItem item = ZRDailyBonusItem.New(ZRStaff.instance.dailies[day + i]);
                item.transform.SetParent(slider);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                ((RectTransform)item.transform).anchoredPosition = new Vector3(600 * i, 0);
            }
        }

        base.Show(value);
    }

    public static void Check()
    {
        // Relies on instance having been set in Awake. When timer.left is below -86400, the Daily
        // counter is reset to 0 before the window opens.
        if (!instance.timer.Update())
        {
            if (instance.timer.left < -86400)
            {
                PlayerPrefs.SetInt("Daily", 0);
            }
            instance.Show(true);
        }
    }

    public void Get()
    {
        dailyBonus.Complete();
        ZRAnalytics.SendData(ZRAnalyticsEvent.Daily, dailyBonus.day.ToString(), string.Empty, 1);
        timer.Save();
        Show(false);
    }

}
