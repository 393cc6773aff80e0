/*
 * A persistent singleton that carries match statistics across scene loads. Gameplay code hands it
 * a statistics delta through ChangeStatistic, and the task visualizer hands over the task through
 * SetTask. When the hangar level loads, ShowTable fills the delta with the configured reward
 * values, shows the result window and destroys this object.
 */
using UnityEngine;

public class ZRStatistic : MonoBehaviour
{
    public static ZRStatistic instance;

    private ZRTask task;
    public ZRStatisticSystem statistic; 
    [System.NonSerialized] public ZRStatisticSystem delta;

    private void Awake()
    {
        instance = this;
        // Surviving scene loads is what lets the delta reach the hangar scene.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Debug.Log("Statistic Start!".SetFormating("color:cyan"));
    }

    public static void SetTask(ZRTask newTask)
    {
        if (instance != null)
        {
            instance.task = newTask;
        }
    }

    private void OnLevelWasLoaded(int id)
    {
        Init(Application.loadedLevelName);  
    }

    /// <summary>
    /// Loading any level other than the hangar or the loader discards the delta. A result is
    /// therefore shown only if the delta was set after the last such load.
    /// </summary>
    private void Init(string level)
    {
        switch (level)
        {

            case "lev_Hangar":
                ShowTable();
                break;

            case "lev_Loader":
                break;

            default:
                delta = null;
                break;
        }
    } 

    public static void ChangeStatistic(ZRStatisticSystem val)
    {
        Debug.Log("ChangeStatistic " + val.ToString());
        instance.delta = val;     
    } 

    public void ShowTable()
    {
        // Without a delta a warning window is shown and this object stays alive.
        if(delta == null)
        {
            Debug.Log("Delta is null".SetFormating("color:red"));
            ZRWindowInfo.Show("lblWarningDescription".Translate());
            return;
        }

        // Reward fields come from the inspector-configured statistic; the coefficient fields
        // receive the results of Clone().
        delta.expa = statistic.expa;
        delta.money = statistic.money;
        delta.fKoef = statistic.fKoef.Clone();
        delta.dKoef = statistic.dKoef.Clone();
        delta.singleFragMoney = statistic.singleFragMoney;
        delta.multyFragMoney = statistic.multyFragMoney;
      
        ZRWindowResult.Show(delta, task);
        Destroy(gameObject);
    }   
}
