/*
 * Credits window that opens itself in a scene with no ZRStatistic. When closed, it shows the daily
 * bonus unless ZRTutorialSystem.Check returns true for step 0 or 1.
 */
using UnityEngine;

public class ZRWindowCredits : ZRWindow
{

    public static ZRWindowCredits instance;

    void Start()
    {
        instance = this;
        if (FindObjectOfType<ZRStatistic>() == null)
        {
            Show(true);
        }
    }

    public override void Show(bool value)
    {
        base.Show(value);
        if (!value)
        {
            if (!ZRTutorialSystem.Check(0) && !ZRTutorialSystem.Check(1))
                ZRWindowDailyBonus.Check();
        }
    }

}
