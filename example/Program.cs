// The start: plays the host's part for one mission, from the hangar to the credited rewards,
// and prints what the game's code did at each step.
using System;
using UnityEngine;

public static class Program
{
    static void Print(string step) { Console.WriteLine(step); }

    static string Purse()
    {
        return "money " + ZRPlayer.GetParam(ZRUserParam.Money) + ", expa " + ZRPlayer.GetParam(ZRUserParam.Expa) + ", battles " + ZRPlayer.GetParam(ZRUserParam.Battles);
    }

    public static void Main()
    {
        Scenes.Start();
        Print("Hangar: vehicle " + ZRStaff.GetCurrentVehicle().id + ", " + Purse());

        ZRStaff.SetTask(ZRStaff.GetNextTask(ZRTaskType.Main, null));
        ZRTask task = ZRStaff.GetTask();
        Print("Mission: " + task.name.Translate() + " on map " + task.maps[0] + ", " + task.time + " s");
        ZRStaff.instance.ToBattle(2);
        Host.Frame();
        Print("Loaded " + Application.loadedLevelName);

        ZRGameController.OnVehicleInstantiatedEvent += v => { if (v.ai) Print(Clock() + "Bot registered: " + v.name + " at " + v.transform.position); };
        ZRGameController.OnVehicleDestroyedEvent += (v, weapon, killer) => Print(Clock() + "Killed: " + v.name + " by " + (killer == ZRGameController.GetController() ? "the player" : "a bot") + ", weapon " + weapon);
        Input.SetMouse(true, Vector3.zero);
        Host.Frame();
        Input.SetMouse(false, Vector3.zero);
        Host.Frame();
        ZRVehicle player = ZRGameController.GetController();
        Print("Vehicle spawned: " + ((ZRVehicleSign)player.id) + " at " + player.transform.position + ", HP " + (float)player.commonSettings.currentSettings[ZRSetting.HP]);


        // Drive forward and hold fire until the stage ends and the hangar is back.
        Input.SetAxis("Vertical", 0.2f);
        ZRUIDispatcher.instance.OnButton((int)ZRAction.Shoot);
        string last = "";
        while (Application.loadedLevelName != "lev_Hangar")
        {
            Host.Frame();
            if (Time.time > 5) Input.SetAxis("Vertical", 0);
            if (ZRSingle.instance != null && ZRSingle.instance.timer.text != last && (int)ZRSingle.instance.stageTimer % 30 == 0)
            {
                last = ZRSingle.instance.timer.text;
                ZRStatisticSystem st = player.commonSettings.statistic;
                Print(Clock() + "Timer " + last + ": frags " + st.parameters[ZRStatisticParam.Frags] + ", damage " + (int)st.parameters[ZRStatisticParam.Damage] + ", task " + task.status);
            }
        }
        Host.Frame();
        Print(Clock() + "Back in " + Application.loadedLevelName + ", task " + task.status);

        ZRWindowResult r = ZRWindowResult.instance;
        Print("Result: damage " + r.damage.text + ", frags " + r.frags.text + ", destroyed " + r.destroy.text + ", deaths " + r.deaths.text + ", quest " + r.questResult.text + ", expa " + r.expa.text + ", money " + r.money.text);
        r.Show(false);
        Print("Closed the result: " + Purse());
    }

    static string Clock() { return "[" + Time.time.ToString("0.0") + " s] "; }
}
