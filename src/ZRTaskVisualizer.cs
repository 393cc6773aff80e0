/*
 * Shows the current task in the HUD and drives its completion from the player's statistics. At
 * Start it takes the task from ZRStaff, and deactivates itself if there is none or the task's
 * action is Deactivate. Otherwise it subscribes to the player's statistic changes, fills in the
 * icon and description, and starts a coroutine that reports the nearest task target with a
 * distance band. CheckTask checks a changed statistic against the task's first condition for it.
 * It removes met conditions and ends the task, raising OnTaskEnd, once none remain; a Fail
 * condition fails the task instead. On destroy it passes the task to ZRStatistic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public delegate void OnTaskEndHandler();

public class ZRTaskVisualizer : MonoBehaviour
{
    public static ZRTaskVisualizer instance;
    /// <summary>
    /// Starting with an empty lambda lets Invoke run even with no subscribers.
    /// </summary>
    public static event OnTaskEndHandler OnTaskEnd = () => { };

    public Toggle toggle;
    public Image failed;
    public Image icon;
    public Text description;
    public Text need;
    public Text point;
    public Text distanceToPoint;

    public bool showDistance = true;
    public float distanceUpdateTimer = 1f;

    public List<ZRDistanceVisualSetting> distanceSettings = new List<ZRDistanceVisualSetting>(); 
    
    private ZRTask task;
    private ZRVehicle vehicle;
    private int value;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if(ZRStaff.instance != null)
        {
            task = ZRStaff.GetTask(); 
        }    

        if (task != null && task.action != ZRTaskAction.Deactivate)
        {
            Subscribe();
            // Called directly as well as through the event, because the player vehicle may already
            // exist before this subscribes.
            OnVehicleInstaniatedReaction(ZRGameController.GetController());
          
            task.Init();
            icon.sprite = task.icon;

            description.text = task.description.Translate();
            Refresh();
            if(task.type == ZRTaskType.Survival)
            {
                need.gameObject.SetActive(false);
            }

            StartCoroutine(DistanceRoutine(distanceUpdateTimer));
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void Subscribe()
    {
        ZRGameController.OnVehicleChooseEvent += OnVehicleInstaniatedReaction;
    }

    private void UnSubscribe()
    {
        ZRGameController.OnVehicleChooseEvent -= OnVehicleInstaniatedReaction;
    }

    /// <summary>
    /// The vehicle is retried on every tick until one passes the filter in
    /// OnVehicleInstaniatedReaction, so the display starts once the local player's vehicle is
    /// found.
    /// </summary>
    private IEnumerator DistanceRoutine(float t)
    {                       
        while(true)
        {
            yield return new WaitForSeconds(t);
            if (vehicle == null)
            {
                OnVehicleInstaniatedReaction(ZRGameController.GetController());
                continue; 
            }
            distanceToPoint.gameObject.SetActive(task.targets.Count > 0);
            point.gameObject.SetActive(task.targets.Count > 0);

            if(task.targets.Count > 0)
            {
                // Targets farther than 1000 units never replace the first one; if all are beyond
                // it, the first target is shown with a distance of 1000.
                float distance = 1000f;
                ZRTaskTarget currentTarget = task.targets[0];
                for(int i = 0; i < task.targets.Count; i++)
                {
                    ZRTaskTarget trgt = task.targets[i];

                    float dist = Vector3.Distance(vehicle.transform.position, trgt.transform.position);
                    if(dist > distance)
                    {
                        continue;
                    }
                    distance = dist;
                    currentTarget = trgt; 
                    
                }

                // The list must hold at least one entry. The first band whose threshold the
                // distance exceeds wins, otherwise the last one; e.g. with thresholds 500, 200, 50
                // and a distance of 300, the second band is chosen.
                ZRDistanceVisualSetting set = distanceSettings[distanceSettings.Count - 1];
                for(int i = 0; i < distanceSettings.Count; i++)
                {
                    if(distance > distanceSettings[i].distance)
                    {
                        set = distanceSettings[i]; 
                        break;
                    }
                }

                point.text = currentTarget.title.Translate();
                // The distance is truncated to an int, as in "label: 42", and omitted when
                // showDistance is off.
                distanceToPoint.text = set.text.Translate() + (showDistance ? ": " + (int)distance : string.Empty);                
                distanceToPoint.color = set.color;          
            }
        }        
    }

    /// <summary>
    /// Ignores null, remote Photon vehicles whose photonView is not owned locally, and AI vehicles.
    /// It then hooks CheckTask to the accepted vehicle's statistics.
    /// </summary>
    public void OnVehicleInstaniatedReaction(ZRVehicle vehicle)
    {       
        if(vehicle == null)
        {
            return;
        }
        if(vehicle.sync != null && !vehicle.sync.photonView.isMine)
        {
            return;
        }

        if (vehicle.ai)
        {
            return;
        }
        this.vehicle = vehicle; 
        Debug.Log("OnVehicleInstaniatedReaction: " + vehicle.name.SetFormating("color:orange;style:b;"));
        vehicle.commonSettings.statistic.OnStatisticParamChangedEvent += CheckTask;
    }

    private void CheckTask(ZRStatisticParam param)
    {
        if (task == null)
        {
            return;
        }

        // Returns early when the parameter has no conditions, the task is already finished, or no
        // conditions with this condition's peak action remain.
        if(!task.conds.ContainsKey(param))
        {
            return;
        }

        if (task.conds[param].Count == 0)
        {
            return; 
        }
        if(task.status == ZRTaskStatus.Complete || task.status == ZRTaskStatus.Fail)
        {
            return; 
        }
        ZRCondition cond = task.conds[param][0];
        if(task.condsComplete[cond.peakAction].Count == 0)
        {
            return; 
        }
        // Copies the live statistic into the condition; cond.maximum then decides whether the goal
        // has been met.
        cond.current = (int)vehicle.commonSettings.statistic.parameters[param];
        if (cond.maximum)
        {
            switch (cond.peakAction)
            {
                case ZRPeakParamAction.Complete:
                    // Shows value|value, meaning full progress, since this condition is about to
                    // be removed.
                    need.text = (task.condsComplete[ZRPeakParamAction.Complete][0].value) + "|" + (task.condsComplete[ZRPeakParamAction.Complete][0].value);
                    task.conds[param].Remove(cond);
                    task.condsComplete[cond.peakAction].Remove(cond);
                    // The task ends only after every Complete condition is removed; with two of
                    // them, both must be met.
                    if (task.condsComplete[cond.peakAction].Count == 0)
                    {
                        task.End(1f);
                        OnTaskEnd.Invoke();  
                    }
                    break;

                case ZRPeakParamAction.Fail:
                    task.Fail();
                    break;
            }                             
        }

        Refresh(); 
    } 

    public static void CompleteTask()
    {
        if(instance.task != null)
        {
            instance.task.End(1f); 
        }
    }

    private void Refresh()
    {
        // Shows current|value for the first remaining Complete condition, e.g. "3|10"; this can
        // overwrite the text set in CheckTask.
        if (task.condsComplete[ZRPeakParamAction.Complete].Count != 0)
        {
            need.text = (task.condsComplete[ZRPeakParamAction.Complete][0].current) + "|" + (task.condsComplete[ZRPeakParamAction.Complete][0].value);
        }
        toggle.isOn = task.status == ZRTaskStatus.Complete;       
        failed.gameObject.SetActive(task.status == ZRTaskStatus.Fail);
    }

    private void OnDestroy()
    {
        if (vehicle != null)
        {
            vehicle.commonSettings.statistic.OnStatisticParamChangedEvent -= CheckTask;
        }
        // Handing the task to ZRStatistic lets the result window show it after the scene changes.
        ZRStatistic.SetTask(task);
        UnSubscribe();  
    }
}

/// <summary>
/// One HUD distance band: a label text key, a lower distance threshold and a color.
/// </summary>
[System.Serializable]
public class ZRDistanceVisualSetting
{
    public string text = "Hot";
    public float distance = 500f; 
    public Color color;
}
