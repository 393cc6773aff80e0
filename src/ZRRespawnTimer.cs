/*
 * Shows the respawn countdown of the vehicle the player chooses. Awake subscribes to the
 * vehicle-choice event, and each choice moves the timer subscription to the new vehicle. OnDestroy
 * removes both subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRRespawnTimer : MonoBehaviour
{
    public Text label;

    ZRVehicle vehicle;

    void Awake()
    {
        Debug.Log("Start: " + name);
        ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
    }

    void OnVehicleChooseReaction(ZRVehicle vehicle)
    {
        // A later vehicle choice releases the earlier one first.
        if (this.vehicle != null)
        {
            this.vehicle.commonSettings.OnTimerEvent -= Timer;
        }
        this.vehicle = vehicle;
        vehicle.commonSettings.OnTimerEvent += Timer;
    }

    void OnDestroy()
    {
        ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction;

        if (vehicle != null)
        {
            vehicle.commonSettings.OnTimerEvent -= Timer;
        }
    }

    void Timer(int t)
    {
        // While time remains, a multiplayer game shows the net statistics window. At zero or
        // below, the window is hidden in any mode.
        if (t > 0)
        {
            if (ZRGameController.instance.playerMode == ZRPlayerMode.Multiplayer)
            {
                ZRWindowNetStatistic.instance.Show(true);
            }
        }
        else
        {
            ZRWindowNetStatistic.instance.Show(false);
        }

        label.text = t.ToString();
    }
}
