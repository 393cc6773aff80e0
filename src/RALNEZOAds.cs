using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Video ads through Tapjoy placements named as the offers ("Level_Up", "Get_Free"). Content is
/// requested ahead; showing a placement with no content ready only asks for it again.
/// </summary>
public class RALNEZOAds : MonoBehaviour
{
    /// <summary>
    /// Expa given for a watched "Get_Free" video.
    /// </summary>
    public int freeExpa = 1000;

    private Dictionary<string, TapjoyUnity.TJPlacement> placements = new Dictionary<string, TapjoyUnity.TJPlacement>();

    public void InitAds()
    {
        TapJoyAds("Level_Up");
        TapJoyAds("Get_Free");
    }

    /// <summary>
    /// Creates the placement once and requests its content.
    /// </summary>
    public void TapJoyAds(string placement)
    {
        if (!placements.ContainsKey(placement))
        {
            placements.Add(placement, TapjoyUnity.TJPlacement.CreatePlacement(placement));
        }
        placements[placement].RequestContent();
    }

    /// <summary>
    /// Shows the content if it is ready, otherwise requests it.
    /// </summary>
    public void ShowTapJoy(string placement)
    {
        Show(placement);
    }

    /// <summary>
    /// A shown video pays its reward: "Level_Up" finishes the running upgrade, "Get_Free" gives
    /// freeExpa.
    /// </summary>
    public void ShowAds(string placement)
    {
        if (!Show(placement))
        {
            return;
        }
        switch (placement)
        {
            case "Level_Up":
                ZRStaff.instance.current.LevelUp();
                break;

            case "Get_Free":
                ZRPlayer.ChangeValue(ZRUserParam.Expa, freeExpa);
                break;
        }
    }

    /// <summary>
    /// Returns whether the content was shown.
    /// </summary>
    bool Show(string placement)
    {
        if (placements.ContainsKey(placement) && placements[placement].IsContentReady())
        {
            placements[placement].ShowContent();
            return true;
        }
        Debug.Log(placement + ": no content");
        TapJoyAds(placement);
        return false;
    }
}
