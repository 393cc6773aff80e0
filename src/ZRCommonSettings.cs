/*
 * Holds a vehicle's base and effective stats and applies every change to them: damage, healing,
 * timed buffs, death and respawn. Base values in settings are rebuilt into currentSettings by
 * UpdateCurrentSettings, which keeps the live HP and multiplies in active buffs. Damage enters
 * through Change or OnExplosionReaction and reaches HPChange for HP. HPChange calls Death when HP
 * reaches zero, and Death runs BeforeDeath first, which sets destroyed so later hits and repeat
 * deaths are ignored. BeforeDeath then starts either a respawn countdown or, for AI vehicles,
 * delayed removal, and statistics are pushed when a battle ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class ZRCommonSettings : MonoBehaviour
{
    public int level;
    public int team = -1;

    /// <summary>
    /// Effect index passed to ZREffects.Play when the vehicle dies.
    /// </summary>
    public int effectDestroy = 3;

    public ZRStatisticSystem statistic;

    /// <summary>
    /// settings holds the base values; currentSettings is the effective copy rebuilt from it with
    /// buffs applied, and it is the only one that damage and other changes write to.
    /// </summary>
    public ZRSettings settings = new ZRSettings();
    public ZRSettings currentSettings = new ZRSettings();

    /// <summary>
    /// Each event starts with an empty handler, so it can be raised without a null check even when
    /// nobody has subscribed.
    /// </summary>
    public event OnSettingChangeHandler OnSettingChangeEvent = (setting, delta, performer) => {};
    public event OnTimerHandler OnTimerEvent = (time) => {};
    public event OnBuffStatusChanged OnBuffStatusChangedEvent = () => {};

    /// <summary>
    /// Active buffs. Being in this list blocks the same buff from being applied again and keeps its
    /// periodic routine running.
    /// </summary>
    public List<ZRBuff> buffs = new List<ZRBuff>();

    public ZRBonusSystem bonusSystem;

    /// <summary>
    /// Set by BeforeDeath and cleared only by a non-forced Respawn; while true, HP changes and
    /// further deaths are ignored.
    /// </summary>
    public bool destroyed;

    private ZRExploder exploder;
    private ZRVehicle vehicle;
    private ZRTaskTarget taskTarget;

    private RALNEZOMaterialsController materialsController;

    /// <summary>
    /// Settings are initialised and the first effective copy is built here, before any Start runs,
    /// so other components can read currentSettings right away.
    /// </summary>
    void Awake()
    {
        exploder = GetComponent<ZRExploder>();
        vehicle = GetComponent<ZRVehicle>();
        bonusSystem = GetComponent<ZRBonusSystem>();
        materialsController = gameObject.AddComponent<RALNEZOMaterialsController>();

        statistic = new ZRStatisticSystem();

        settings.Init();
        UpdateCurrentSettings();

        Subscribe();
    }

    void Start()
    {
        // taskTarget is only looked up in Start, so a death before Start skips completing it.
        taskTarget = GetComponent<ZRTaskTarget>();
    }

    /// <summary>
    /// Current HP is cloned first and written back after the rebuild, so a rebuild caused by a buff
    /// never refills HP. That carry-over is skipped when start is true or the old HP max is not
    /// above zero. Buff multipliers are applied last, on a clone of the combined buff settings.
    /// </summary>
    public void UpdateCurrentSettings(bool start = false)
    {
        ZRValue hp = currentSettings[ZRSetting.HP].Clone();
        currentSettings = settings.Clone();
        if (!start && hp.max > 0)
        {
            currentSettings[ZRSetting.HP, true] = hp;
        }
        currentSettings.Multyply(buffs.GetSettings().Clone());
    }

    private void OnDestroy()
    {
        UnSubscribe();
    }

    public void BuffOn(ZRBuff buff, ZRVehicle performer)
    {
        // A buff already in the list is ignored, so hitting again with the same buff does not
        // extend or stack it.
        if (buffs.Contains(buff)) return;
        StartCoroutine(BuffStartRoutine(buff, performer));
    }

    /// <summary>
    /// The buff is added before the rebuild so its multipliers are included; after buff.duration
    /// seconds it is removed, settings are rebuilt again and End is called. If BeforeDeath has
    /// cleared the list meanwhile, Remove does nothing, but the rebuild, event and End still run.
    /// </summary>
    private IEnumerator BuffStartRoutine(ZRBuff buff, ZRVehicle performer)
    {
        buffs.Add(buff);
        if (buff.type == ZRBuffType.Periodic) StartCoroutine(BuffPeriodicRoutine(buff, performer));
        UpdateCurrentSettings();
        buff.Begin(this);
        OnBuffStatusChangedEvent();
        yield return new WaitForSeconds(buff.duration);
        buffs.Remove(buff);
        UpdateCurrentSettings();
        OnBuffStatusChangedEvent();
        buff.End();
    }

    private IEnumerator BuffPeriodicRoutine(ZRBuff buff, ZRVehicle performer)
    {
        // The loop ends once the buff leaves the list, at the end of its duration or when
        // BeforeDeath clears it; the check comes before each wait, so one more tick can land after
        // removal.
        while (buffs.Contains(buff))
        {
            yield return new WaitForSeconds(buff.step);
            for (int i = 0; i < buff.settings.count; i++)
            {
                ZRSetting setting = buff.settings.names[i];
                // Each tick's delta is the buff's value for that setting times the float value of
                // the matching current setting. HP ticks go through HPChange with the buff's
                // performer, so the armor and team rules apply.
                Change(setting, buff.settings.values[i].current * (float)currentSettings[setting], ZRDamageType.None, performer);
            }
        }
    }

    private void Subscribe()
    {
        // Buffs are cleared before subscribing to the static battle-end event. OnDestroy must
        // unsubscribe, or the static event would keep calling into this destroyed component.
        buffs.Clear();
        ZRGameController.OnBattleEndedEvent += OnBattleEndedReaction;
    }

    private void UnSubscribe()
    {
        ZRGameController.OnBattleEndedEvent -= OnBattleEndedReaction;
    }

    private void OnBattleEndedReaction()
    {
        // On a networked vehicle only the owning client reports, and only a player-controlled
        // vehicle pushes its statistic.
        if (vehicle.sync != null && !vehicle.sync.photonView.isMine) return;
        if (vehicle.playerControlled) ZRStatistic.ChangeStatistic(statistic);
    }

    public void OnExplosionReaction(ZRSettings settings, ZRVehicle performer, int buffId = -1)
    {
        // Explosions caused by this vehicle itself never damage it. The rolled damage is truncated
        // to int and negated, so a roll of 12.7 becomes -12 HP.
        if (performer.commonSettings == this) return;
        Change(ZRSetting.HP, -(int)settings[ZRSetting.Damage].RandomValue(), ZRDamageType.Explosion, performer, buffId);
    }

    /// <summary>
    /// Applies every entry of settings as a gain. In Relative mode the rolled value is a fraction
    /// of the setting's max, and in either mode it is capped at the room left below max. Example:
    /// max 100, current 80 and a Relative roll of 0.5 give 50, which is capped to 20.
    /// </summary>
    public void Change(ZRSettings settings, ZRSetMode mode)
    {
        for (int i = 0; i < settings.count; i++)
        {
            float v = settings.values[i].RandomValue();
            ZRSetting setting = settings.names[i];
            if (mode == ZRSetMode.Relative) v *= currentSettings[setting].max;
            v = Mathf.Min(v, currentSettings[setting].max - currentSettings[setting].current);
            Change(setting, v, ZRDamageType.None);
        }
    }

    public void Change(ZRSetting setting, float delta, ZRDamageType damageType, ZRVehicle performer = null, int buffId = -1, int weaponId = -1)
    {
        // A non-negative buffId applies that buff first, even if HPChange then ignores the hit.
        if (buffId >= 0) BuffOn(ZRBuffController.GetById(buffId), performer);
        switch (setting)
        {
            case ZRSetting.HP:
                HPChange(delta, performer, damageType, weaponId);
                break;
            default:
                // Settings other than HP are changed directly, with no armor, team or bounds
                // check.
                currentSettings[setting].current += delta;
                break;
        }
    }

    /// <summary>
    /// The change is ignored when the vehicle is already destroyed or the performer is on the same
    /// team; team -1 counts as no team. Armor scales the delta by one minus its percent, so with an
    /// Armor percent of 0.25 a -40 hit becomes -30, and healing is scaled the same way.
    /// </summary>
    public void HPChange(float delta, ZRVehicle performer, ZRDamageType damageType, int weaponId = -1)
    {
        if (destroyed) return;
        if (performer != null && performer.team != -1 && performer.team == team) return;

        if (currentSettings[ZRSetting.Armor].max > 0)
        {
            delta = (1 - currentSettings[ZRSetting.Armor].percent) * delta;
        }

        currentSettings[ZRSetting.HP].current += delta;
        OnSettingChangeEvent(ZRSetting.HP, delta, performer);

        // Loss is recorded only for the vehicle ZRGameController.GetController returns, and Damage
        // only when that vehicle is the performer. Both record the absolute delta.
        if (vehicle == ZRGameController.GetController())
        {
            statistic.AdditionParameter(ZRStatisticParam.Loss, Mathf.Abs(delta));
        }

        if (performer == ZRGameController.GetController())
        {
            performer.commonSettings.statistic.AdditionParameter(ZRStatisticParam.Damage, Mathf.Abs(delta));
        }

        materialsController.Refresh(currentSettings[ZRSetting.HP].percent);

        // Reaching zero or below calls Reset on the HP value, then Death with the same performer,
        // damage type and weapon.
        if (currentSettings[ZRSetting.HP].current <= 0)
        {
            currentSettings[ZRSetting.HP].Reset();
            Death(performer, damageType, weaponId);
        }



    }

    public void ShowHP(bool show)
    {
        vehicle.ShowHP(show);
    }

    /// <summary>
    /// The destroyed check has to come before BeforeDeath, which sets it, and the rest of Death
    /// still runs after that call. Frags, plus Destroy for ram kills, are credited only when the
    /// killer is GetController's vehicle; on networked vehicles the frag count is also published as
    /// a custom property.
    /// </summary>
    public void Death(ZRVehicle performer = null, ZRDamageType damageType = ZRDamageType.None, int weaponId = -1)
    {
        if (destroyed) return;

        BeforeDeath(performer, damageType, weaponId);

        if (performer == ZRGameController.GetController())
        {
            performer.commonSettings.statistic.AdditionParameter(ZRStatisticParam.Frags, 1);
            if (damageType == ZRDamageType.Ram)
            {
                performer.commonSettings.statistic.AdditionParameter(ZRStatisticParam.Destroy, 1);
            }
            if (vehicle.sync != null)
            {
                ZRConnector.SetCustomProps("frags", (int)performer.commonSettings.statistic.parameters[ZRStatisticParam.Frags]);
            }
        }



        // The destroy effect and the explosion play after BeforeDeath has already started the
        // respawn or removal timer.
        ZREffects.Play(effectDestroy, 0, transform.position, transform.rotation);
        if (exploder != null)
        {
            exploder.Explode();
        }
    }

    /// <summary>
    /// Setting destroyed first makes this run once per life, and clearing buffs ends their periodic
    /// routines. Deaths are counted and published only for GetController's vehicle, and
    /// VehicleDestroyed is reported only when a performer is known. A non-AI vehicle starts a
    /// respawnTime countdown; an AI vehicle is removed after hellTime.
    /// </summary>
    public void BeforeDeath(ZRVehicle performer = null, ZRDamageType damageType = ZRDamageType.None, int weaponId = -1)
    {
        if (destroyed) return;

        destroyed = true;
        buffs.Clear();

        if (bonusSystem != null)
        {
            bonusSystem.CheckIt();
        }

        if (vehicle == ZRGameController.GetController())
        {
            statistic.AdditionParameter(ZRStatisticParam.Deaths, 1);
            if (vehicle.sync != null)
            {
                ZRConnector.SetCustomProps("deaths", (int)statistic.parameters[ZRStatisticParam.Deaths]);
            }
        }
        if (vehicle != null)
        {
            if (performer != null) ZRGameController.VehicleDestroyed(vehicle, weaponId, performer);
            vehicle.Death();
            if (!vehicle.ai)
            {
                StartCoroutine(RespawnRoutine(ZRGameController.instance.respawnTime));
            }
            else
            {
                StartCoroutine(GotIntoHell(ZRGameController.instance.hellTime));
            }
            ZRStageController.StartStage();
        }
        if (taskTarget != null) taskTarget.Complete();
    }

    /// <summary>
    /// Disables every child collider after t seconds, then destroys the object 5 seconds later.
    /// </summary>
    private IEnumerator GotIntoHell(float t)
    {
        yield return new WaitForSeconds(t);
        Collider[] coll = gameObject.GetComponentsInChildren<Collider>();
        for (int i = 0; i < coll.Length; i++)
        {
            coll[i].enabled = false;
        }
        StartCoroutine(DestroyRoutine(5));
    }

    private IEnumerator DestroyRoutine(float t)
    {
        yield return new WaitForSeconds(t);
        Destroy(gameObject);
    }

    /// <summary>
    /// Counts down whole seconds and raises OnTimerEvent with the value after each decrement, then
    /// respawns. With t = 3 it fires 2, 1 and 0, each followed by a one-second wait, so Respawn
    /// runs about 3 seconds later.
    /// </summary>
    private IEnumerator RespawnRoutine(float t)
    {
        float timer = t;
        while (timer > 0)
        {
            timer--;
            OnTimerEvent((int)timer);
            yield return new WaitForSeconds(1);
        }
        Respawn();
    }

    /// <summary>
    /// With force set, refilling HP, clearing destroyed and restoring the exploder are all skipped,
    /// and only vehicle.Respawn is called.
    /// </summary>
    public void Respawn(bool force = false)
    {
        if (!force)
        {
            currentSettings[ZRSetting.HP].Refresh();
            destroyed = false;
            if (exploder != null)
            {
                exploder.Restore();
            }
        }
        vehicle.Respawn();
    }

}
