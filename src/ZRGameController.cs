/*
 * Acts as the scene hub for vehicle life-cycle events: static events that other systems subscribe
 * to and that these static methods raise. Load, when an instance exists, makes sure a statistics
 * object exists, reads the player mode from PlayerPrefs, spawns the single or multiplayer setup,
 * caches the respawn points and then raises OnLoadEvent. Respawn lookups read the per-team tables
 * held by ZRConnector or ZRSingle, depending on the mode. SetController marks the chosen vehicle
 * as the player's, and Explosion passes a blast to each ZRCommonSettings inside its scope radius.
 */
using UnityEngine;
using System;

public class ZRGameController : MonoBehaviour 
{
    public static ZRGameController instance;

    /// <summary>
    /// These events start with an empty delegate, so they can be raised without a null check.
    /// OnBattleEndedEvent has no such default, which is why EndBattle checks it.
    /// </summary>
    public static event OnVehicleStatusHandler OnVehicleRespawnedEvent = delegate(ZRVehicle a) { return; };
    public static event OnVehicleStatusHandler OnVehicleInstantiatedEvent = delegate(ZRVehicle a) { return; };
    public static event OnVehicleStatusHandler OnVehicleChooseEvent = delegate(ZRVehicle a) { return; };
    public static event OnVehicleDeathHandler OnVehicleDestroyedEvent = delegate(ZRVehicle a, int b, ZRVehicle c) { return; };
    public static event OnLoadHandler OnLoadEvent = delegate() { return; };
    public static event OnBattleEndedHandler OnBattleEndedEvent;

    public float respawnTime = 7;
    public float hellTime = 3;
    public int lives = 5;

    public ZRVehicle controller;

    public Color laserStartColor = Color.red;
    public Color laserEndColor = Color.red;
    public Material laserMaterial;
    public float laserStartWidth = 0.2f;
    public float laserEndWidth = 0.2f;

    public Color hpBarEnemy = Color.red;
    public Color hpBarAlly = Color.green;
    public Color hpBarBot = Color.yellow;

    void Awake()
    {
        instance = this;
        ZRUIDispatcher.OnControlModeChangedEvent += OnChangeControlMode;
    }

    public static void Load()
    {
        if (instance == null)
        {
            return;
        }

        instance.Loading();
    }

    void Loading()
    {
        if (FindObjectOfType<ZRStatistic>() == null)
        {
            Instantiate((GameObject)Resources.Load("System/Statistic"));
        }

        // A missing Mode key falls back to Single. A stored value that matches neither case spawns
        // nothing, but respawns are still cached and the load event still fires.
        playerMode = (ZRPlayerMode)PlayerPrefs.GetInt("Mode", (int)ZRPlayerMode.Single);

        switch (playerMode)
        {
            case ZRPlayerMode.Multiplayer:
                // Multiplayer reuses an existing ZRConnector rather than spawning a second one.
                if (FindObjectOfType<ZRConnector>() == null)
                {
                    Instantiate(multiplayer);
                }
                break;
            case ZRPlayerMode.Single:
                Instantiate(single);
                break;
        }

        resps = FindObjectsOfType<ZRNetRespawn>();

        OnLoadEvent();
    }

    void OnDestroy()
    {
        ZRUIDispatcher.OnControlModeChangedEvent -= OnChangeControlMode;
        if (FindObjectOfType<ZRConnector>() != null)
        {
            // Destroy on a component removes only the ZRConnector component, not its GameObject.
            Destroy(FindObjectOfType<ZRConnector>());
        }
    }

    public GameObject single, multiplayer;
    public GameObject singleBonuses, multiplayerBonuses;
    public ZRNetRespawn[] resps;
    public ZRPlayerMode playerMode = ZRPlayerMode.Multiplayer;

    System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ZRNetRespawn>> respsD = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ZRNetRespawn>>();

    public static ZRNetRespawn GetNearRespawn(Int32 team, Vector3 pos)
    {
        // Finds the nearest spawn point with a linear scan from the first entry, so on a tie the
        // earlier point is kept. For example, distances 4, 2, 2 return the second point. The
        // team's list must exist and hold at least one point, or the lookup or l[0] throws.
        var l = instance.playerMode == ZRPlayerMode.Multiplayer ? ZRConnector.instance.respsD[team] : ZRSingle.instance.respsD[team];
        var ret = l[0];
        var dist = Vector3.Distance(ret.transform.position, pos);


        for (int i = 1; i < l.Count; i++)
        {
            var dist2 = Vector3.Distance(l[i].transform.position, pos);
            if (dist2 < dist)
            {
                ret = l[i];
                dist = dist2;
            }
        }

        return ret;
    }

    public static ZRNetRespawn GetRespawn(Int32 team)
    {
        // In single mode every team draws from the -1 list, which is the same list ZRSingle spawns
        // the player from.
        var l = instance.playerMode == ZRPlayerMode.Multiplayer ? ZRConnector.instance.respsD[team] : ZRSingle.instance.respsD[-1];

        return l.RandomIndex<ZRNetRespawn>();
    }

    public static void SetController(ZRVehicle controller)
    {
        // Without a stored login, the name is Player_ followed by a random integer from 0 to 254.
        controller.name = PlayerPrefs.GetString("login", "Player_" + UnityEngine.Random.Range(0, 255));

        // Spawns a direction indicator from Resources and gives its transform to the vehicle.
        controller.SetDir(((GameObject)Instantiate(Resources.Load("UI/Dir"))).transform);
        controller.playerControlled = true;

        instance.controller = controller;

        if (controller.arrow != null)
        {
            controller.arrow.GetComponent<Renderer>().material.color = instance.hpBarAlly;
        }

        // Copies the current UI control mode. Later changes arrive through OnChangeControlMode.
        controller.controlMode = ZRUIDispatcher.instance.controlMode;

        OnVehicleChooseEvent(instance.controller);
    }

    void OnChangeControlMode(ZRControlMode mode)
    {
        if (controller != null)
        {
            controller.controlMode = mode;
        }
    }

    public static ZRVehicle GetController()
    {
        return instance.controller;
    }

    public static void EndBattle()
    {
        if (OnBattleEndedEvent != null)
        {
            OnBattleEndedEvent();
        }
    }

    public static void VehicleInstaniated(ZRVehicle vehicle)
    {
        OnVehicleInstantiatedEvent(vehicle);

        // A new vehicle raises the instantiated event first and then goes through the same respawn
        // path.
        VehicleRespawned(vehicle);
    }

    public System.Collections.Generic.List<ZRCommonSettings> allTargets = new System.Collections.Generic.List<ZRCommonSettings>();

    public static void VehicleRespawned(ZRVehicle vehicle)
    {
        // A vehicle's settings are added to allTargets only once, and its arrow is coloured bot or
        // enemy only on that first registration. The respawn event fires every time.
        if (!instance.allTargets.Contains(vehicle.commonSettings))
        {
            instance.allTargets.Add(vehicle.commonSettings);

            if (vehicle.arrow != null)
            {
                vehicle.arrow.GetComponent<Renderer>().material.color = vehicle.ai ? instance.hpBarBot : instance.hpBarEnemy;
            }
        }

        OnVehicleRespawnedEvent(vehicle);
    }

    public static void VehicleDestroyed(ZRVehicle vehicle, int weaponId, ZRVehicle performer)
    {
        OnVehicleDestroyedEvent(vehicle, weaponId, performer);
    }

    public static void Explosion(Vector3 point, ZRSettings settings, ZRVehicle performer, int buffId = -1)
    {
        // The current Scope value is the blast radius. Colliders without ZRCommonSettings are
        // skipped. An object with several such colliders in range reacts once for each collider.
        Collider[] cols = Physics.OverlapSphere(point, settings[ZRSetting.Scope, false].current);

        for (int i = 0; i < cols.Length; i++)
        {
            var ctrl = cols[i].GetComponent<ZRCommonSettings>();

            if (ctrl == null)
            {
                continue;
            }

            ctrl.OnExplosionReaction(settings, performer, buffId);
        }
    }
}
