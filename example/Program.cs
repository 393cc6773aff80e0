// The start: plays the host's part for one mission, from the hangar to the credited rewards,
// and prints what the game's code did at each step.
using System;
using UnityEngine;

public static class Program
{
    static void Print(string step) { Console.WriteLine(step); }

    /// <summary>
    /// Joins three player parameters into one line; it is printed in the hangar and again after the
    /// result closes, so the difference shows what the mission credited.
    /// </summary>
    static string Purse()
    {
        return "money " + ZRPlayer.GetParam(ZRUserParam.Money) + ", expa " + ZRPlayer.GetParam(ZRUserParam.Expa) + ", battles " + ZRPlayer.GetParam(ZRUserParam.Battles);
    }

    public static void Main()
    {
        Scenes.Start();
        Print("Hangar: vehicle " + ZRStaff.GetCurrentVehicle().id + ", " + Purse());

        // The next Main task, asked for with a null second argument, is made current before
        // GetTask reads it back.
        ZRStaff.SetTask(ZRStaff.GetNextTask(ZRTaskType.Main, null));
        ZRTask task = ZRStaff.GetTask();
        Print("Mission: " + task.name.Translate() + " on map " + task.maps[0] + ", " + task.time + " s");
        ZRStaff.instance.ToBattle(2);
        Host.Frame();
        Print("Loaded " + Application.loadedLevelName);

        // Subscribed before the spawn frames so no kill goes unprinted; comparing the killer with
        // the controller's vehicle tells the player from a bot.
        ZRGameController.OnVehicleDestroyedEvent += (v, weapon, killer) => Print(Clock() + "Killed: " + v.name + " by " + (killer == ZRGameController.GetController() ? "the player" : "a bot") + ", weapon " + weapon);
        // A press at the screen origin for one frame, then a release on the next: a single click.
        Input.SetMouse(true, Vector3.zero);
        Host.Frame();
        Input.SetMouse(false, Vector3.zero);
        Host.Frame();
        ZRVehicle player = ZRGameController.GetController();
        Print("Vehicle spawned: " + ((ZRVehicleSign)player.id) + " at " + player.transform.position + ", HP " + (float)player.commonSettings.currentSettings[ZRSetting.HP]);


        // Drive forward and hold fire until the stage ends and the hangar is back.
        Input.SetAxis("Vertical", 0.2f);
        ZRUIDispatcher.instance.OnButton((int)ZRAction.Shoot);
        // These hold the last printed texts, so each line is printed only when its text changes.
        string last = "", clock = "";
        float damage = 0;
        // HashSet.Add returns false for a bot already seen, so each bot prints once.
        var bots = new System.Collections.Generic.HashSet<ZRBot>();
        // Nothing else ends this loop: if the hangar never loads, Main never returns.
        while (Application.loadedLevelName != "lev_Hangar")
        {
            Host.Frame();
            // For the first 5 s of game time the axis stays at 0.2; after that it is held at 0.
            if (Time.time > 5) Input.SetAxis("Vertical", 0);
            foreach (ZRBot bot in UnityEngine.Object.FindObjectsOfType<ZRBot>())
                if (bots.Add(bot)) Print(Clock() + "Bot spawned: " + bot.name + " at " + bot.transform.position + ", HP " + (float)bot.commonSettings.currentSettings[ZRSetting.HP]);
            if (player != null && player.commonSettings.statistic.parameters[ZRStatisticParam.Damage] != damage)
            {
                damage = player.commonSettings.statistic.parameters[ZRStatisticParam.Damage];
                Print(Clock() + "Hit: the player's damage is " + (int)damage);
            }
            // Timer lines appear only once the stage timer is at most 6, and only when the shown
            // text changes.
            if (ZRSingle.instance != null && ZRSingle.instance.stageTimer <= 6 && ZRSingle.instance.timer.text != clock)
            {
                clock = ZRSingle.instance.timer.text;
                Print(Clock() + "Timer " + clock + ", colour " + ZRSingle.instance.timer.color);
            }
            if (ZRTaskVisualizer.instance.need.text != last)
            {
                last = ZRTaskVisualizer.instance.need.text;
                Print(Clock() + "Task " + last + " (" + task.status + "), timer " + ZRSingle.instance.timer.text);
            }
        }
        Host.Frame();
        Print(Clock() + "Back in " + Application.loadedLevelName + ", task " + task.status);

        ZRWindowResult r = ZRWindowResult.instance;
        Print("Result: damage " + r.damage.text + ", frags " + r.frags.text + ", destroyed " + r.destroy.text + ", deaths " + r.deaths.text + ", quest " + r.questResult.text + ", expa " + r.expa.text + ", money " + r.money.text);
        r.Show(false);
        Print("Closed the result: " + Purse());
    }

    /// <summary>
    /// Game time with one decimal in the current culture, so 12.36 becomes "[12.4 s] ".
    /// </summary>
    static string Clock() { return "[" + Time.time.ToString("0.0") + " s] "; }
}
