/*
 * Offers a speed-up for a pending level-up, either by watching an ad or by paying credits. Start
 * hides the button, and SetVideo or SetMoney shows it and picks the mode. Accelerate carries out
 * the chosen mode and reports it to analytics.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZRLockerUpgrade : MonoBehaviour
{
    public GameObject button;

    public Text costLabel;

    public Sprite money;
    public Sprite video;

    public Image icon;

    public bool inited;

    public bool showVideo;
    public int cost;

    void Start()
    {
        button.SetActive(false);
    }

    public void SetVideo()
    {
        if (!button.activeSelf)
        {
            button.SetActive(true);
        }

        showVideo = true;

        icon.sprite = video;
        costLabel.text = "lblWatchVideo".Translate();
    }

    public void SetMoney(int cost)
    {
        if (!button.activeSelf)
        {
            button.SetActive(true);
        }

        showVideo = false;
        
        icon.sprite = money;
        // Kept so that Accelerate charges and reports the same cost the label shows.
        this.cost = cost;
        costLabel.text = cost.ToString();
    }

    public void Accelerate()
    {
        if (showVideo)
        {
            ZRStaff.ShowAds("Level_Up");
            ZRAnalytics.SendData(ZRAnalyticsEvent.AccelerateVideo, ZRAnalyticsParam.Count, string.Empty, 1);
        }
        else
        {
            ZRStaff.LevelUpFaster(cost);
            ZRAnalytics.SendData(ZRAnalyticsEvent.AccelerateCredits, ZRAnalyticsParam.Money, string.Empty, cost);
        }
    }
}
