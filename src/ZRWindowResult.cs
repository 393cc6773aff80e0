/*
 * After-battle result window. Show(statistic, task) stores both, and Refresh computes the award.
 * It takes a base from CalculateAward with transport cost and adds the quest reward if completed.
 * It then scales by the account factors and shows stats, premium preview, combos and quest
 * outcome. Show(false) pays out money, expa and one battle, and sends analytics, scores and
 * achievements. It then runs the rate check and tutorial hints, and clears statistic so the payout
 * happens once. Refresh must precede closing, since closing pays the values it set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowResult : ZRWindow
{
    public static ZRWindowResult instance;
    
    public Text damage, frags, destroy, deaths;
    public Toggle quest;
    public Image questIcon;
    public Image questFail;
    public Text questName, questResult;

    public Image premiumBlocker;
    public Text premiumExpa, premiumMoney;

    public Image blocker;
    public Text expa, money;

    public ZRComboHangar[] combos;

    ZRStatisticSystem statistic;
    ZRTask task;

    /// <summary>
    /// Read from the "Vehicle" pref on each Refresh; -1 means no vehicle and no transport cost.
    /// </summary>
    public int vehicleId = -1;

    void Awake()
    {
        instance = this;
        Show(false);
    }

    public static void Show(ZRStatisticSystem statistic, ZRTask task)
    {
        if (instance == null)
        {
            Debug.Log("instance == null");
            return;
        }

        instance.statistic = statistic;
        instance.task = task;
        instance.Refresh();
    }

    private void Refresh()
    {
        vehicleId = PlayerPrefs.GetInt("Vehicle", -1);

        damage.text = ((int)statistic.parameters[ZRStatisticParam.Damage]).ToString();
        frags.text = statistic.parameters[ZRStatisticParam.Frags].ToString();
        destroy.text = statistic.parameters[ZRStatisticParam.Destroy].ToString();
        deaths.text = statistic.parameters[ZRStatisticParam.Deaths].ToString();

        // Transport cost of the saved vehicle, 0 with none.
        int cost = vehicleId >= 0 ? ZRStaff.instance.vehicles[vehicleId].GetTransportCost() : 0;
        // With no task the award takes CalculateAward's default type.
        statistic.CalculateAward(1, 1, cost, task != null ? task.type : ZRTaskType.Tournament);

        // QUEST
        if (task != null && task.status == ZRTaskStatus.Complete)
        {
            // The quest reward is added before the account factors, so it is scaled too.
            statistic.expa += task.expa;
            statistic.money += task.money;
        }

        // The displayed values come before the account factors; statistic holds the scaled ones
        // afterwards.
        expa.text = statistic.expa.ToString();
        money.text = statistic.money.ToString();

        ZRAccount account = ZRStaff.GetAccount();

        // With expa 200 and factor 1.5 the result is 300; the int cast drops fractions.
        statistic.expa = (int)(statistic.expa*account.expa);
        statistic.money = (int)(statistic.money * account.money);

        premiumBlocker.gameObject.SetActive(account.type != ZRAccountType.VIP);
        blocker.gameObject.SetActive(account.type == ZRAccountType.VIP);
        // A non-VIP sees 1.5 times the already scaled value as a float string: 300 shows "450". A
        // VIP sees the real value.
        premiumExpa.text = account.type == ZRAccountType.VIP ? statistic.expa.ToString() : (statistic.expa * 1.5f).ToString();
        premiumMoney.text = account.type == ZRAccountType.VIP ? statistic.money.ToString() : (statistic.money * 1.5f).ToString();

        // COMBOS
        for (int i = 0; i < combos.Length; i++)
        {
            combos[i].Set(statistic.combos[i]);
        }

        if(task != null)
        {
            // A Tournament task is always marked Complete here, and task.keys is taken from the
            // player.
            if (task.type == ZRTaskType.Tournament)
            {
                task.status = ZRTaskStatus.Complete;
                ZRPlayer.ChangeValue(ZRUserParam.Keys, -task.keys);
            }
            quest.isOn = task.status == ZRTaskStatus.Complete;
            questResult.text = task.status == ZRTaskStatus.Complete ? ZRExtensions.Translate("lblDone") : ZRExtensions.Translate("lblFail");
            // Activated for both outcomes.
            questFail.gameObject.SetActive(true);

            questName.text = ZRExtensions.Translate(task.name);
            questIcon.sprite = task.icon;
        }
        else
        {
            questName.transform.parent.gameObject.SetActive(false);

            Debug.Log(ZRExtensions.SetFormating("Task is null!!!", "color:red"));
        }

        Show(true);
    }

    public override void Show(bool value)
    {
        // UPDATE ACTION STATISTIC
        if(value == false && statistic != null)
        {
            // Pays out only on closing with statistic set.
            ZRPlayer.ChangeValue(ZRUserParam.Money, statistic.money);
            ZRPlayer.ChangeValue(ZRUserParam.Expa, statistic.expa);
            ZRPlayer.ChangeValue(ZRUserParam.Battles, 1);

            // vehicleId is cast to the sign enum for analytics, -1 included.
            ZRAnalytics.SendData(ZRAnalyticsEvent.BattleResult, ZRAnalyticsParam.Money, ((ZRVehicleSign)vehicleId).ToString(), statistic.money);
            ZRAnalytics.SendData(ZRAnalyticsEvent.BattleResult, ZRAnalyticsParam.Expa, ((ZRVehicleSign)vehicleId).ToString(), statistic.expa);
            ZRAnalytics.SendData(ZRAnalyticsEvent.BattleResult, ZRAnalyticsParam.Damage, ((ZRVehicleSign)vehicleId).ToString(), (int)statistic.parameters[ZRStatisticParam.Damage]);

            ZRStaff.ExpaWeapon(statistic.expa);

            if (task != null)
            {
                if (task.type == ZRTaskType.Tournament)
                {
                    // Damage and frags are sent twice, the second time with the true flag.
                    ZRGameServices.SendScore(ZRScore.Damage, (int)statistic.parameters[ZRStatisticParam.Damage]);
                    ZRGameServices.SendScore(ZRScore.Frags, (int)statistic.parameters[ZRStatisticParam.Frags]);

                    ZRGameServices.SendScore(ZRScore.Damage, (int)statistic.parameters[ZRStatisticParam.Damage], true);
                    ZRGameServices.SendScore(ZRScore.Frags, (int)statistic.parameters[ZRStatisticParam.Frags], true);
                }
                else
                {
                    if (task.type == ZRTaskType.Survival)
                    {
                        ZRGameServices.SendScore(ZRScore.Survival, (int)statistic.parameters[ZRStatisticParam.Frags]);

                        if (task.status == ZRTaskStatus.Complete)
                        {
                            ZRGameServices.CheckAchievement(4, 1, true);
                        }
                    }

                    if(task.type == ZRTaskType.Main && task.status == ZRTaskStatus.Complete)
                    {
                        ZRGameServices.CheckAchievement(5, task.id + 1, true);
                    }

                    // Every non-Tournament task checks these achievements, whatever its status.
                    ZRGameServices.CheckAchievement(2, (int)statistic.parameters[ZRStatisticParam.Frags], true);
                    ZRGameServices.CheckAchievement(3, (int)statistic.parameters[ZRStatisticParam.Damage], true);
                    ZRGameServices.CheckAchievement(6, (int)statistic.parameters[ZRStatisticParam.Frags], false);
                }

                // Quest analytics records 1 for complete, 0 otherwise.
                ZRAnalytics.SendData(ZRAnalyticsEvent.Quest, task.type.ToString(), "Quest_" + task.id.ToString(), task.status == ZRTaskStatus.Complete ? 1 : 0);
            }

            
        }

        // The payout runs before the base hides; the follow-up checks run after it.
        base.Show(value);

        if (value == false && statistic != null)
        {
            ZRWindowRate.Check();

            int expaNeed = ZRStaff.GetCurrentVehicle().GetLevelCost();

            // Total expa against the current vehicle's level cost turns on the upgrade hint.
            if (ZRPlayer.GetParam(ZRUserParam.Expa) >= expaNeed)
            {
               ZRVehicleInfo.instance.upgradeHint.SetActive(true);
               ZRTutorialSystem.Check(10);
            }

            if(ZRPlayer.GetParam(ZRUserParam.Money) >= 12500)
            {
                ZRTutorialSystem.Check(11);
            }

            // Tutorial 12 follows a failed non-Tournament quest.
            if(task != null && task.type != ZRTaskType.Tournament && task.status != ZRTaskStatus.Complete)
            {
                ZRTutorialSystem.Check(12);
            }

            ZRTutorialSystem.Check(5);
            ZRTutorialSystem.Check(6);
            // Credited once: a later close (Escape through the opened window) finds nothing to pay.
            statistic = null;
        }
    }
}
