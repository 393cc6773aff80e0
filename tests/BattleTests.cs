using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = ZRSetting;
using B = ZRBattleSlot;

/// <summary>
/// Timings assume Host.deltaTime at its 0.02 s default: Host.Run(s) runs ceil(s / 0.02 - 0.0001)
/// frames, so Run(1f) is 50 frames and Run(1.05f) is 53.
/// </summary>
public class BattleTests
{
    // The next main mission's map (from a new start unless a task is given), story closed by a tap, no bot spawner;
    // prefab may edit the player's prefab.
    static ZRVehicle Battle(System.Action<GameObject> prefab = null, ZRTask task = null)
    {
        // A given task is used as it stands, with no new start;
        // ChosenControlModeHoldsInTheNextBattle relies on this to re-enter the same mission.
        if (task == null) { Scenes.Start(); task = ZRStaff.GetNextTask(ZRTaskType.Main, null); }
        // Zeroing the ETC stick keeps a value set earlier from steering the new vehicle.
        ETCInput.SetAxis("Horizontal", 0);
        ZRStaff.SetTask(task);
        ZRStaff.instance.ToBattle(2);
        // This frame must run before the lookup below, which needs a ZRSpawn in the scene.
        Host.Frame();
        Object.Destroy(Object.FindObjectOfType<ZRSpawn>().gameObject);
        // The saved Vehicle sign picks the prefab, with 0 when none is saved, and the edit is
        // applied before the tap frames.
        if (prefab != null) prefab((GameObject)Resources.Load("VehiclesSingle/" + (ZRVehicleSign)PlayerPrefs.GetInt("Vehicle", 0)));
        // Mouse down on one frame and up on the next is the tap that closes the story screen; the
        // first test checks that the screen is then hidden.
        Input.SetMouse(true, Vector3.zero);
        Host.Frame();
        Input.SetMouse(false, Vector3.zero);
        Host.Frame();
        return ZRGameController.GetController();
    }

    /// <summary>
    /// Team 999 is never given to the player in these tests, so such bots count as enemies; tests
    /// that need an ally call SetTeam(player.team) instead.
    /// </summary>
    static ZRVehicle Bot(float x, float z)
    {
        var bot = ((GameObject)Object.Instantiate(Resources.Load("EnemiesSingle/Bot01"), new Vector3(x, 0, z), Quaternion.identity)).GetComponent<ZRVehicle>();
        bot.SetTeam(999);
        return bot;
    }

    // A still bot with a deep HP pool, registered with the controller and aimed at.
    static ZRVehicle Target(float x = 0, float z = 12)
    {
        ZRVehicle bot = Bot(x, z);
        // The pool starts full at 10000, so tests read damage as 10000 - HP(bot).
        bot.commonSettings.currentSettings[S.HP, true] = new ZRValue(0, 10000, 10000);
        // With its mover off the bot stays at its spawn point, which keeps distance checks fixed.
        bot.GetComponent<ZRAIMover>().enabled = false;
        // 2.6 s is 130 frames; by then the player's gun is expected to have aimed at the bot, as
        // GuidancePicksTheEnemyInRange asserts straight after.
        Host.Run(2.6f);
        return bot;
    }

    /// <summary>
    /// Goes through the dispatcher's handlers by action number; a down stays held until the
    /// matching up, which tests use for held fire.
    /// </summary>
    static void Press(ZRAction a, bool down)
    {
        if (down) ZRUIDispatcher.instance.OnButton((int)a); else ZRUIDispatcher.instance.OnButtonUp((int)a);
    }

    /// <summary>
    /// Reads with false as the second index, while Target and DamageRulesRamDestroyAndRespawnButton
    /// write whole values with true.
    /// </summary>
    static ZRValue Cur(ZRVehicle v, S s) { return v.commonSettings.currentSettings[s, false]; }

    static float HP(ZRVehicle v) { return Cur(v, S.HP).current; }

    /// <summary>
    /// (0, 1, 0) is taken as the player's home point, checked after a respawn.
    /// </summary>
    static bool AtHome(ZRVehicle v) { return Vector3.Distance(new Vector3(0, 1, 0), v.transform.position) < 1; }

    static ZRModule Slot(ZRVehicle v, B s) { return v.slotModules[s]; }

    // The tap starts the single mode; the timer reddens and beeps at 5 s; at zero the hangar shows the result.
    [Fact]
    public void SingleBattleStartsAndEndsOnTheTimer()
    {
        ZRVehicle player = Battle();
        Assert.False(ZRScreenStory.instance.gameObject.activeSelf);
        Assert.Equal(PlayerPrefs.GetInt("Vehicle", 0), player.id);
        Assert.True(AtHome(player));
        Assert.Same(player.transform, ZRCamera.instance.target);
        Assert.Equal(ZRUIDispatcher.instance.controlMode, player.controlMode);
        Assert.Equal(ZRStaff.GetTask().time, ZRSingle.instance.stageTimer);
        Host.Run(2.1f);
        Assert.NotNull(player.hpBar);

        // With 7 s left, Run(1.05f) is 1.06 s and leaves 5.94 s, shown as 0:06. Run(1f) then
        // leaves 4.94 s, shown as 0:05: the first red second and the single beep. Run(5f) passes
        // zero with 0.06 s to spare.
        ZRSingle.instance.stageTimer = 7;
        Text timer = ZRSingle.instance.timer;
        // played records every clip started, so its count is the beep count.
        AudioSource bank = ZRSounds.instance.GetComponent<AudioSource>();
        Host.Run(1.05f);
        Assert.Equal("0:06", timer.text);
        Assert.NotEqual(Color.red, timer.color);
        Assert.Empty(bank.played);
        Host.Run(1f);
        Assert.Equal("0:05", timer.text);
        Assert.Equal(Color.red, timer.color);
        Assert.Single(bank.played);
        Host.Run(5f);
        // The host sets loadedLevelName when it loads a queued level at the end of a frame.
        Assert.Equal("lev_Hangar", Application.loadedLevelName);
        Assert.True(ZRWindowResult.instance.gameObject.activeSelf);
    }

    // Keyboard or (stronger) ETC stick drive the car, spending fuel; arcade marker; direction mode turns.
    [Fact]
    public void PlayerDrivesWithKeyboardAndJoystick()
    {
        ZRCar car = (ZRCar)Battle();
        Host.Run(0.5f);
        float z = car.transform.position.z, fuel = car.settings[S.Fuel, false].current;
        Input.SetAxis("Vertical", 1);
        Host.Run(1f);
        Assert.True(car.transform.position.z - z > 1);
        // One second of driving costs about one unit of fuel; precision 1 compares to one decimal
        // place.
        Assert.Equal(fuel - 1, car.settings[S.Fuel, false].current, 1);
        Assert.True(car.dir.gameObject.activeSelf);
        Input.SetAxis("Vertical", 0);
        ETCInput.SetAxis("Horizontal", 0.8f);
        Input.SetAxis("Horizontal", -0.3f);
        Host.Frame();
        // With both sources set, the axis takes the stick's 0.8, not the keyboard's -0.3.
        Assert.Equal(new Vector2(0.8f, 0), car.axis);
        ETCInput.SetAxis("Horizontal", 0);
        Input.SetAxis("Horizontal", 0);
        Host.Frame();
        Assert.False(car.dir.gameObject.activeSelf);

        ZRUIDispatcher.SetControl(ZRControlMode.Direction);
        Input.SetAxis("Horizontal", 1);
        Host.Run(3f);
        // forward.x above 0.7 means the car has turned more than about 44 degrees from +z within
        // 150 frames.
        Assert.True(car.transform.forward.x > 0.7f);
        Assert.False(car.dir.gameObject.activeSelf);
        Host.Run(30f); // the map's wall holds it on the ground
        // y above -0.1 and x below 200 show that the car neither fell through the ground nor ran
        // off.
        Assert.True(car.transform.position.y > -0.1f && car.transform.position.x < 200);
    }

    // A car stalled before a wall backs up; a bot chases the player, and goes back home once an empty tank kills it.
    [Fact]
    public void StuckCarBacksUpBotChasesAndEmptyTankKills()
    {
        ZRCar car = (ZRCar)Battle();
        Host.Run(0.5f);
        GameObject wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 5, 1);
        // A 10 x 5 x 1 box is placed 3.5 units ahead of the car and 1 up, across its path.
        wall.transform.position = car.transform.position + new Vector3(0, 1, 3.5f);
        float z = car.transform.position.z;
        Input.SetAxis("Vertical", 1);
        Host.Run(0.3f);
        // After only 15 frames of full throttle the car ends up behind its starting z.
        Assert.True(car.transform.position.z < z);
        Input.SetAxis("Vertical", 0);
        ZRVehicle bot = Bot(10, 20);
        float d = Vector3.Distance(bot.transform.position, car.transform.position);
        Host.Run(7f);
        // Over 7 s the bot must close more than 3 units on the car and move more than 6 from its
        // spawn point.
        Assert.True(Vector3.Distance(bot.transform.position, car.transform.position) < d - 3);
        Assert.True(Vector3.Distance(bot.transform.position, new Vector3(10, 0, 20)) > 6);
        car.settings[S.Fuel, false].current = 0;
        Host.Frame();
        // Emptying the tank destroys the car within one frame, and both the vehicle and its common
        // settings report it.
        Assert.True(car.destroyed && car.commonSettings.destroyed);
        Host.Run(6f);
        // With the player dead, the bot returns to within 5 units of its spawn point in 6 s.
        Assert.True(Vector3.Distance(bot.transform.position, new Vector3(10, 0, 20)) < 5);
    }

    // A held fire button fires the machine gun at its rate, release stops it; it spares its own team and
    // doubles damage on a critical strike; ramming hurts.
    [Fact]
    public void HeldFireButtonFiresTheMachineGunAtItsRate()
    {
        ZRVehicle player = Battle();
        ZRVehicle bot = Target();
        int hits = 0;
        // Counts only damage from the player: p is the source and d the change, so a negative d is
        // a hit.
        bot.commonSettings.OnSettingChangeEvent += (s, d, p) => { if (p == player && d < 0) hits++; };
        Press(ZRAction.Shoot, true);
        Host.Run(1f);
        // A range rather than an exact count absorbs where the first shot falls within the 50
        // frames.
        Assert.InRange(hits, 4, 5);
        Press(ZRAction.Shoot, false);
        int shot = hits;
        Host.Run(1f);
        Assert.Equal(shot, hits);
        Input.SetButton("Shoot", true); // the keyboard's fire button
        Host.Run(1f);
        Assert.InRange(hits - shot, 4, 5);
        Input.SetButton("Shoot", false);
        shot = hits;
        Host.Run(1f);
        Assert.Equal(shot, hits);

        ZRModule gun = Slot(player, B.Main);
        float hp = HP(bot);
        bot.SetTeam(player.team);
        ZRInput.Action(ZRAction.Shoot);
        // A shot action on a bot of the player's own team leaves its HP unchanged.
        Assert.Equal(hp, HP(bot));
        bot.SetTeam(999);
        gun.settings[S.CriticalStrike, false].current = 1;
        Host.Run(0.5f);
        ZRInput.Action(ZRAction.Shoot);
        // With CriticalStrike at 1, one shot must take at least twice the gun's minimum damage;
        // the 0.5 s run lets the fire interval pass first.
        Assert.True(hp - HP(bot) >= 2 * gun.settings[S.Damage, false].min);
        hp = HP(bot);
        Input.SetAxis("Vertical", 1);
        Host.Run(3f);
        // Three seconds of driving at the bot must hurt it while the car stays more than 2 units
        // short of it in z, so it rammed rather than passed.
        Assert.True(HP(bot) < hp && player.transform.position.z < bot.transform.position.z - 2); // rammed, not passed
    }

    // Launcher: a shell per shot (none from an empty cage), refilled, exploding on contact over its scope; the
    // laser beam shows, burns what it points at and hides after its active time.
    [Fact]
    public void LauncherAndLaser()
    {
        ZRVehicle player = Battle();
        player.SetSlot(B.Main, 1);
        // The two targets stand 3 units apart at z 12, so one blast can reach both.
        ZRVehicle near = Target(3, 12), bot = Target();
        ZRValue cage = Slot(player, B.Main).settings[S.Cage, false];
        ZRInput.Action(ZRAction.Shoot);
        Assert.Equal(cage.max - 1, cage.current);
        Assert.Single(Object.FindObjectsOfType<ZRShell>());
        Host.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<ZRShell>());
        Assert.True(HP(bot) < 10000 && HP(near) < 10000);
        // Half a second after the shot the cage reads max - 0.5: it went from max - 1 back up by
        // about 1 per second.
        Assert.Equal(cage.max - 0.5f, cage.current, 1);
        Host.Run(1.1f);
        cage.current = 0;
        ZRInput.Action(ZRAction.Shoot);
        // With the cage emptied, a shot action creates no shell.
        Assert.Empty(Object.FindObjectsOfType<ZRShell>());

        player.SetSlot(B.Main, 2);
        GameObject beam = ((ZRLaser)Slot(player, B.Main)).laserEffect.gameObject;
        float hp = HP(bot);
        Press(ZRAction.Shoot, true);
        Host.Run(0.5f);
        Assert.True(beam.activeSelf && HP(bot) < hp);
        Press(ZRAction.Shoot, false);
        Host.Run(1.5f);
        // The beam shows and burns while the button is held, and is hidden 1.5 s after release.
        Assert.False(beam.activeSelf);
    }

    // Combo_3: three kills within its time by its weapon's own shots complete it.
    [Fact]
    public void WeaponComboCompletesWithItsWeapon()
    {
        ZRVehicle player = Battle();
        // The main slot takes combo 3's own weapon, so that weapon's kills count towards it.
        player.SetSlot(B.Main, ZRStaff.instance.combos[3].weaponId);
        Press(ZRAction.Shoot, true);
        for (int i = 0; i < 3; i++)
        {
            ZRVehicle bot = Target();
            // At 1 HP one hit kills, so each target falls during its one-second run under held
            // fire.
            Cur(bot, S.HP).current = 1;
            Host.Run(1f);
        }
        Assert.Equal(1, player.commonSettings.statistic.combos[3]);

        // A kill by another weapon ends the next streak; one begun again at once counts down once a second.
        Press(ZRAction.Shoot, false);
        ZRVehicle[] bots = { Bot(0, 30), Bot(5, 30), Bot(10, 30) };
        Host.Frame();
        // The middle bot's kill passes 0 as the last argument and the others pass 2; the test's
        // own comment counts that one as another weapon's kill.
        for (int i = 0; i < 3; i++) bots[i].commonSettings.Change(S.HP, -10000, ZRDamageType.None, player, -1, i == 1 ? 0 : 2);
        Host.Run(2.5f);
        // Run(2.5f) is 125 frames, which covers two whole seconds of countdown for the restarted
        // streak.
        Assert.Equal(18, ZRStaff.instance.combos[3].timer.current);
    }

    // Unique modules charge from empty; shield armor and reflection; storm bolts; explosion generator blasts; the
    // flame gun only sounds.
    [Fact]
    public void UniqueModules()
    {
        ZRVehicle player = Battle();
        player.SetSlot(B.Unique, 3);
        ZRVehicle bot = Target(0, 6);
        ZRValue cage = Slot(player, B.Unique).settings[S.Cage, false];
        ZRInput.Action(ZRAction.Ability);
        // Used at once from an empty cage, the ability gives no armor.
        Assert.Equal(0, Cur(player, S.Armor).max);
        Host.Run(1f);
        // After 1 s the cage holds about 0.2 as it charges from empty.
        Assert.InRange(cage.current, 0.15f, 0.25f);
        cage.Refresh();
        Press(ZRAction.Ability, true);
        Host.Frame();
        Press(ZRAction.Ability, false);
        // One held frame spends the charge, and the cage is back at its minimum.
        Assert.True(cage.minimum);
        float hp = HP(player);
        player.commonSettings.HPChange(-100, bot, ZRDamageType.None);
        float armor = Cur(player, S.Armor).percent;
        // The hit is reduced by the armor fraction: with armor 0.25, for example, 100 becomes 75,
        // compared to two decimals. The bot, as the source, is hurt back.
        Assert.Equal(hp - 100 * (1 - armor), HP(player), 2);
        Assert.True(armor > 0 && HP(bot) < 10000);
        Host.Run(6f);
        Assert.Equal(0, Cur(player, S.Armor).max);

        player.SetSlot(B.Unique, 4);
        Host.Run(0.6f);
        int hits = 0;
        bot.commonSettings.OnSettingChangeEvent += (s, d, p) => hits++;
        Slot(player, B.Unique).settings[S.Cage, false].Refresh();
        ZRInput.Action(ZRAction.Ability);
        Host.Run(6f);
        // The handler counts every change to the bot's settings, not only damage, so 10 stands for
        // the storm's bolts over 6 s.
        Assert.Equal(10, hits);
        player.SetSlot(B.Unique, 5);
        Host.Run(0.1f);
        Slot(player, B.Unique).settings[S.Cage, false].Refresh();
        ZRInput.Action(ZRAction.Ability);
        Host.Run(3.5f);
        // The explosion generator adds 3 more changes, for 13 in all.
        Assert.Equal(13, hits);

        GameObject g = new GameObject("Flame");
        g.transform.SetParent(player.transform, false);
        ZRFlameGun flame = g.AddComponent<ZRFlameGun>();
        flame.points = new[] { g.transform };
        flame.gotten = true;
        flame.slot = B.Additional;
        flame.action = ZRAction.Alternative;
        // The flame gun is fitted by hand on a child of the player, marked as gotten, on the
        // Additional slot and the Alternative action, then subscribed.
        flame.Subscribe(player, null);
        Host.Frame();
        var played = player.GetComponent<AudioSource>().played;
        int n = played.Count;
        ZRInput.Action(ZRAction.Alternative);
        // The Alternative action adds exactly one clip to the player's AudioSource record.
        Assert.Equal(n + 1, played.Count);
    }

    // The first live enemy in range is aimed at (turret, HP bar, aim line); not the dead, allies, far.
    [Fact]
    public void GuidancePicksTheEnemyInRange()
    {
        ZRVehicle player = Battle();
        ZRVehicle bot = Target(10, 10);
        ZRModule gun = Slot(player, B.Main);
        Assert.Same(bot.commonSettings, gun.target);
        // A target at (10, 10) lies to the right, so the turret's forward x passes 0.5.
        Assert.True(gun.guidanceSystem.turret.forward.x > 0.5f);
        Assert.True(bot.hpBar.gameObject.activeSelf && gun.GetComponent<LineRenderer>().enabled);
        bot.transform.position = new Vector3(0, 0, 60);
        Host.Run(0.6f);
        Assert.Null(gun.target);
        // At z 60 the bot is out of range; 30 frames later the target, HP bar and aim line are all
        // cleared.
        Assert.False(bot.hpBar.gameObject.activeSelf || gun.GetComponent<LineRenderer>().enabled);

        ZRVehicle dead = Bot(0, 5), ally = Bot(0, 6), foe = Bot(0, 20);
        Host.Frame();
        dead.commonSettings.destroyed = true;
        ally.SetTeam(player.team);
        gun.guidanceSystem.targets = new[] { dead, ally, bot, foe }.Select(v => v.commonSettings).ToList();
        // The list puts dead, ally and the far bot (still at z 60) before foe, so Aiming must skip
        // the first three.
        Assert.Same(foe.commonSettings, gun.guidanceSystem.Aiming());
    }

    // A kill (statistic, effect, bonus, body removed); the player dies, counts down, respawns restored.
    [Fact]
    public void KillDeathAndRespawn()
    {
        ZRVehicle player = Battle(car =>
        {
            car.AddComponent<ZRExploder>().explosionChance = 1;
            GameObject part = new GameObject("Part");
            part.transform.SetParent(car.transform, false);
            part.AddComponent<BoxCollider>().enabled = false;
            part.AddComponent<Renderer>();
        });
        ZRVehicle bot = Bot(0, 12);
        bot.GetComponent<ZRAIMover>().enabled = false;
        // With probability 1 the first bonus drops on the kill, giving the ZRBonus checked below.
        bot.commonSettings.bonusSystem.bonuses[0].probability = 1;
        Host.Run(2.6f);
        Press(ZRAction.Shoot, true);
        // Fire is held for at most 500 frames (10 s) and stops as soon as the bot is destroyed.
        for (int i = 0; i < 500 && !bot.destroyed; i++) Host.Frame();
        Press(ZRAction.Shoot, false);
        var stat = player.commonSettings.statistic.parameters;
        Assert.True(bot.destroyed && stat[ZRStatisticParam.Frags] == 1);
        Assert.True(stat[ZRStatisticParam.Damage] >= Cur(bot, S.HP).max);
        Assert.NotNull(GameObject.Find("Destroy(Clone)"));
        Assert.NotNull(Object.FindObjectOfType<ZRBonus>());
        Host.Run(3.1f);
        Assert.False(bot.GetComponent<Collider>().enabled);
        Host.Run(5f);
        // Its collider is off 3.1 s after the kill, and the object is gone 5 s later.
        Assert.True(bot == null);

        // Single also checks that the exploder holds exactly one object, the Part added in the
        // prefab edit.
        Transform part = player.GetComponent<ZRExploder>().explodableObjects.Single().transform;
        Text label = Object.FindObjectOfType<ZRRespawnTimer>().label;
        player.commonSettings.HPChange(-100000, null, ZRDamageType.None);
        Assert.True(player.destroyed && part.parent == null);
        Assert.True(stat[ZRStatisticParam.Deaths] == 1 && stat[ZRStatisticParam.Loss] >= 100000);
        // The part drops off (no parent) when the player dies, and the respawn label starts at 6.
        Assert.Equal("6", label.text);
        // Moving the player away lets AtHome prove that the respawn brought it back.
        player.transform.position = new Vector3(50, 0, 50);
        Host.Run(6.05f);
        Assert.Equal("0", label.text);
        Assert.True(player.destroyed);
        Host.Run(1f);
        // 6.05 s (303 frames) brings the label to 0 while the player is still dead; one more
        // second respawns it with full HP at home.
        Assert.True(!player.destroyed && Cur(player, S.HP).peaked && AtHome(player));
        Assert.Same(player.transform, part.parent);
        // After the respawn the part is attached again, and no transform of the player stays on
        // the Destroyed layer.
        Assert.DoesNotContain(player.GetComponentsInChildren<Transform>(true), t => t.gameObject.layer == LayerMask.NameToLayer("Destroyed"));
    }

    // Team and armor rules; a player ram kill counts Destroy; the respawn button waits for its timer.
    [Fact]
    public void DamageRulesRamDestroyAndRespawnButton()
    {
        ZRVehicle player = Battle();
        ZRVehicle bot = Bot(0, 20), mate = Bot(5, 20);
        Host.Frame();
        ZRCommonSettings cs = bot.commonSettings;
        float hp = HP(bot);
        bot.SetTeam(3);
        mate.SetTeam(3);
        cs.HPChange(-10, mate, ZRDamageType.None);
        // Both bots are on team 3, so the mate's 10 damage is ignored.
        Assert.Equal(hp, HP(bot));
        cs.currentSettings[S.Armor, true] = new ZRValue(0, 0.25f, 1);
        cs.HPChange(-10, player, ZRDamageType.None);
        // Armor 0.25 cuts the player's 10 damage to 7.5.
        Assert.Equal(hp - 7.5f, HP(bot), 3);
        cs.Change(S.HP, -1000, ZRDamageType.Ram, player);
        Assert.True(cs.destroyed);
        // A ram kill by the player counts under Destroy.
        Assert.Equal(1, player.commonSettings.statistic.parameters[ZRStatisticParam.Destroy]);

        player.transform.position = new Vector3(20, 0, 20);
        ZRUIDispatcher.instance.Respawn();
        // Respawn is refused while the timer runs, and the player stays where it was put.
        Assert.Equal(new Vector3(20, 0, 20), player.transform.position);
        ZRUIDispatcher.instance.respawnTimer.current = 0.01f;
        Host.Frame();
        // Set to 0.01 s, the timer runs out within one 0.02 s frame, and then the respawn goes
        // through.
        ZRUIDispatcher.instance.Respawn();
        Assert.True(AtHome(player));
        // A completed respawn puts the timer back to 30.
        Assert.Equal(30, ZRUIDispatcher.instance.respawnTimer.current);
    }

    // Bonuses repair and buff the weapons for the buff duration (bots take none); periodic buffs tick; a
    // spawner puts out the item its odds pick, fitted when driven over.
    [Fact]
    public void BonusesRepairAndBuff()
    {
        ZRVehicle player = Battle();
        Host.Run(0.5f);
        ZRValue hp = Cur(player, S.HP);
        hp.current = hp.max / 2;
        var repair = (GameObject)Object.Instantiate(Resources.Load("BonusesSingle/Repair"), player.transform.position, Quaternion.identity);
        Host.Frame();
        Assert.InRange(hp.current, hp.max * 0.74f, hp.max * 0.86f);
        // From half HP, one frame on a repair heals by about a quarter of max (to between 0.74 and
        // 0.86 of it), and the pickup hides.
        Assert.False(repair.activeSelf);

        ZRVehicle bot = Bot(0, 20);
        var power = (GameObject)Object.Instantiate(Resources.Load("BonusesSingle/Power"), bot.transform.position, Quaternion.identity);
        Host.Frame();
        // Placed on a bot, the power bonus stays out and gives the bot no buff.
        Assert.True(power.activeSelf && bot.commonSettings.buffs.Count == 0);
        power.transform.position = player.transform.position;
        Host.Run(0.1f);
        Assert.False(power.activeSelf);
        Assert.Equal("Damage", player.commonSettings.buffs.Single().name);
        Transform point = Slot(player, B.Main).points[0];
        GameObject effect = point.GetComponentsInChildren<Transform>().First(t => t.name == "Buff(Clone)").gameObject;
        // The Damage buff shows its effect at the main slot's first point and raises Damage to 2.
        Assert.True(effect.activeSelf && Cur(player, S.Damage).current == 2);
        Host.Run(10f);
        Assert.True(player.commonSettings.buffs.Count == 0 && !effect.activeSelf);
        // After 10 s the buff and its effect are gone, and Damage is back to 1.
        Assert.Equal(1, Cur(player, S.Damage).current);

        int ticks = 0;
        player.commonSettings.OnSettingChangeEvent += (s, d, p) => ticks++;
        player.commonSettings.BuffOn(ZRBuffController.GetById(0), null);
        Host.Run(3.1f);
        // 3.1 s is 155 frames; buff 0's periodic ticks must number 5 or 6 in that time.
        Assert.InRange(ticks, 5, 6);
    }

    // The map's spawner puts out an item of its list; driving over it fits the item.
    [Fact]
    public void SpawnerItemIsTakenByDrivingOverIt()
    {
        ZRVehicle player = Battle();
        ZRSpawner spawner = Object.FindObjectOfType<ZRSpawner>();
        Host.Run(5.1f);
        Assert.Contains(spawner.itemId, new[] { 1, 2 });
        Assert.True(spawner.particle.isPlaying);
        // After 5.1 s the spawner holds item 1 or 2 as a child module, with its particle playing.
        Assert.Equal(spawner.itemId, spawner.GetComponentInChildren<ZRModule>().id);
        int item = spawner.itemId;
        // The player is placed 8 units short of the item and 1 below it, then drives forward over
        // it for 2 s.
        player.transform.position = spawner.transform.position + new Vector3(0, -1, -8);
        Input.SetAxis("Vertical", 1);
        Host.Run(2f);
        Assert.Equal(item, Slot(player, B.Main).id);
        // Once the item is taken the spawner's itemId reads -1.
        Assert.Equal(-1, spawner.itemId);
    }

    // At the vehicle's first level fitted modules keep their prefab values: the gun hits 20-30, the shield sends
    // back 20-40 % of what gets through.
    [Fact]
    public void FittedModulesKeepTheirPrefabValues()
    {
        ZRVehicle player = Battle();
        ZRVehicle bot = Target();
        // With CriticalStrike at 0, one shot's damage is the gun's plain 20 to 30.
        Slot(player, B.Main).settings[S.CriticalStrike, false].current = 0;
        ZRInput.Action(ZRAction.Shoot);
        Assert.InRange(10000 - HP(bot), 20, 30);
        player.SetSlot(B.Unique, 3);
        Host.Frame();
        Slot(player, B.Unique).settings[S.Cage, false].Refresh();
        Press(ZRAction.Ability, true);
        Host.Frame();
        Press(ZRAction.Ability, false);
        float hp = HP(bot), mine = HP(player);
        player.commonSettings.HPChange(-100, bot, ZRDamageType.None);
        // The bot's loss divided by the player's loss is the shield's reflected share.
        Assert.InRange((hp - HP(bot)) / (mine - HP(player)), 0.2f, 0.4f);
    }

    // The control toggles apply the mode chosen in battle, and the saved one in the next battle.
    [Fact]
    public void ChosenControlModeHoldsInTheNextBattle()
    {
        ZRVehicle player = Battle();
        Assert.Equal(ZRControlMode.Arcade, player.controlMode);
        Toggle[] t = Object.FindObjectsOfType<ZRControlToggle>().Select(c => c.GetComponent<Toggle>()).ToArray(); // Direction, Arcade
        t[0].isOn = true;
        t[0].isOn = false; // tapped again: it stays chosen
        // The first set turns Arcade off. Setting Direction back to false finds no toggle on, and
        // the ToggleGroup stub then forces it on again when the group does not allow switching
        // off.
        Assert.True(t[0].isOn && !t[1].isOn);
        Assert.Equal(ZRControlMode.Direction, player.controlMode);
        ZRTask task = ZRStaff.GetTask();
        ZRUIDispatcher.instance.ToHangar();
        Host.Frame();
        // The second battle enters the same task from the hangar and reads the saved mode.
        Assert.Equal(ZRControlMode.Direction, Battle(null, task).controlMode);
    }

    // Each wheel follows its collider (the front ones steer) and raises dust; the paint bought in the hangar shows.
    [Fact]
    public void WheelsAndPaintShowOnTheVehicle()
    {
        Scenes.Start();
        ZRStaff.GetCurrentVehicle().BuyColor(0, 5);
        ZRVehicle player = Battle(null, ZRStaff.GetNextTask(ZRTaskType.Main, null));
        // The colour bought as 5 in the hangar shows as _Color1 on the painter's material.
        Assert.Equal(ZRStaff.GetColorById(5).color, player.painter.mat.GetColor("_Color1"));
        ZRWheel[] wheels = player.GetComponentsInChildren<ZRWheel>();
        Assert.Equal(4, wheels.Length);
        Assert.All(wheels, w => Assert.NotNull(w.wheel.GetComponentInChildren<ParticleSystem>()));
        Assert.Equal(new[] { 0, 4 }, wheels[0].wheel.GetComponent<ZRBuffPoint>().buffIds);
        Input.SetAxis("Vertical", 1);
        ETCInput.SetAxis("Horizontal", 1);
        Host.Run(0.5f);
        ZRWheel front = wheels.First(w => w.name == "WheelFL");
        Assert.NotEqual(0f, front.wheel.steerAngle);
        // The steer angle is wrapped into 0 to 360 (for example -20 becomes 340) to match the
        // wheel's local yaw to one decimal.
        Assert.Equal((front.wheel.steerAngle + 360) % 360, front.transform.localEulerAngles.y, 1);
        // Each wheel's mesh must stay within 0.3 units of its collider.
        Assert.True(Vector3.Distance(front.wheel.transform.position, front.transform.position) < 0.3f);
    }
}
