/*
 * Central battle UI hub, reached through a static instance. Awake seeds the held-action table and
 * finds the canvas. It makes sure the task visualizer, story screen and HPBars container exist,
 * starts the respawn button, and subscribes to vehicle respawns so each vehicle gets one HP bar. A
 * button press marks an action as held: Update sends every held action to ZRInput as Down on each
 * frame, and a release sends Up. The class also stores the control mode in PlayerPrefs, raises the
 * control-mode event, and counts the respawn timer down every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRUIDispatcher : MonoBehaviour
{

    public static ZRUIDispatcher
                    instance;
    private Canvas  canvas;
    private Transform
                    hpBars;
    /// <summary>
    /// Update counts this down, Respawn goes ahead only once current is at or below zero, and
    /// Refresh then resets it.
    /// </summary>
    public  ZRValue respawnTimer        = new ZRValue(30f);

    private static OnControlModeChangedHandler
                    oo;

    /// <summary>
    /// It starts as an empty delegate, so raising the event with no subscribers does not invoke
    /// null.
    /// </summary>
    public static OnControlModeChangedHandler
                    OnControlModeChangedEvent      = delegate(ZRControlMode a) { };

    public ZRControlMode
                    controlMode         = ZRControlMode.Arcade;

    /// <summary>
    /// These four actions can be held; Awake gives acts one false entry for each of them.
    /// </summary>
    private ZRAction[]
                    actions             = new ZRAction[] { ZRAction.Shoot, ZRAction.Alternative, ZRAction.Ability, ZRAction.Respawn };
    private Dictionary<ZRAction, bool>
                    acts                = new Dictionary<ZRAction, bool>();

    /// <summary>
    /// Vehicles that already have an HP bar, so later respawn events for the same vehicle add no
    /// second bar.
    /// </summary>
    public List<ZRVehicle>
                    already             = new List<ZRVehicle>();

    private void            Awake               ()
    {
        // This is set first because the static SetControl and Death reach the dispatcher through
        // instance.
        instance        = this;

        for (int a = 0; a < actions.Length; a++)
        {
            acts.Add(actions[a], false);
        }

        // The first Canvas found in the scene becomes the parent of the story screen and the
        // HPBars object.
        if (canvas == null) { canvas = FindObjectOfType<Canvas>(); }

        Subscribe();

        Debug.Log((name + " Awake").SetFormating("color:cyan"));

        // A task visualizer is created only when none exists; it is parented under the object
        // named Contextual, with local position and scale reset.
        ZRTaskVisualizer tV = FindObjectOfType<ZRTaskVisualizer>();
        if (tV == null)
        {
            GameObject tV0      = GameObject.Instantiate(Resources.Load("System/TaskVisualizer")) as GameObject;
            tV0.transform.SetParent(GameObject.Find("Contextual").transform);
            tV0.transform.localPosition
                                = Vector3.zero;
            tV0.transform.localScale
                                = Vector3.one;
        }

        // The story screen is instantiated on every Awake, with no check for an existing one.
        GameObject s0       = GameObject.Instantiate(Resources.Load("UI/StoryScreen")) as GameObject;
        s0.transform        .SetParent(canvas.transform);
        s0.transform        .localPosition      = Vector3.zero;
        s0.transform        .localScale         = Vector3.one;

        GameObject hpBarsO  = GameObject.Find("HPBars");
        if (hpBarsO == null)
        {
            hpBarsO         = new GameObject("HPBars");
            hpBarsO         .transform.SetParent(canvas.transform);
        }
        // Looking it up by name again finds either the existing object or the one just created.
        hpBars              = GameObject.Find("HPBars").transform;

        // Passes the shared respawnTimer to the respawn button, so both use the same countdown.
        FindObjectOfType<ZRRespawnButton>().Init(respawnTimer);
    }

    public static void SetControl()
    {
        // Reads the stored mode and falls back to Arcade when none was saved.
        SetControl((ZRControlMode)PlayerPrefs.GetInt("ControlMode", (int)ZRControlMode.Arcade));
    }

    public static void SetControl(ZRControlMode controlMode)
    {
        // This needs Awake to have set instance already.
        instance.controlMode    = controlMode;
        PlayerPrefs.SetInt      ("ControlMode", (int)controlMode);
        OnControlModeChangedEvent(instance.controlMode);
    }

    private void OnDestroy()
    {
        // Unhooks the static respawn event, so the destroyed dispatcher is not called on later
        // respawns.
        UnSubscribe();
    }

    private void    Subscribe()
    {
        ZRGameController.OnVehicleRespawnedEvent
                                += OnVehicleInstaniatedReaction;
    }

    private void    UnSubscribe()
    {
        ZRGameController.OnVehicleRespawnedEvent
                                -= OnVehicleInstaniatedReaction;
    }

    private void    OnVehicleInstaniatedReaction     (ZRVehicle vehicle)
    {
        if (already.Contains(vehicle)) { return; }
        already.Add             (vehicle);

        GameObject ghpBar       = Instantiate(ZRReferenceContainer.GetRef("hpBar"));
        ZRHPBar hpBar           = ghpBar.GetComponent<ZRHPBar>();
        hpBar.transform         .SetParent(hpBars);
        hpBar.transform         .localPosition
                                = Vector3.zero;
        hpBar.transform         .localScale
                                = Vector3.one;
        hpBar.Init              (vehicle);
    }

    private void    Update              ()
    {
        // A held action fires Down on every frame, not once per press.
        for (int a = 0; a < actions.Length; a++)
        {
            ZRAction action     = actions[a];
            if (acts[action])
            {
                Action(action
                    , ZRActionMode.Down);
            }
        }

        // The timer keeps going below zero while idle, because Respawn only checks whether current
        // is greater than 0.
        respawnTimer.current    -= Time.deltaTime;
    }

    public static void      Death               (ZRBattleSlot slot)
    {
        if (instance == null) { return; }
        // Clears the held flag for the slot's action without sending Up, and does nothing when no
        // dispatcher exists.
        instance.acts[slot.ToAction()] = false;
    }

    public void             OnButton            (int id)
    {
        ZRAction action         = (ZRAction)id;
        acts[action]            = true;
    }

    public void             OnButtonUp          (int id)
    {
        ZRAction action         = (ZRAction)id;
        acts[action]            = false;
        // Up is sent once, after the held flag is cleared, so Update stops resending Down.
        Action                  (action,
                                ZRActionMode.Up);
    }
    
    private void    Action              (ZRAction action
                                    , ZRActionMode mode = ZRActionMode.Down)
    {
        ZRInput.Action(action
                    , mode);
    }

    public void             ToHangar            ()
    {
        // The network disconnect happens before the hangar scene loads.
        PhotonNetwork.Disconnect();
        Application.LoadLevel   ("lev_Hangar");
    }

    public void     Respawn             ()
    {
        // With 5 seconds left the call returns at once; once the countdown reaches 0, it proceeds.
        if (respawnTimer.current > 0) { return; }

        ZRVehicle vehicle       = ZRGameController.GetController();

        if (vehicle == null)    { return; }

        // The timer resets only when there is a controlled vehicle to respawn.
        respawnTimer.Refresh();

        vehicle.commonSettings.Respawn(true);
    }

    public void     ShowStats           ()
    {
        ZRWindowNetStatistic.instance.Show(true);
    }
}
