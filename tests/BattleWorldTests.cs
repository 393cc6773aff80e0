/*
 * Runs whole battles through the host loop and checks what the game counts and shows. Battle
 * starts the scenes, picks a quest by id, leaves the hangar for the map, lets a caller edit the
 * map, then fakes one tap so the battle loads. Each test then advances time with Host.Frame and
 * Host.Run and reads state through FindObjectOfType and static instances. Bots, Wave, Kill and
 * RunUntil are shared helpers, and every test begins with Scenes.Start, directly or through
 * Battle. Input axes are static, so tests that set one put it back to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleWorldTests
{
    /// <summary>
    /// Hangar to the map with the given task; beforeLoad runs in the map before the story tap loads the battle.
    /// </summary>
    static ZRTask Battle(int taskId, System.Action beforeLoad = null)
    {
        Scenes.Start();
        ZRTask task = ZRStaff.instance.quests.Find(q => q.id == taskId);
        ZRStaff.SetTask(task);
        ZRStaff.instance.ToBattle(2);
        // One frame after ToBattle lets the map come up, so beforeLoad can reach objects placed in
        // it, as Wave does.
        Host.Frame();
        if (beforeLoad != null) beforeLoad();
        // A press, a frame, then a release form one tap, and a further frame runs after it.
        Input.SetMouse(true, Vector3.zero);
        Host.Frame();
        Input.SetMouse(false, Vector3.zero);
        Host.Frame();
        return task;
    }

    static List<ZRBot> Bots()
    {
        // Bots whose destroyed flag is set are dropped, so a count falls as soon as a kill sets
        // the flag.
        return new List<ZRBot>(Object.FindObjectsOfType<ZRBot>()).FindAll(b => !b.destroyed);
    }

    static ZRWave Wave()
    {
        // Only the first wave of the first ZRSpawn found is used, and tests edit it before the
        // battle loads.
        return Object.FindObjectOfType<ZRSpawn>().waves[0];
    }

    static void Kill(ZRVehicle bot, int weaponId = 0)
    {
        // An HP change of -10000 credited to the player's vehicle, with weaponId passed last: the
        // kill-feed tests expect weapon 0 to show module 0's icon and -1 to show the default icon.
        bot.commonSettings.Change(ZRSetting.HP, -10000, ZRDamageType.None, ZRGameController.GetController(), -1, weaponId);
    }

    static void RunUntil(System.Func<bool> done)
    {
        // At most 5000 frames, and the assert after the loop fails the test if the condition never
        // held, instead of looping forever.
        for (int i = 0; i < 5000 && !done(); i++) Host.Frame();
        Assert.True(done());
    }

    [Fact]
    public void WavesSpawnBotsScaledByComplexity()
    {
        // The player's vehicle level is set to 3 before the battle, and with it the bot is
        // expected to have 150 max HP.
        Battle(1, () => ZRStaff.GetCurrentVehicle().expa.level = 3);
        ZRVehicle player = ZRGameController.GetController();
        Assert.Empty(Bots());
        // After 8.1 seconds exactly one bot exists, 10 more seconds add none while it lives, and
        // 5.1 seconds after the kill the count is again one.
        Host.Run(8.1f);
        ZRBot bot = Assert.Single(Bots());
        Assert.Equal(999, bot.team);
        Assert.Equal(150f, bot.commonSettings.currentSettings[ZRSetting.HP].max);
        Assert.Same(player.transform, bot.GetComponent<ZRAIMover>().place);
        Assert.Same(ZRGameController.instance.transform, bot.transform.parent);
        Host.Run(10f);
        Assert.Single(Bots());
        Kill(bot);
        Host.Run(5.1f);
        Assert.Single(Bots());
    }

    [Fact]
    public void WaveRulesCountDistanceTargetsAndWalkers()
    {
        ZRTask task = Battle(9, () =>
        {
            ZRWave w = Wave();
            // The wave is switched to Bot02, stops waiting for deaths, counts toward task 9, has
            // count 1 and checks a distance of 45.
            w.bot = "Bot02"; w.waitForDeath = false; w.taskId = 9; w.count = new ZRValue(1f);
            w.checkDistance = 45f;
        });
        // The player at the origin is within 45 of the spawn at z=40: no bot comes.
        Host.Run(20f);
        Assert.Empty(Bots());
        // At z=-60 the player is about 100 from the spawn at z=40, beyond 45, so spawning can
        // begin.
        ZRGameController.GetController().transform.position = new Vector3(0, 1, -60);
        Host.Run(10.1f);
        // Count 1 gives two bots, then the wave is over.
        Host.Run(20f);
        List<ZRBot> bots = Bots();
        Assert.Equal(2, bots.Count);
        // Each bot is a task target, and killing one leaves a single target.
        Assert.Equal(2, task.targets.Count);
        Assert.Equal("Испепелитель", bots[0].GetComponent<ZRTaskTarget>().title);
        Animation anim = bots[0].GetComponentInChildren<Animation>();
        ZRAnimation walker = bots[0].GetComponent<ZRAnimation>();
        Assert.Contains(walker.run, new[] { "walk_1", "walk_2" });
        Assert.True(anim.IsPlaying("idle_1"));
        Assert.Equal(1, anim[walker.run].layer);
        // The walk clip plays on layer 1 over idle at one tenth of the bot's speed, checked to 3
        // decimals: a velocity of 20 gives a clip speed of 2.
        Assert.Equal(bots[0].GetComponent<Rigidbody>().velocity.magnitude * 0.1f, anim[walker.run].speed, 3);
        Kill(bots[0]);
        Host.Frame();
        Assert.True(anim.IsPlaying("death_1"));
        Assert.Single(task.targets);
    }

    // Quest 12 counts the map's targets reached, hints toward the nearest, ends the stage and drops its reactor.
    [Fact]
    public void TaskTargetsHintCountAndComplete()
    {
        ZRTask task = Battle(12);
        ZRTaskVisualizer tv = ZRTaskVisualizer.instance;
        ZRVehicle player = ZRGameController.GetController();
        GameObject reactor = Object.FindObjectOfType<ZRTaskReactor>().gameObject;
        Host.Run(1.1f);
        Assert.Equal("Task_12_Description".Translate(), tv.description.text);
        // The count reads reached|needed: 0 of 2 targets here, with Point1 nearest at a distance
        // of 20.
        Assert.Equal("0|2", tv.need.text);
        Assert.Equal("Point1", tv.point.text);
        Assert.Equal("lblNear".Translate() + ": 20", tv.distanceToPoint.text);

        // Full forward throttle drives the player onto Point1, and the axis goes back to 0 so
        // later frames are not driven.
        Input.SetAxis("Vertical", 1);
        RunUntil(() => task.targets.Count == 1);
        Input.SetAxis("Vertical", 0);
        Assert.Equal("1|2", tv.need.text);
        Assert.Equal(1f, player.commonSettings.statistic.parameters[ZRStatisticParam.Target]);
        Host.Run(1f);
        Assert.Equal("Point2", tv.point.text);
        Assert.StartsWith("lblFar".Translate() + ": 1", tv.distanceToPoint.text);

        // Teleporting onto the remaining target is expected to complete the quest within one
        // frame, set stageTimer to 6 and hide the reactor.
        player.transform.position = task.targets[0].transform.position;
        Host.Frame();
        Assert.Equal(ZRTaskStatus.Complete, task.status);
        Assert.True(tv.toggle.isOn);
        Assert.Equal(6f, ZRSingle.instance.stageTimer);
        Assert.False(reactor.activeSelf);
    }

    [Fact]
    public void SurvivalFailsOnDeathAndHidesTheCount()
    {
        ZRTask task = Battle(10);
        ZRTaskVisualizer tv = ZRTaskVisualizer.instance;
        Assert.False(tv.need.gameObject.activeSelf);
        // The HP change fails the quest at once, with no frame run before the check.
        ZRGameController.GetController().commonSettings.Change(ZRSetting.HP, -10000, ZRDamageType.None);
        Assert.Equal(ZRTaskStatus.Fail, task.status);
        Assert.True(tv.failed.gameObject.activeSelf);
    }

    [Fact]
    public void CombosPopUpCountAndPayOnTheResult()
    {
        // With waitForDeath off, bots keep coming, so three can be alive together.
        ZRTask task = Battle(1, () => Wave().waitForDeath = false);
        ZRComboSystem combos = ZRComboSystem.instance;
        ZRVehicle player = ZRGameController.GetController();
        RunUntil(() => Bots().Count == 3);
        List<ZRBot> bots = Bots();
        Kill(bots[0]);
        Host.Run(5.1f);
        Kill(bots[1]);
        // A first kill, then a 5.1 second gap and a second kill count no combo yet, and the third
        // kill right after the second opens the Combo_0 popup and counts combos 0 and 1 but not 2.
        Assert.Equal(0, player.commonSettings.statistic.combos[0]);
        Assert.Null(combos.GetComponentInChildren<ZRComboBattle>());
        Kill(bots[2]);
        ZRComboBattle popup = combos.GetComponentInChildren<ZRComboBattle>();
        Assert.Equal("Combo_0_Title".Translate(), popup.title.text);
        Assert.Equal(1, player.commonSettings.statistic.combos[0]);
        Assert.Equal(1, player.commonSettings.statistic.combos[1]);
        Assert.Equal(0, player.commonSettings.statistic.combos[2]);
        Host.Run(5.1f);
        // This compares with == instead of Assert.Null, so the engine's Object equality can report
        // the destroyed popup as null.
        Assert.True(popup == null);
        RunUntil(() => Application.loadedLevelName == "lev_Hangar");
        Host.Frame();
        // After returning to lev_Hangar, one more frame fills the result window: combo 0 pays 500,
        // the unearned combo 2 is hidden, and PlayerPrefs Combo_0 is 1.
        Assert.Equal("500", ZRWindowResult.instance.combos[0].award.text);
        Assert.False(ZRWindowResult.instance.combos[2].award.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Combo_0", 0));
    }

    [Fact]
    public void KillFeedShowsConnectsAndKillsForFiveSeconds()
    {
        Battle(1);
        ZRAlertSystem feed = ZRAlertSystem.instance;
        ZRVehicle player = ZRGameController.GetController();
        // About 2 seconds in, the feed holds one connect line with no icon background, and it is
        // gone 5 seconds later.
        Host.Run(2.1f);
        ZRAlert line = Assert.Single(feed.alerts);
        Assert.Equal(player.name, line.killer.text);
        Assert.Equal("lblConnected".Translate(), line.victim.text);
        Assert.False(line.iconBG.gameObject.activeSelf);
        Host.Run(5f);
        Assert.Empty(feed.alerts);
        RunUntil(() => Bots().Count > 0);
        ZRBot bot = Bots()[0];
        Host.Run(2.1f);
        // A bot's arrival adds no line, and only its kill does.
        Assert.Empty(feed.alerts);
        Kill(bot);
        line = Assert.Single(feed.alerts);
        Assert.Equal(player.name, line.killer.text);
        Assert.Same(ZRStaff.GetModules()[0].icon, line.icon.sprite);
        Assert.Equal(bot.name, line.victim.text);
    }

    [Fact]
    public void KillFeedKeepsTheNewestMaxLines()
    {
        Battle(1, () => Wave().waitForDeath = false);
        ZRAlertSystem feed = ZRAlertSystem.instance;
        // With max 2 and three kills, the oldest line is dropped, the newest sits at (0,0) and the
        // older one 64 below it.
        feed.max = 2;
        RunUntil(() => Bots().Count == 3);
        List<ZRBot> bots = Bots();
        foreach (ZRBot b in bots) Kill(b, -1);
        Assert.Equal(2, feed.alerts.Count);
        Assert.Equal(bots[2].name, feed.alerts[1].victim.text);
        Assert.Same(feed.defaultIcon, feed.alerts[1].icon.sprite);
        Assert.Equal(new Vector2(0, -64), ((RectTransform)feed.alerts[0].transform).anchoredPosition);
        Assert.Equal(new Vector2(0, 0), ((RectTransform)feed.alerts[1].transform).anchoredPosition);
    }

    [Fact]
    public void HudFollowsHpAmmoAndCamera()
    {
        // Weapon 1 goes in the main slot before the battle, and its ammo label starts at 10.
        Battle(1, () => ZRStaff.SetWeapon(ZRBattleSlot.Main, 1));
        ZRStatusBar status = Object.FindObjectOfType<ZRStatusBar>();
        ZRVehicle player = ZRGameController.GetController();
        Host.Run(2.1f);
        player.transform.position = new Vector3(5, 0, 7);
        Host.Frame();
        Assert.Equal(player.transform.position, ZRCamera.instance.transform.position);
        ZRHPBar bar = player.hpBar;
        Assert.True(bar.gameObject.activeSelf);
        // The HP bar is placed at the screen point 10 units above the player.
        Assert.Equal((player.transform.position + Vector3.up * 10).ToGUI(ZRCamera.instance.mCamera), ((RectTransform)bar.transform).anchoredPosition);
        float max = player.commonSettings.currentSettings[ZRSetting.HP].max;
        player.commonSettings.Change(ZRSetting.HP, -max / 10, ZRDamageType.None);
        Host.Frame();
        // Losing a tenth of max HP shows the negative amount truncated to an integer, so a max of
        // 150 shows "-15", and the bar fills to 0.9.
        Assert.Equal((-(int)(max / 10)).ToString(), bar.text.text);
        Assert.Equal(0.9f, bar.sprite.fillAmount, 3);
        float peak = 0;
        // The text background must reach alpha 1 within 10 frames, then be back at 0 a second
        // later.
        for (int i = 0; i < 10; i++) { Host.Frame(); peak = System.Math.Max(peak, bar.textBack.color.a); }
        Assert.Equal(1f, peak);
        Host.Run(1f);
        Assert.Equal(0f, bar.textBack.color.a);

        Assert.Equal("10", status.label.text);
        ZRUIDispatcher.instance.OnButton((int)ZRAction.Shoot);
        Host.Frame();
        ZRUIDispatcher.instance.OnButtonUp((int)ZRAction.Shoot);
        Host.Frame();
        // One press and release of Shoot uses one round, and after 1.1 seconds the label is back
        // at 10.
        Assert.Equal("9", status.label.text);
        Host.Run(1.1f);
        Assert.Equal("10", status.label.text);
    }

    /// <summary>
    /// The parent is set first without keeping the world position, then position is set, so the
    /// given point is in world space even under a parent.
    /// </summary>
    static T Put<T>(string name, Vector3 position, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    // The map's water holds a vehicle up and drags it while it is in, its surface sinking; the road lies on the
    // terrain.
    [Fact]
    public void WaterHoldsTheVehicleAndTheRoadLiesOnTheTerrain()
    {
        Battle(1);
        ZRVehicle player = ZRGameController.GetController();
        GameObject water = Object.FindObjectOfType<ZRWater>().gameObject;
        player.transform.position = water.transform.position;
        // After 0.8 seconds in the water, drag is 2, the car is held above y 0.2, and the water
        // surface has sunk to -0.8 to one decimal.
        Host.Run(0.8f);
        Assert.Equal(2f, player.rigidbody.drag);
        Assert.True(player.transform.position.y > 0.2f);
        Assert.Equal(-0.8f, water.transform.position.y, 1);
        player.transform.position = Vector3.zero;
        Host.Frame();
        // Leaving the water resets drag to 0 after one frame.
        Assert.Equal(0f, player.rigidbody.drag);
        player.rigidbody.velocity = player.transform.forward * 2; // released: the idle car's brakes stop it
        Host.Run(4);
        Assert.Equal(0f, Mathf.Abs(player.rigidbody.velocity.x) + Mathf.Abs(player.rigidbody.velocity.z), 3);
        Input.SetAxis("Vertical", 1);
        Host.Run(1.5f);
        ETCInput.SetAxis("Horizontal", 1); // full steer: the wheels' grip turns the motion with the car
        Host.Run(1);
        Vector3 move = player.rigidbody.velocity;
        // More than 90% of the speed must lie along the car's forward, so the motion follows the
        // heading.
        Assert.True(Vector3.Dot(move, player.transform.forward) > 0.9f * move.magnitude);
        ETCInput.SetAxis("Horizontal", 0);
        ZRRoad road = Object.FindObjectOfType<ZRRoad>();
        // Every road vertex, in world space, lies at height 0.05.
        Assert.All(road.GetComponent<MeshFilter>().mesh.vertices, v => Assert.Equal(0.05f, road.transform.TransformPoint(v).y, 3));
    }

    [Fact]
    public void LaserEffectAndEffectsShow()
    {
        Scenes.Start();
        GameObject beam = new GameObject("Beam");
        beam.SetActive(false);
        ZRLaserEffect laser = beam.AddComponent<ZRLaserEffect>();
        laser.shootPoint = Put<Transform>("Point", new Vector3(400, 1, 0), beam.transform);
        laser.InnerLaserLineRender = Put<LineRenderer>("Inner", Vector3.zero, beam.transform);
        laser.OuterLaserLineRender = Put<LineRenderer>("Outer", Vector3.zero, beam.transform);
        laser.activated = true;
        BoxCollider hit = Put<BoxCollider>("Target", new Vector3(400, 1, 10));
        // The beam is switched on only after all of the laser's fields are set.
        beam.SetActive(true);
        float low = 1, high = 0;
        for (int i = 0; i < 75; i++)
        {
            laser.Shoot();
            Host.Frame();
            float w = laser.InnerLaserLineRender.startWidth;
            if (i < 50) low = System.Math.Min(low, w); else high = System.Math.Max(high, w);
        }
        // Over 75 shots, the inner width must dip below 0.05 in the first 50 and exceed 0.45 in
        // the last 25.
        Assert.True(low < 0.05f && high > 0.45f);
        // The beam ends at z 9.5, half a unit short of the target's centre at z 10, and locks onto
        // that box.
        Assert.Equal(new Vector3(400, 1, 9.5f), laser.InnerLaserLineRender.GetPosition(1));
        Assert.Same(hit.transform, laser.target);
        Host.Run(1.1f);
        // 1.1 seconds after the last shot, the beam switches itself off.
        Assert.False(beam.activeSelf);

        // Effect 2 is placed under ZREffects at the given point with start size 2, and -1 as the
        // first argument gives null whatever the others are.
        GameObject fx = ZREffects.Play(2, -1, new Vector3(1, 2, 3), Quaternion.identity, 2f);
        Assert.Same(ZREffects.instance.transform, fx.transform.parent);
        Assert.Equal(new Vector3(1, 2, 3), fx.transform.position);
        Assert.Equal(2f, fx.GetComponent<ParticleSystem>().startSize);
        Assert.Null(ZREffects.Play(-1, 0, Vector3.zero, Quaternion.identity));
        Assert.Null(ZREffects.Play(-1, -1, Vector3.zero, Quaternion.identity, 2f));
    }
}
