/*
 * Runs one serializable tutorial step. Begin shows the tutorial window, spawns one highlight
 * prefab under each listed transform, wires Complete onto the buttons and event triggers, and
 * wires ShowWindow onto the window buttons. Complete removes those listeners, destroys the spawned
 * highlights, records the step in PlayerPrefs when it may complete, and then hands the stage to
 * ZRTutorialSystem.End. Begin must run before Complete, because Complete removes trigger entries
 * by their position in the entries list that Begin fills.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

[System.Serializable]
public class ZRTutorialStage
{
    public  int     id;
    public  bool    useDarkness = true;
    public  Sprite  actor;
    public  int     buttons;
    public  string  highlighter;
    public  string  text        = "Tutorial_01";
    public  bool    canComplete = true;
    public  int     nextId      = -1;
    public  int     prevId      = -1;

    public  List<Button>            interactives        = new List<Button>();
    public  List<EventTrigger>      triggers            = new List<EventTrigger>();
    /// <summary>
    /// AddEventTrigger fills this list in the same order as triggers, so entries[a] belongs to
    /// triggers[a].
    /// </summary>
    public  List<EventTrigger.Entry>entries             = new List<EventTrigger.Entry>();
    public  List<Button>            interactivesWindow  = new List<Button>();

    public  List<Transform>         highlights          = new List<Transform>();
    /// <summary>
    /// Begin creates these highlight instances, and Complete destroys them and clears the list.
    /// </summary>
    private List<GameObject>        highlightsInst      = new List<GameObject>();

    public  ZRWindow                window;
    public  bool                    closeOtherWindows   = true;
    public  Vector3                 position            = Vector3.zero;

    public void Begin()
    {
        ZRWindowTutorial            .Show(this, closeOtherWindows);

        for (int a = 0; a < highlights.Count; a++)
        {
            // The prefab path is "UI/" plus highlighter, so highlighter "Arrow" loads "UI/Arrow";
            // one instance is made per highlight target.
            GameObject hlInst       = GameObject.Instantiate(Resources.Load("UI/" + highlighter)) as GameObject;
            highlightsInst          .Add(hlInst);

            RectTransform hlRect    = hlInst.transform as RectTransform;
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            hlRect.SetParent(highlights[a], false);
        }

        for (int a = 0; a < interactives.Count; a++)
        {
            interactives[a].onClick .AddListener(Complete);
        }

        for (int a = 0; a < triggers.Count; a++)
        {
            AddEventTrigger(Complete, EventTriggerType.PointerClick, triggers[a]);
        }

        for (int a = 0; a < interactivesWindow.Count; a++)
        {
            interactivesWindow[a].onClick.AddListener(ShowWindow);
        }
    }

    private void AddEventTrigger(UnityEngine.Events.UnityAction action, EventTriggerType triggerType, EventTrigger eventTrigger)
    {
        EventTrigger.TriggerEvent trigger   = new EventTrigger.TriggerEvent();
        // The lambda wraps the parameterless action so it fits a callback that takes
        // BaseEventData; the event data is ignored.
        trigger.AddListener(eventData => action());

        EventTrigger.Entry entry            = new EventTrigger.Entry() { callback = trigger, eventID = triggerType };
        // The entry is recorded so that Complete can later remove this exact entry from the
        // trigger.
        entries.Add(entry);

        eventTrigger.triggers.Add(entry);
    }

    private void AddEventTrigger(UnityEngine.Events.UnityAction<BaseEventData> action, EventTriggerType triggerType, EventTrigger eventTrigger)
    {
        EventTrigger.TriggerEvent trigger   = new EventTrigger.TriggerEvent();
        trigger.AddListener(eventData => action(eventData));

        EventTrigger.Entry entry            = new EventTrigger.Entry() { callback = trigger, eventID = triggerType };
        eventTrigger.triggers.Add(entry);
    }

    public void Complete()
    {
        for (int a = 0; a < interactives.Count; a++)
        {
            interactives[a].onClick.RemoveListener(Complete);
        }

        for (int a = 0; a < triggers.Count; a++)
        {
            // This relies on entries matching triggers by index; when triggers is empty, nothing
            // is removed.
            triggers[a].triggers.Remove(entries[a]);
        }
        entries.Clear();

        for (int a = 0; a < highlightsInst.Count; a++)
        {
            GameObject.Destroy(highlightsInst[a]);
        }
        highlightsInst.Clear();

        // The key is "Tutorial_" plus id with the value 1, so id 3 writes Tutorial_3; a stage with
        // canComplete false is not recorded.
        if (canComplete)
        {
            PlayerPrefs.SetInt("Tutorial_" + id, 1);
        }
        // This runs last, after every listener and highlight of the stage has been removed.
        ZRTutorialSystem.End(this);
    }

    public void ShowWindow()
    {
        for (int a = 0; a < interactivesWindow.Count; a++)
        {
            // The listeners are removed before the window opens, so one Begin can open it at most
            // once.
            interactivesWindow[a].onClick.RemoveListener(ShowWindow);
        }
        window.Show(true);
    }
}
