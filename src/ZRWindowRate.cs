/*
 * Rate prompt. Check opens it once the battle count reaches battles, nothing is marked rated, and
 * the saved timer has run out. Rate marks it rated and opens the store page; NotRate saves the
 * timer so the prompt waits again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowRate : ZRWindow 
{
    public static ZRWindowRate instance;
    public ZRTimer timer = new ZRTimer("Rate_Timer");
    public int battles = 10;
    public string URL = "https://play.google.com/store/apps/details?id=com.example.mobilegame";

    void Start () 
    {
        instance = this;
        Show(false);
    }

    public static void Check()
    {
        if (instance == null) return;

        int value = ZRPlayer.GetParam(ZRUserParam.Battles);

        // Once Rate stores 1 under "Rated", Check never shows the window again.
        if (PlayerPrefs.GetInt("Rated", 0) == 0 && value >= instance.battles)
        {
            instance.timer.Init();
            instance.timer.Update();

            if (instance.timer.left <= 0)
            {
                instance.Show(true);
            }
        }
    }

    public void Rate()
    {
        PlayerPrefs.SetInt("Rated", 1);
        Application.OpenURL(URL);
        Show(false);
    }

    public void NotRate()
    {
        timer.Save();
        Show(false);
    }
}
