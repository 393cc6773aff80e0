using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// An app restart: every object gone, PlayerPrefs kept, the hangar built again.
    /// </summary>
    internal static void Restart()
    {
        Host.Reset(true);
        PhotonNetwork.Reset();
        Application.LoadLevel("lev_Hangar");
        Host.Frame();
        Host.Frame();
    }

    /// <summary>
    /// The first main mission's map with its story closed, without the bot spawner.
    /// </summary>
    internal static ZRVehicle Battle()
    {
        ZRStaff.SetTask(ZRStaff.GetNextTask(ZRTaskType.Main, null));
        ZRStaff.instance.ToBattle(2);
        Host.Frame();
        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<ZRSpawn>().gameObject);
        Input.SetMouse(true, Vector3.zero);
        Host.Frame();
        Input.SetMouse(false, Vector3.zero);
        Host.Frame();
        return ZRGameController.GetController();
    }

    static int Now()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    [Fact]
    public void ValueKeepsItsBoundsAndBarsReadFullAtTheTop()
    {
        ZRValue hp = new ZRValue(20f, 50f, 120f);
        Assert.Equal(0.3f, hp.percent, 4);
        ZRValue changed = ((hp + 80f) - 10f);
        changed++;
        Assert.Equal(new[] { 20f, 121f, 120f }, new[] { changed.min, changed.current, changed.max });
        Assert.True(changed.peaked);
        Assert.Equal(50f, (float)hp);
        hp.Reset();
        Assert.True(hp.minimum);
        Assert.Equal(1f, new ZRValue(5f, 5f, 5f).percent);
        ZRValue net = (ZRValue)(Vector2)new ZRValue(0f, 30f, 90f);
        Assert.Equal(new[] { 0f, 30f, 90f }, new[] { net.min, net.current, net.max });

        // Experience bars: each level's bar spans its table step; the last one is flat and full.
        Scenes.Start();
        ZRExperience expa = ZRStaff.instance.vehs[1].expa;
        ZRValue bar = expa.GetExpFromLevel(expa.GetLevelFromExperience(600), 600);
        Assert.Equal(new[] { 500f, 600f, 1200f }, new[] { bar.min, bar.current, bar.max });
        expa.experience = bar + 700f;
        Assert.True(expa.Calculate());
        Assert.Equal(2, expa.level);
        Assert.Equal(1f, expa.GetExpFromLevel(99, 99999).percent);
    }

    [Fact]
    public void SettingsScaleWhatBothHoldAndGiveABlankForAnAbsentSetting()
    {
        ZRSettings s = new ZRSettings();
        s[ZRSetting.HP, true] = new ZRValue(0f, 100f, 100f);
        s[ZRSetting.Damage, true] = new ZRValue(10f);
        ZRValue fuel = s[ZRSetting.Fuel, false];
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { fuel.min, fuel.current, fuel.max });
        Assert.False(s.Contains(ZRSetting.Fuel));
        s[ZRSetting.Damage, false].current = 4f;
        Assert.Equal(4f, (float)s[ZRSetting.Damage, false]);

        ZRSettings copy = s.Clone();
        ZRSettings koefs = new ZRSettings();
        koefs[ZRSetting.HP, true] = new ZRValue(2f);
        koefs[ZRSetting.Speed, true] = new ZRValue(3f);
        copy.Multyply(koefs);
        Assert.Equal(200f, copy[ZRSetting.HP, false].max);
        Assert.Equal(4f, copy[ZRSetting.Damage, false].current);
        Assert.False(copy.Contains(ZRSetting.Speed));
        Assert.Equal(100f, s[ZRSetting.HP, false].max);
        copy.Multyply(0.5f);
        Assert.Equal(2f, copy[ZRSetting.Damage, false].current);
        copy.Addition(koefs);
        Assert.Equal(102f, copy[ZRSetting.HP, false].max);
        copy.Contact(koefs);
        Assert.Equal(3, copy.count);
        Assert.Equal(102f, copy[ZRSetting.HP, false].max);
        copy[ZRSetting.HP, false] = null;
        copy.Init();
        Assert.False(copy.Contains(ZRSetting.HP));
        Assert.Equal(3f, copy[ZRSetting.Speed].current);
    }

    /// <summary>
    /// The rating prompt's timer: shown after ten battles, put off by "not now" for the timer's
    /// duration (kept in PlayerPrefs), shown again once it has run out.
    /// </summary>
    [Fact]
    public void TimerRunsFromSaveUntilItsDurationAndCompleteClearsIt()
    {
        Scenes.Start();
        ZRWindowRate rate = ZRWindowRate.instance;
        ZRPlayer.ChangeValue(ZRUserParam.Battles, 10);
        ZRWindowRate.Check();
        Assert.True(rate.gameObject.activeSelf);
        rate.NotRate();
        ZRWindowRate.Check();
        Assert.False(rate.gameObject.activeSelf);

        ZRTimer timer = new ZRTimer("Rate_Timer");
        timer.duration = rate.timer.duration;
        timer.Init();
        Assert.True(timer.Update() && timer.started);
        Assert.InRange(timer.left, timer.duration - 2, timer.duration);
        Assert.Equal("24:00:00", timer.DurationToString());

        PlayerPrefs.SetInt("Rate_Timer", Now() - timer.duration - 5);
        ZRWindowRate.Check();
        Assert.True(rate.gameObject.activeSelf);
        Assert.True(rate.timer.left < 0);
        Assert.Equal("00:00:00", rate.timer.ToString());

        timer.Complete();
        Assert.Equal(0, PlayerPrefs.GetInt("Rate_Timer", -1));
        Assert.False(timer.Update() || timer.started);
    }

    /// <summary>
    /// A level-up paid for runs on its timer and survives a restart; paid faster it completes at
    /// once (a Slot way gives a slot); one whose time ran out while the app was closed completes
    /// when the hangar shows the vehicle.
    /// </summary>
    [Fact]
    public void LevelUpsRunOnTheirTimersAndAreKeptAcrossARestart()
    {
        Scenes.Start();
        ZRVehicleStaff jeep = ZRStaff.GetCurrentVehicle();
        ZRLevelUp slot = jeep.GetLevelByWay(ZRLevelType.Slot);
        jeep.Upgrade(slot);
        ZRVehicleInfo.Refresh();
        Assert.True(ZRVehicleInfo.instance.lockerUpgrade.gameObject.activeSelf);

        Restart();
        jeep = ZRStaff.GetCurrentVehicle();
        Assert.Equal(1, jeep.id);
        Assert.Equal(jeep.levelUps.IndexOf(jeep.GetLevelByWay(ZRLevelType.Slot)), jeep.inUpgrade);
        Assert.True(ZRVehicleInfo.instance.lockerUpgrade.gameObject.activeSelf);
        int money = ZRPlayer.GetParam(ZRUserParam.Money);
        ZRStaff.LevelUpFaster(slot.cost);
        Assert.Equal(money - slot.cost, ZRPlayer.GetParam(ZRUserParam.Money));
        Assert.Equal(-1, jeep.inUpgrade);
        Assert.Equal(1, jeep.expa.level);
        Assert.Single(jeep.slots);
        Assert.Equal(0, PlayerPrefs.GetInt(jeep.levelUps[2].timer.key, -1));

        ZRLevelUp settings = jeep.GetLevelByWay(ZRLevelType.Settings);
        jeep.Upgrade(settings);
        PlayerPrefs.SetInt(settings.timer.key, Now() - settings.timer.duration - 5);
        Restart();
        jeep = ZRStaff.GetCurrentVehicle();
        Assert.Equal(-1, jeep.inUpgrade);
        Assert.Equal(2, jeep.expa.level);
        Assert.Single(jeep.slots);
        Assert.Equal(1, jeep.GetLevelByWay(ZRLevelType.Slot).index);
        Assert.Equal(1, jeep.GetLevelByWay(ZRLevelType.Settings).index);
        Assert.Equal(jeep.levelUps[2].settings[ZRSetting.HP, false].max, jeep.GetSettings()[ZRSetting.HP, false].max);
    }

    /// <summary>
    /// The slot's buy button: money first, then expa for each next level until Upgraded; refused
    /// (nothing paid) when short or already Upgraded; the state is kept across a restart.
    /// </summary>
    [Fact]
    public void UpgradeTakesMoneyThenExpaPerLevelUntilUpgraded()
    {
        Scenes.Start();
        ZRVehicleStaff jeep = ZRStaff.GetCurrentVehicle();
        jeep.BuySlot();
        jeep.slots[0].SetUpgrade(0);
        ZRVehicleInfo.Refresh();
        Host.Frame();
        ZRUpgradesInfo info = ZRUpgradesInfo.instance;
        ZRUpgradeStaff upgrade = ZRStaff.GetUpgradeById(0);
        ZRPlayer.ChangeValue(ZRUserParam.Money, upgrade.cost - 1 - ZRPlayer.GetParam(ZRUserParam.Money));

        info.BuyUpgrade();
        Assert.Equal(ZRItemState.Unlocked, upgrade.state);
        Assert.Equal(upgrade.cost - 1, ZRPlayer.GetParam(ZRUserParam.Money));
        ZRPlayer.ChangeValue(ZRUserParam.Money, 1);
        info.BuyUpgrade();
        Assert.Equal(ZRItemState.Bought, upgrade.state);
        Assert.Equal(0, ZRPlayer.GetParam(ZRUserParam.Money));
        info.BuyUpgrade();
        Assert.Equal(0, upgrade.expa.level);

        int[] costs = upgrade.expa.costTable.Take(upgrade.expa.maxLevel).ToArray();
        ZRPlayer.ChangeValue(ZRUserParam.Expa, costs.Sum() + 1000);
        for (int level = 0; level < costs.Length; level++)
        {
            int expa = ZRPlayer.GetParam(ZRUserParam.Expa);
            Assert.Equal(costs[level], upgrade.GetNextLevelExpaCost());
            info.BuyUpgrade();
            Assert.Equal(expa - costs[level], ZRPlayer.GetParam(ZRUserParam.Expa));
            Assert.Equal(level + 1, upgrade.expa.level);
        }
        Assert.Equal(ZRItemState.Upgraded, upgrade.state);
        Assert.False(upgrade.Buy());
        Assert.Equal(1000, ZRPlayer.GetParam(ZRUserParam.Expa));

        Restart();
        upgrade = ZRStaff.GetUpgradeById(0);
        Assert.Equal(ZRItemState.Upgraded, upgrade.state);
        Assert.Equal(upgrade.expa.maxLevel, upgrade.expa.level);
        Assert.Equal(0, ZRStaff.GetCurrentVehicle().slots[0].upgId);
        Assert.True(ZRUpgradesInfo.instance.upgradesInfo[0].levelGroup.gameObject.activeSelf);
    }

    /// <summary>
    /// Holding fire sends Down every frame; the main weapon fires at its RPM.
    /// </summary>
    [Fact]
    public void HoldingFireShootsAtTheModulesRate()
    {
        Scenes.Start();
        ZRVehicle player = Battle();
        ZRModule gun = player.GetComponentsInChildren<ZRModule>().Single(m => m.slot == ZRBattleSlot.Main && m.action == ZRAction.Shoot);
        float period = 60f / gun.settings[ZRSetting.RPM, false].max;
        AudioSource source = player.GetComponent<AudioSource>();
        int before = source.played.Count;

        ZRUIDispatcher.instance.OnButton((int)ZRAction.Shoot);
        Host.Run(2f);
        int shots = source.played.Count - before;
        Assert.InRange(shots, (int)(2f / period) - 1, (int)(2f / period) + 1);
        ZRUIDispatcher.instance.OnButtonUp((int)ZRAction.Shoot);
        Host.Run(1f);
        Assert.Equal(before + shots, source.played.Count);
    }

    /// <summary>
    /// The Tank's ability is the shield. Its Armor, put on its owner while active, scales the damage
    /// taken: half armor halves it, full armor stops it; with the shield down damage is whole again.
    /// </summary>
    [Fact]
    public void ShieldArmorScalesTheDamageTaken()
    {
        Scenes.Start();
        ZRStaff.Buy(3); // the Tank, chosen
        ZRStaff.SetWeapon(ZRBattleSlot.Unique, ZRStaff.GetCurrentVehicle().abilityId); // as the Uniq way installs it
        ZRVehicle player = Battle();
        ZRShield shield = player.GetComponentsInChildren<ZRShield>().Single();
        ZRVehicle bot = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("EnemiesSingle/Bot01"), new Vector3(0, 1, 20), Quaternion.identity)).GetComponent<ZRVehicle>();
        Host.Frame();
        ZRValue hp = player.commonSettings.currentSettings[ZRSetting.HP];

        float start = hp.current;
        player.commonSettings.HPChange(-10f, bot, ZRDamageType.None);
        Assert.Equal(start - 10f, hp.current, 3);

        shield.settings[ZRSetting.Cage, false].Refresh();
        ZRInput.Action(ZRAction.Ability);
        player.commonSettings.HPChange(5f, null, ZRDamageType.None); // a repair: nothing to reflect
        start = hp.current;
        float botHp = bot.commonSettings.currentSettings[ZRSetting.HP].current;
        player.commonSettings.HPChange(-10f, bot, ZRDamageType.None);
        Assert.Equal(start - 5f, hp.current, 3);
        Assert.True(bot.commonSettings.currentSettings[ZRSetting.HP].current < botHp);

        player.commonSettings.currentSettings[ZRSetting.Armor].Refresh();
        start = hp.current;
        player.commonSettings.HPChange(-10f, bot, ZRDamageType.None);
        Assert.Equal(start, hp.current, 3);

        Host.Run(shield.settings[ZRSetting.Duration, false].current + 0.1f);
        start = hp.current;
        player.commonSettings.HPChange(-10f, bot, ZRDamageType.None);
        Assert.Equal(start - 10f, hp.current, 3);
    }

    /// <summary>
    /// A rocket leaves along the launcher's facing: turned south, it flies south.
    /// </summary>
    [Fact]
    public void RocketFliesTheWayTheLauncherFaces()
    {
        Scenes.Start();
        ZRVehicle player = Battle();
        player.SetSlot(ZRBattleSlot.Main, 1);
        player.transform.rotation = Quaternion.LookRotation(Vector3.back);
        ZRInput.Action(ZRAction.Shoot);
        Host.Frame();
        Assert.True(UnityEngine.Object.FindObjectOfType<ZRShell>().rigidbody.velocity.z < 0);
    }

    /// <summary>
    /// A drop that no drag started leaves the slot as it was.
    /// </summary>
    [Fact]
    public void DropWithNoDraggedUpgradeKeepsTheSlot()
    {
        Scenes.Start();
        ZRStaff.instance.current.BuySlot();
        ZRUpgradesInfo.instance.slots[0].SetUpgrade(0);
        ZRUpgradesInfo.OnDrop(0);
        Assert.Equal(0, ZRUpgradesInfo.instance.slots[0].upgId);
    }
}
