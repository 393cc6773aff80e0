/*
 * Level-up window for a vehicle. Show(vehicle) binds the vehicle, clears the selection and turns
 * on the first upgrade way, and Select records the chosen level-up and way index. Refresh fills
 * every way and the detail texts, and Buy spends experience and upgrades. Show(levelUp) instead
 * fills the texts from a single level-up without binding a vehicle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowLevelUp : ZRWindow
{
    public static ZRWindowLevelUp instance;

    public Text text;

    public ZRUILevelUpWay[] ways;
    public Text title;
    public Text description;
    public Text duration;
    public Text cost;
    public Button buyButton;

    public int index;

    private ZRVehicleStaff vehicle;
    private ZRLevelUp selection;

    void Awake()
    {
        instance = this;
        Show(false);
    }

    public static void Show(ZRLevelUp levelUp)
    {
        if (instance == null)
        {
            Debug.Log("instance == null");
            return;
        }

        instance.text.text = ZRExtensions.Translate(levelUp.text);
        instance.title.text = ZRExtensions.Translate(levelUp.title);
        instance.description.text = ZRExtensions.Translate(levelUp.description);
        instance.duration.text = levelUp.timer.DurationToString();
        instance.Show(true);
    }

    public static void Show(ZRVehicleStaff vehicle)
    {
        instance.vehicle = vehicle;
        instance.selection = null;
        instance.Show(true);

        instance.Refresh();

        // All toggles are cleared first so that only the first way ends up on.
        for (int i = 0; i < instance.ways.Length; i++)
        {
            instance.ways[i].toggle.isOn = false;
        }
        instance.ways[0].toggle.isOn = true;
    }

    public static void Select(ZRLevelUp levelUp, int index)
    {
        instance.selection = levelUp;
        instance.index = index;
        instance.Refresh();
    }

    void Refresh()
    {
        if (vehicle == null) return;
        for (int i = 0; i < ways.Length; i++)
        {
            // Ways whose type the vehicle does not have are left as they were.
            if (vehicle.lUpsDict.ContainsKey(ways[i].type))
            {
                ZRLevelUp lUp = vehicle.GetLevelByWay(ways[i].type);
                ways[i].Set(lUp);
            }
        }

        // Without a selection, only the ways are refreshed.
        if (selection == null) return;

        // ways[index].Check decides whether another level is available. When it is not, the buy
        // button is hidden and max-upgrade texts replace the selection's, but the cost still shows
        // selection.expa.
        bool canLevelUp = ways[index].Check();

        buyButton.gameObject.SetActive(canLevelUp);

        text.text = (canLevelUp) ? ZRExtensions.Translate(selection.text) : ZRExtensions.Translate("lblMaxUpgrade_Text");
        title.text = (canLevelUp) ? ZRExtensions.Translate(selection.title) : ZRExtensions.Translate("lblMaxUpgrade_Title");
        description.text = (canLevelUp) ? ZRExtensions.Translate(selection.description) : ZRExtensions.Translate("lblMaxUpgrade_Description");
        duration.text = (canLevelUp) ? selection.timer.DurationToString() : "-";
        cost.text = (selection.expa).ToString();
    }

    public void Buy()
    {
        // The upgrade happens only when ChangeValue accepts the expa cost; the window closes and
        // the vehicle info refreshes either way.
        if (ZRPlayer.ChangeValue(ZRUserParam.Expa, -selection.expa))
        {
            vehicle.Upgrade(selection);
        }
        Show(false);
        ZRVehicleInfo.Refresh();
    }
}
