/*
 * Runs a single-player stage. Start groups the respawn points by team, spawns the player's chosen
 * vehicle at a random point of team -1, takes the stage length from the current task if there is
 * one, and starts a once-per-second countdown shown in a Timer text. When the countdown reaches
 * zero, the battle-end event fires and the hangar scene loads. Ending a task cuts the remaining
 * time to at most 6 seconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class ZRSingle : MonoBehaviour 
{
    public static ZRSingle instance;
    ZRVehicleSign vehicle;
    public ZRNetRespawn[] resps;
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ZRNetRespawn>> respsD = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ZRNetRespawn>>();

    public UnityEngine.UI.Text timer;
    public Single stageTimer = 60f;
    Single startStageTimer = 60f;

    void Start()
    {
        instance = this;

        if (timer == null)
        {
            timer = GameObject.Find("Timer").GetComponent<UnityEngine.UI.Text>();
        }
        resps = FindObjectsOfType<ZRNetRespawn>();

        for (int i = 0; i < resps.Length; i++)
        {
            if (!respsD.ContainsKey(resps[i].team))
            {
                respsD.Add(resps[i].team, new System.Collections.Generic.List<ZRNetRespawn>());
            }

            respsD[resps[i].team].Add(resps[i]);
        }

        // Init has to run after the grouping above, because CreateVehicle reads the team -1 list.
        Init();

        StartCoroutine(StageTimer());
		ZRTaskVisualizer.OnTaskEnd += OnTaskEndReaction;
    }

	void OnDestroy()
	{
		ZRTaskVisualizer.OnTaskEnd -= OnTaskEndReaction;
	}

    IEnumerator StageTimer()
    {
        while (stageTimer > 0)
        {
            yield return new WaitForSeconds(1.0f);

            // Time is taken off before the display updates, so a 60-second stage first shows 0:59.
            // The tick that reaches 0 ends the game without drawing 0:00.
            stageTimer--;

            if (stageTimer <= 0)
            {
                EndGame();

                stageTimer = 0;

                break;
            }

            if (timer != null)
            {
                var minutes = (Int32)(stageTimer / 60);
                var seconds = (Int32)stageTimer % 60;

                // Adds the stage's starting length to the player's statistic on the tick where the
                // remaining time reads 5.
                if ((Int32)stageTimer == 5)
                {
                    ZRGameController.GetController().commonSettings.statistic.AdditionParameter(ZRStatisticParam.Time, startStageTimer);
                }

                // Turns the text red and plays a beep on each of the last five seconds.
                if (stageTimer <= 5)
                {
                    timer.color = Color.red;
                    ZRSounds.PlaySelf("Beep");
                }

                var txt = minutes.ToString() + ":" + (seconds < 10 ? "0" : String.Empty) + seconds.ToString();
                if (timer.text != txt)
                {
                    timer.text = txt;
                }
            }
        }
    }

	void OnTaskEndReaction ()
	{
		if (stageTimer > 6)
		{
			stageTimer = 6;
		}
	}

    void EndGame()
    {
        ZRGameController.EndBattle();

        Application.LoadLevel("lev_Hangar");
    }

    void Init()
    {
        // Without a stored Vehicle, the value defaults to 0. CreateVehicle loads the prefab by the
        // enum name from VehiclesSingle.
        vehicle = (ZRVehicleSign)PlayerPrefs.GetInt("Vehicle", 0);

        CreateVehicle();

        if (ZRStaff.instance != null)
        if (ZRStaff.GetTask() != null)
        {
            stageTimer = ZRStaff.GetTask().time;
            startStageTimer = stageTimer;
        }
    }

    void CreateVehicle()
    {
        var resp = respsD[-1].RandomIndex<ZRNetRespawn>();

        var vehObj = (GameObject)Instantiate(Resources.Load("VehiclesSingle/"+vehicle.ToString()), resp.transform.position, resp.transform.rotation);
        var veh = vehObj.GetComponent<ZRVehicle>();
        veh.Subscribe(false);
        ZRCamera.SetTarget(vehObj.transform);

        ZRGameController.SetController(veh);
    }
}
