/*
 * Fills the vehicle panel for the selected vehicle: names, prices, buy buttons, level toggles,
 * settings, upgrade slots and ability, each switched by the vehicle's state and prices. Refresh
 * stores the vehicle and redraws the panel. A coroutine started in Awake calls CheckTimer every
 * second to update a running upgrade countdown, apply the level-up when the timer stops, and set
 * the upgrade locker to its video or money mode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class ZRVehicleInfo : MonoBehaviour
{
    public static ZRVehicleInfo instance;
    ZRVehicleStaff vehicle;

    public Text title;
    public GameObject descriptionAnimation;
    public Text description;
    public GameObject locker;
    public GameObject buyExpa, buyCredits, or;
    public Text expa;
    public Text cost;
    public GameObject plus;
    public ZRLockerUpgrade lockerUpgrade;
    public Text durationUpgrade;
    public GameObject upgradeHint;

    public Toggle[] levels;
    public Text level;

    public ZRSettingsInfo settingsInfo;

    public Toggle uniqWeapon;
    public ZRUpgradesInfo upgradesInfo;
    public ZRMainWeapons mainWeapons;

    public GameObject toBattle;

    public GameObject toBattleRent, toBattleFree;
    public Text rent;
    public Text transportCost;

    public ZRAbilityButton ability;

    void Awake()
    {
        instance = this;
        StartCoroutine(TimerRoutine());
    }

    public static void Refresh(ZRVehicleStaff vehicle)
    {
        instance.vehicle = vehicle;
        instance.UpdateData();
    }

    public static void Refresh()
    {
        instance.UpdateData();
    }

    public void UpdateData()
    {
        if (vehicle == null)
        {
            return;
        }

        title.text = vehicle.name.Translate();
        descriptionAnimation.SetActive(false);
        description.text = vehicle.descriptions.RandomIndex<string>().Translate();
        descriptionAnimation.SetActive(true);

        string costText = vehicle.cost.ToString();

        expa.text = vehicle.expaCost.ToString();
        // A price of zero or below shows the translated label instead of a number.
        cost.text = vehicle.cost > 0 ? costText : "lblGetFor30Days".Translate();

        upgradeHint.SetActive(vehicle.GetLevelCost() <= ZRPlayer.GetParam(ZRUserParam.Expa));

        locker.gameObject.SetActive(vehicle.state == ZRItemState.Locked);
        mainWeapons.gameObject.SetActive(!(vehicle.state == ZRItemState.Locked));
        buyCredits.GetComponent<Button>().interactable = vehicle.cost > 0 || vehicle.expaCost > 0;
        buyExpa.SetActive(vehicle.state < ZRItemState.Bought && vehicle.expaCost > 0);
        // && binds tighter than ||, so the credits button also shows, whatever the state, when
        // both prices are negative.
        buyCredits.SetActive(vehicle.state < ZRItemState.Bought && vehicle.cost > 0 || vehicle.cost < 0 && vehicle.expaCost < 0);
        or.SetActive(buyExpa.activeSelf && buyCredits.activeSelf);

        // The buy buttons sit at x 256 and x -256. Each one moves to x 0 when the other currency's
        // price is zero or below.
        Int32 onPosition = 256;
        var anchoredPos = buyCredits.GetComponent<RectTransform>().anchoredPosition;

        if (vehicle.expaCost <= 0)
        {
            onPosition = 0;
        }

        anchoredPos.x = onPosition;
        buyCredits.GetComponent<RectTransform>().anchoredPosition = anchoredPos;

        onPosition = -256;
        anchoredPos = buyExpa.GetComponent<RectTransform>().anchoredPosition;

        if (vehicle.cost <= 0)
        {
            onPosition = 0;
        }

        anchoredPos.x = onPosition;
        buyExpa.GetComponent<RectTransform>().anchoredPosition = anchoredPos;

        // An inUpgrade of -1 means no level-up is running. Otherwise it indexes levelUps, and the
        // upgrade counts as in progress only while the timer has started and its Update returns
        // true.
        var inProgress = (vehicle.inUpgrade != -1);
        
		if (inProgress)
        {
            var levelUp = vehicle.levelUps[vehicle.inUpgrade];
            levelUp.timer.Init();
            inProgress = levelUp.timer.Update() && levelUp.timer.started;
			if (inProgress)
			{
				ZRStaff.instance.InitAds ();
			}
        }

        plus.SetActive(vehicle.state >= ZRItemState.Bought && vehicle.state != ZRItemState.Upgraded && !inProgress);
        lockerUpgrade.gameObject.SetActive(inProgress);

        CheckTimer();

        toBattle.SetActive(vehicle.state > ZRItemState.Disabled);
        toBattleRent.SetActive(vehicle.state < ZRItemState.Bought);
        toBattleFree.SetActive(vehicle.state >= ZRItemState.Bought);

        rent.text = vehicle.rent.ToString();

        // Toggle i-1 is on for each level up to the current one, so level 2 of 4 turns on the
        // first two. Levels beyond the number of toggles are ignored.
        for (int i = 1; i < vehicle.expa.maxLevel + 1; i++)
        {
            if (i - 1 >= levels.Length)
            {
                break;
            }

            levels[i - 1].isOn = vehicle.expa.level >= i;
        }

        settingsInfo.UpdateValues(vehicle.GetSettings(), vehicle.GetSettings(0));

        upgradesInfo.SetSlots(vehicle.slots);

        upgradesInfo.gameObject.SetActive(vehicle.slotsCount > 0);

        uniqWeapon.gameObject.SetActive(vehicle.expa.level > 0);
        level.text = vehicle.expa.level.ToString();

        transportCost.text = vehicle.GetTransportCost().ToString();

        ability.Refresh(vehicle);
    }

    IEnumerator TimerRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            CheckTimer();
        }
    }

    void CheckTimer()
    {
        // This runs only while the duration text is active, so a timer that expires while the text
        // is hidden is handled once the text is shown again.
        if (durationUpgrade.gameObject.activeSelf)
        {
            if (vehicle != null && vehicle.inUpgrade != -1)
            {
                var levelUp = vehicle.levelUps[vehicle.inUpgrade];
                durationUpgrade.text = levelUp.timer.ToString();

                // When the timer has started but Update returns false, the level-up is applied.
                // Update is then called again to get the in-progress flag.
                if (!levelUp.timer.Update() && levelUp.timer.started)
                {
                    vehicle.LevelUp();
                }

                var inProgress = levelUp.timer.Update() && levelUp.timer.started;
                plus.SetActive(vehicle.state >= ZRItemState.Bought && vehicle.state != ZRItemState.Upgraded && !inProgress);

                if (lockerUpgrade.gameObject.activeSelf != inProgress)
                {
                    lockerUpgrade.gameObject.SetActive(inProgress);
                }

                // Video mode is chosen when the time left is under the fixed value, or when its
                // share of the duration (with 0.1 added) is under the percent. For example, 10
                // left of 100 against a percent of 0.2 gives 0.101, which selects video.
                if (levelUp.timer.left < levelUp.videoTimeValue || (levelUp.timer.left + 0.1f) / levelUp.timer.duration < levelUp.videoTimePercent)
                {
                    lockerUpgrade.SetVideo();
                }
                else
                {
                    lockerUpgrade.SetMoney(levelUp.cost);
                }
            }
        }
    }
}
