/*
 * Runs a map window of task points and act buttons. Start reads two saved timestamps and
 * subscribes Load to the staff's next-act event. Init(act) gathers the points once and sorts them
 * into the events list and the per-type dictionary. Show(true) and Refresh both read that
 * dictionary. Every frame, Update grants keys for each whole key interval that has passed. When
 * the event interval runs out, it frees all event points and queries tasks on random free ones.
 * ChooseQuest sets the current task and fills the hint panel from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZRWindowMap : ZRWindow 
{
    /// <summary>
    /// Set in Start; the static ChooseQuest depends on it.
    /// </summary>
    public static ZRWindowMap instance;

    public ZRTaskMapPoint[] points;
    public ZRActButton[] acts;
    public List<ZRTaskMapPoint> events = new List<ZRTaskMapPoint>();

    /// <summary>
    /// Points grouped by type, filled only when SetPoints runs with firstTime true, so index [0] of
    /// a list is the first point of that type in child order.
    /// </summary>
    Dictionary<ZRTaskType, List<ZRTaskMapPoint>> dict = new Dictionary<ZRTaskType, List<ZRTaskMapPoint>>();

    public Image icon;

    public Text title;
    public Text description;
    public Text expa;
    public Text money;
    public Text keys;
    public Image keysIm;
    public Image keysPlusIm;
    public Text complexity;
    public ZRLevelGroup completed;
    public Text timer;

    /// <summary>
    /// Intervals in ZRTimer.Now units, which the timer text formats as seconds.
    /// </summary>
    public int eventsTimer = 30;
    public int keysTimer = 120;
    public int maxEvents = 3;
    public int act = 0;

    public GameObject hint;
    public GameObject actSslider;
    public GameObject vehicles;

    /// <summary>
    /// Selected task, or null when nothing is chosen; Begin and Complete do nothing while it is
    /// null.
    /// </summary>
    ZRTask current;
    int time;
    /// <summary>
    /// Time the event points were last rolled, persisted under "DateEvent".
    /// </summary>
    int lastTime;
    /// <summary>
    /// Time of the last key grant, persisted under "DateKeys".
    /// </summary>
    int lastTimeKeys;

    
    void Start()
    {
        instance = this;
        Show(false);

        lastTime = PlayerPrefs.GetInt("DateEvent", 0);
        lastTimeKeys = PlayerPrefs.GetInt("DateKeys", 0);

        // Removing the handler first keeps a repeated Start from subscribing Load twice.
        ZRStaff.OnNextActEvent -= Load;
        ZRStaff.OnNextActEvent += Load;
    }

    void OnDestroy()
    {
        ZRStaff.OnNextActEvent -= Load;
    }


    public override void Show(bool value) 
    {
        if (value)
        {
            // Zeroing both offsets stretches the window to fill its anchors.
            RectTransform t = (RectTransform)transform;
            t.offsetMax = Vector3.zero;
            t.offsetMin = Vector3.zero;

            Load();

            for (int i = 0; i < points.Length; i++)
                points[i].toggle.isOn = false;

            // The dictionary holds Tournament points only after Init has run SetPoints.
            if (dict.ContainsKey(ZRTaskType.Tournament))
            {
                dict[ZRTaskType.Tournament][0].toggle.isOn = true;
            }
        }

        base.Show(value);

        if(value)
        {
            ZRTutorialSystem.Check(2);
            ZRTutorialSystem.Check(3);
            ZRTutorialSystem.Check(4);
        }
    }
	
	void Update () 
    {
        InitEvents();
	}

    void InitEvents()
    {
        // Timers and grants wait until Init has filled the events list.
        if (events.Count == 0) return;

        time = ZRTimer.Now();

        // Counts whole key intervals since the last grant. With keysTimer 120 and 250 elapsed,
        // countKeys is 2 and 10 are left over.
        int countKeys = (time - lastTimeKeys)/keysTimer;

        if (countKeys > 0)
        {
            // Moves the grant time by whole intervals, so a partly elapsed one (the 10 leftover
            // seconds in the example above) is kept.
            lastTimeKeys += countKeys * keysTimer;
           ZRPlayer.ChangeValue(ZRUserParam.Keys, countKeys);

           PlayerPrefs.SetInt("DateKeys", lastTimeKeys);
        }

        // Counts down from eventsTimer and goes negative once overdue.
        int left = eventsTimer - (time - lastTime);
        // Minutes within the hour. With left = 3700, this shows 01:01:40.
        int min = left / 60 % 60;
        int sec = left % 60;
        int hours = left/3600;

        // 60*60*24*7*4 is 2,419,200, four weeks; any longer wait shows the "coming soon" label
        // instead of a clock.
        if(left > 60*60*24*7*4)
        {
            timer.text = ZRExtensions.Translate("lblComingSoon");
        }
        else
        {
            // Pads each part to two digits.
            timer.text = (hours > 9 ? "" : "0") + hours + ":" + (min > 9 ? "" : "0") + min + ":" + (sec > 9 ? "" : "0") + sec;
        }


        if (left <= 0)
        {
            // Unlike keys, resets to now, so missed intervals are not made up.
            lastTime = time;
            PlayerPrefs.SetInt("DateEvent", lastTime);

            int count = 0;

            // Frees every event point, then draws random indices until maxEvents draws land on
            // points whose busy flag is false.
            for (int i = 0; i < events.Count; i++)
                events[i].Free();

            while (count < maxEvents)
            {
                int rand = Random.Range(0, events.Count);

                if (!events[rand].busy)
                {
                    events[rand].QueryTask();
                    count++;
                }
            }
        }
    }

    void Load()
    {
        act = ZRStaff.instance.act;
        // Passing true includes inactive children.
        acts = GetComponentsInChildren<ZRActButton>(true);

        List<ZRActButton> shownActs = new List<ZRActButton>();

        for(int i = 0; i < acts.Length; i++)
        {
            // Button i stands for vehicle i+1, so vehicles[0] and the last vehicle get no button.
            // With 5 vehicles, buttons 0 to 2 map to vehicles 1 to 3.
            if (i < ZRStaff.instance.vehicles.Count - 2)
            {
                if (ZRStaff.instance.vehicles[i + 1].state >= ZRItemState.Offered)
                    shownActs.Add(acts[i]);

                acts[i].gameObject.SetActive(ZRStaff.instance.vehicles[i + 1].state >= ZRItemState.Offered);
            }
            else
            {
                acts[i].gameObject.SetActive(false);
            }

            // act counts from 1 against the buttons, so act 2 turns on button 1.
            if (i == act - 1)
            {
                acts[i].toggle.isOn = true;
            }
            else
            {
                acts[i].toggle.isOn = false;
            }

        }

        float width = 0;

        for (int i = 0; i < shownActs.Count; i++)
        {
            RectTransform t = (RectTransform)shownActs[i].transform;
            // Each button is placed by its own width, but the loop leaves width at the last one's.
            // With three 200-wide buttons: x is 64, 296 and 528, and the slider is 64 + 3*232 =
            // 760.
            width = t.rect.width + 32;
            t.anchoredPosition = new Vector2(i * width + 64, 0);
        }

        RectTransform r = (RectTransform)actSslider.transform;
        r.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 64 + shownActs.Count * width);
    }

    public void Init(int act)
    {
        this.act = act;

        ZRStaff.instance.SetVehicleId(act);

        // Points are collected from children only when none are assigned; clearing events makes
        // SetPoints rebuild the lists.
        if (points.Length == 0)
        {
            points = GetComponentsInChildren<ZRTaskMapPoint>(true);
            events.Clear();
        }

        SetPoints(events.Count == 0);

        ShowHint(false);
    }

    public void ShowHint(bool val)
    {
        hint.gameObject.SetActive(val);
        vehicles.gameObject.SetActive(!val);
    }

    /// <summary>
    /// firstTime fills events and dict; every call re-inits each point with its index and the act.
    /// </summary>
    void SetPoints(bool firstTime)
    {
        for (int i = 0; i < points.Length; i++)
        {
            ZRTaskMapPoint point = points[i];

            if (firstTime)
            {
                if (point.type == ZRTaskType.Event)
                    events.Add(point);

                if (!dict.ContainsKey(point.type))
                {
                    dict.Add(point.type, new List<ZRTaskMapPoint>());
                }

                dict[point.type].Add(point);
            }

            point.Init(i, act);
        }
    }

    public void Begin()
    {
        if (current == null) return;

        current.Begin();
    }

    public void Complete(float percent)
    {
        if (current == null) return;

        current.End(percent);
    }

    void Refresh()
    {
        if(current == null)
        {
            // With no choice, falls back to the first Tournament point's task. Staff receives
            // current even when it stays null.
            if (dict.ContainsKey(ZRTaskType.Tournament))
            {
                current = dict[ZRTaskType.Tournament][0].GetTask();
            }
        }

       

        ZRStaff.SetTask(current);

        // Hint
        if (current == null)
        {
            ShowHint(false);

            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].toggle.isOn)
                    points[i].toggle.isOn = false;
            }

            return;
        }

        completed.gameObject.SetActive(current.type == ZRTaskType.Main);

        List<ZRTask> tasks = ZRStaff.instance.qsts[current.type];
        // Shows the 1-based position of the task in the staff's list of that type.
        completed.SetLevel(tasks.IndexOf(current)+1);
        ShowHint(true);
        title.text = ZRExtensions.Translate(current.name);
        description.text =  ZRExtensions.Translate(current.description);
        icon.sprite = current.icon;
        expa.text = current.expa.ToString();
        // A negative keys value shows "+" and the plus icon. Zero shows "-" with neither icon.
        keys.text = current.keys < 0 ? "+" : "-";
        keysIm.gameObject.SetActive(current.keys > 0);
        keysPlusIm.gameObject.SetActive(current.keys < 0);
        money.text = current.money.ToString();

        ZRComplexity complexityVal = current.GetRandomComplexity();
        // A fixed complexity replaces the random pick.
        if(current.complexity != null)
            complexityVal = current.complexity.complexity;

        ZRComplexityVisualSettings set = ZRStaff.instance.compl[complexityVal];
        complexity.text =  ZRExtensions.Translate(set.name);
        complexity.color = set.color;
    }

    public static void ChooseQuest(ZRTask task)
    {
        instance.current = task;
        instance.Refresh();
    }

    public void Deselect()
    {
        ShowHint(false);

        for (int i = 0; i < points.Length; i++)
        {
            if (points[i].toggle.isOn)
                points[i].toggle.isOn = false;
        }
    }
}
