/*
 * Checks the vehicle side of the hangar: choosing vehicles and weapons, researching and buying
 * them, the timed level-up ways and the locker that shortens them, upgrade slots, paint, the daily
 * bonus and the login window. Helpers start the scene on a chosen vehicle, open the level-up
 * window with expa to spend, and rewind a running level-up. The rewind lowers its stored start
 * time in PlayerPrefs and refreshes the info panel, so the elapsed time is seen as passed. Costs
 * are traced against a starting balance of 2048 money. Some facts reuse RulesTests.Restart and
 * RulesTests.Battle to check that choices survive a reload and reach the battle vehicle.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using P = ZRUserParam;

// Hangar jobs, each started where the scene starts it.
public class HangarTests
{
    static ZRStaff Staff { get { return ZRStaff.instance; } }
    static int Param(P p) { return ZRPlayer.GetParam(p); }
    /// <summary>
    /// Name of the model the dispatcher currently shows for this type. The facts compare it with
    /// ids such as "2".
    /// </summary>
    static string Model(ZRModelType t) { return ZRModelDispatcher.instance.current[t].name; }

    /// <summary>
    /// Starts the scene and selects the vehicle directly, without arrow navigation.
    /// </summary>
    static void Hangar(int vehicle)
    {
        Scenes.Start();
        Staff.SetVehicleId(vehicle);
    }

    // The ability models shown on the chosen vehicle's model; "" for none.
    static string AbilityShown()
    {
        Transform a = ZRModelDispatcher.instance.current[ZRModelType.Vehicle].FindChild("Abilities");
        // Joins the names of active children under Abilities, so one shown model named 1 reads
        // "1".
        return string.Concat(Enumerable.Range(0, a.childCount).Select(a.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name));
    }

    /// <summary>
    /// Weapon toggles in child order. In the facts below, index i matches main weapon id i.
    /// </summary>
    static Toggle[] WeaponToggles() { return GameObject.Find("MainWeaponToggle").GetComponentsInChildren<Toggle>(); }

    [Fact]
    public void ChooseVehicleShowsItAndRestoresItsWeapon()
    {
        Scenes.Start();
        Toggle[] t = WeaponToggles();
        // A stored main weapon of 2 for vehicle 2 is set before the arrow, so switching to that
        // vehicle must restore weapon 2.
        PlayerPrefs.SetInt("Vehicle(2)_Module(Main)", 2);

        // One arrow step from vehicle 1 lands on vehicle 2. It is saved as Vehicle, and quests are
        // limited to act 2 or -1.
        Staff.SetNextVehicleid(1);

        Assert.Equal(2, PlayerPrefs.GetInt("Vehicle", 0));
        Assert.All(Staff.qsts.Values.SelectMany(l => l), q => Assert.Contains(q.act, new[] { -1, 2 }));
        ZRVehicleInfo info = ZRVehicleInfo.instance;
        Assert.Equal("Vehicle_2_Name".Translate(), info.title.text);
        // Vehicle 2 is still locked. Its info shows the 800 expa research cost, the locker, and
        // the expa-buy and rent buttons, with no free battle, plus or ability.
        Assert.Equal("800", info.expa.text);
        Assert.True(info.locker.activeSelf && info.buyExpa.activeSelf && info.toBattleRent.activeSelf);
        Assert.False(info.toBattleFree.activeSelf || info.plus.activeSelf || info.ability.gameObject.activeSelf);
        Assert.Equal("2", Model(ZRModelType.Vehicle));
        Assert.True(t[2].isOn && !t[0].isOn);
        Assert.Equal(2, Staff.current.mainWeaponId);
        Assert.Equal("2", Model(ZRModelType.Weapon));

        // With vehicle 3 disabled, the arrows skip it: forward from 2 wraps to 1, and back from 1
        // wraps to 2.
        Staff.vehicles[3].enabled = false;
        Staff.SetNextVehicleid(1);
        Assert.Equal(1, Staff.current.id);
        Staff.SetNextVehicleid(-1);
        Assert.Equal(2, Staff.current.id);
    }

    [Fact]
    public void ResearchThenBuyAVehicleAndKeepItAfterARestart()
    {
        Hangar(2);
        ZRPlayer.ChangeValue(P.Expa, 1000);
        ZRPlayer.ChangeValue(P.Money, 8000);

        // The first Buy researches the vehicle for 800 expa (1000 to 200). The second buys it for
        // 8000 money (2048 + 8000 back to 2048).
        Staff.Buy();
        Assert.Equal(ZRItemState.Unlocked, Staff.current.state);
        Assert.Equal(200, Param(P.Expa));

        Staff.Buy();
        Assert.Equal(ZRItemState.Bought, Staff.current.state);
        Assert.Equal(2048, Param(P.Money));
        Assert.True(ZRVehicleInfo.instance.toBattleFree.activeSelf);

        // Destroying and respawning the staff shows that the Bought state is read back from
        // storage.
        Object.Destroy(Staff.gameObject);
        Resources.Spawn("Scene/Staff");
        Assert.Equal(ZRItemState.Bought, ZRStaff.instance.vehs[2].state);
    }

    [Fact]
    public void ShortOfExpaOrMoneyShowsWhatIsMissingAndChangesNothing()
    {
        Hangar(2);
        ZRWindowResourcesInfo missing = ZRWindowResourcesInfo.instance;
        // With no expa the research is refused and the state stays Locked. The window shows the
        // 800 missing, without a bank button.
        Staff.Buy();
        Assert.Equal(ZRItemState.Locked, Staff.current.state);
        Assert.True(missing.gameObject.activeSelf);
        Assert.Equal("800", missing.value.text);
        Assert.False(missing.toBank.activeSelf);

        ZRPlayer.ChangeValue(P.Expa, 800);
        // After researching with exactly 800 expa, the purchase needs 8000 against 2048. So 5952
        // is shown missing, the bank button appears, and money is untouched.
        Staff.Buy();
        Staff.Buy();
        Assert.Equal(ZRItemState.Unlocked, Staff.current.state);
        Assert.Equal("5952", missing.value.text);
        Assert.True(missing.toBank.activeSelf);
        Assert.Equal(2048, Param(P.Money));
    }

    [Fact]
    public void BuyByParamPaysOneResourceAndBuyByIdIsFree()
    {
        Hangar(2);
        ZRPlayer.ChangeValue(P.Expa, 800);
        // BuyByParam with Expa takes the vehicle from Locked to Bought for the 800 expa alone, in
        // one call.
        Staff.BuyByParam((int)P.Expa);
        Assert.Equal(ZRItemState.Bought, Staff.current.state);
        Assert.Equal(0, Param(P.Expa));

        // Buy(3) by id marks vehicle 3 Bought without charging any money.
        ZRStaff.Buy(3);
        Assert.Equal(ZRItemState.Bought, Staff.vehs[3].state);
        Assert.Equal(2048, Param(P.Money));
    }

    // Opens the level-up window as the plus button does, with expa to pay.
    static ZRWindowLevelUp LevelUp()
    {
        Hangar(1);
        ZRPlayer.ChangeValue(P.Expa, 1000);
        Staff.ShowLevelUp();
        return ZRWindowLevelUp.instance;
    }

    // Moves the running level-up's start back, as time passing would.
    static void Pass(int levelUp, int seconds)
    {
        // The key holds the level-up's start time in seconds. Lowering it makes the refresh see
        // that many more seconds elapsed.
        string key = "Vehicle(1)_LevelUp(" + levelUp + ")";
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) - seconds);
        ZRVehicleInfo.Refresh();
    }

    [Fact]
    public void SettingsWayLevelsWhenTheTimerRunsOutAndSlotWayByMoney()
    {
        ZRWindowLevelUp w = LevelUp();
        // The first way costs 150 expa, leaving 850. It sets inUpgrade to 1 and the locker covers
        // the panel.
        Assert.Equal("150", w.cost.text);
        Assert.True(w.buyButton.gameObject.activeSelf);
        w.Buy();
        ZRVehicleStaff v = Staff.current;
        var info = ZRVehicleInfo.instance;
        Assert.Equal(850, Param(P.Expa));
        Assert.Equal(1, v.inUpgrade);
        Assert.True(info.lockerUpgrade.gameObject.activeSelf);
        // After 1.1 s the countdown begins with 00:00 or 00:01. Moving the start 61 s back
        // finishes it: inUpgrade returns to -1 and the level rises to 1.
        Host.Run(1.1f);
        Assert.Matches("^00:0[01]:", info.durationUpgrade.text);
        Pass(1, 61);
        Assert.Equal(-1, v.inUpgrade);
        Assert.Equal(1, v.expa.level);
        Assert.False(info.lockerUpgrade.gameObject.activeSelf);

        Staff.ShowLevelUp();
        w.ways[1].toggle.isOn = true;
        // The second way costs 200 expa.
        Assert.Equal("200", w.cost.text);
        w.Buy();
        // 120 s left is over the video threshold: the locker asks for money.
        ZRLockerUpgrade locker = info.lockerUpgrade;
        Assert.False(locker.showVideo);
        Assert.Equal("150", locker.costLabel.text);
        // Accelerate pays the 150 money (2048 to 1898) and completes the step at once, giving
        // level 2 and the first slot.
        locker.Accelerate();
        Assert.Equal(1898, Param(P.Money));
        Assert.Equal(-1, v.inUpgrade);
        Assert.Equal(2, v.expa.level);
        Assert.Equal(1, v.slotsCount);
        Host.Frame();
        // Reopened after a frame, the same way buys the second slot, and the info shows level 3.
        Staff.ShowLevelUp();
        w.ways[1].toggle.isOn = true;
        w.Buy(); // the Slot way's second slot
        locker.Accelerate();
        Assert.Equal(2, v.slotsCount);
        Assert.Equal("3", info.level.text);
    }

    [Fact]
    public void UniqWayInstallsTheAbilityAndTheLockerOffersMoneyThenVideo()
    {
        ZRWindowLevelUp w = LevelUp();
        w.ways[2].toggle.isOn = true;
        // The Uniq way costs 300 expa. With its full time left, the locker asks 200 money.
        Assert.Equal("300", w.cost.text);
        w.Buy();
        ZRVehicleStaff v = Staff.current;
        ZRLockerUpgrade locker = ZRVehicleInfo.instance.lockerUpgrade;
        Assert.False(locker.showVideo);
        Assert.Equal("200", locker.costLabel.text);

        // Under a minute left: the locker offers a video; the ads have none.
        Pass(3, 121);
        Assert.True(locker.showVideo);
        // Reflection reads the ads component's non-public placements dictionary to count content
        // requests on the Level_Up placement. Accelerate in video mode asks for content once, and
        // with no video shown the upgrade keeps running.
        var ads = (System.Collections.IDictionary)typeof(RALNEZOAds).GetField("placements", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Staff.GetComponent<RALNEZOAds>());
        var levelUpAd = (TapjoyUnity.TJPlacement)ads["Level_Up"];
        int asked = levelUpAd.contentRequests;
        locker.Accelerate();
        Assert.Equal(asked + 1, levelUpAd.contentRequests);
        Assert.Equal(3, v.inUpgrade);

        // Another 60 s finishes it, installing ability module 5 and showing the ability button.
        Pass(3, 60);
        Assert.Equal(-1, v.inUpgrade);
        Assert.Equal(1, v.expa.level);
        Assert.Equal(5, v.abilityInstalled);
        Assert.True(ZRVehicleInfo.instance.ability.gameObject.activeSelf);

        // The second Uniq step levels the installed ability, also while it is switched off.
        int level = ZRStaff.GetModules()[5].expa.level;
        ZRVehicleInfo.instance.ability.toggle.isOn = false;
        Staff.ShowLevelUp();
        w.ways[2].toggle.isOn = true;
        Assert.True(w.buyButton.gameObject.activeSelf);
        w.Buy();
        // The second Uniq step is stored under LevelUp(6). Rewinding it 900 s completes it: module
        // 5 gains a level, the toggle stays off, and abilityInstalled is -1.
        Pass(6, 900);
        Assert.Equal(level + 1, ZRStaff.GetModules()[5].expa.level);
        Assert.False(ZRVehicleInfo.instance.ability.toggle.isOn);
        Assert.Equal(-1, v.abilityInstalled);

        // A done way chosen here leaves the next vehicle's window on its own first way.
        Staff.ShowLevelUp();
        w.ways[2].toggle.isOn = true;
        Assert.False(w.buyButton.gameObject.activeSelf);
        w.Show(false);
        // After buying vehicle 2, its window opens on its own first way, so Buy starts level-up 1
        // for the 150 expa given.
        ZRStaff.Buy(2);
        ZRPlayer.ChangeValue(P.Expa, 150);
        Staff.ShowLevelUp();
        w.Buy();
        Assert.Equal(1, Staff.current.inUpgrade);

        // The level holds at the next hangar load and in the battle's module.
        RulesTests.Restart();
        // The raised ability level survives a restart. Switched back on for vehicle 1, the battle
        // vehicle's unique slot carries a damage of 55.
        Assert.Equal(level + 1, ZRStaff.GetModules()[5].expa.level);
        Staff.SetVehicleId(1);
        ZRVehicleInfo.instance.ability.toggle.isOn = true;
        ZRVehicle car = RulesTests.Battle();
        Assert.Equal(55f, car.slotModules[ZRBattleSlot.Unique].settings[ZRSetting.Damage, false].current, 3);
    }

    [Fact]
    public void WeaponAndAbilityChoiceIsStoredAndFitsTheBattleVehicle()
    {
        Scenes.Start();
        Toggle[] t = WeaponToggles();
        Staff.SetVehicleId(1);
        foreach (int i in new[] { 2, 0, 1 })
        {
            // A tap chooses a weapon and turns the others off; tapping it again changes nothing.
            t[i].isOn = true;
            t[i].isOn = false;
            // Only the tapped toggle stays on, so the group acts as a radio set that cannot be
            // emptied.
            Assert.Equal(new[] { i }, Enumerable.Range(0, t.Length).Where(k => t[k].isOn));
            Assert.Equal(i, PlayerPrefs.GetInt("Vehicle(1)_Module(Main)", -1));
            Assert.Equal(i.ToString(), Model(ZRModelType.Weapon));
        }

        // The Uniq way installs the ability: the button shows, on.
        ZRPlayer.ChangeValue(P.Expa, 300);
        Staff.ShowLevelUp();
        ZRWindowLevelUp.instance.ways[2].toggle.isOn = true;
        ZRWindowLevelUp.instance.Buy();
        // Accelerate finishes the Uniq step at once, and the new ability starts switched on.
        ZRVehicleInfo.instance.lockerUpgrade.Accelerate();
        ZRAbilityButton ability = ZRVehicleInfo.instance.ability;
        Assert.True(ability.toggle.isOn);
        ability.toggle.isOn = false;
        // Switching it off stores -1 as vehicle 1's unique module.
        Assert.Equal(-1, PlayerPrefs.GetInt("Vehicle(1)_Module(Unique)", 5));
        // Switched off, it stays off but shown through an arrow and a restart.
        Staff.SetNextVehicleid(1);
        Staff.SetNextVehicleid(-1);
        RulesTests.Restart();
        ability = ZRVehicleInfo.instance.ability;
        Assert.True(ability.gameObject.activeSelf && !ability.toggle.isOn);
        // Off means no ability model is shown on the vehicle, although the button stays visible.
        Assert.Equal("", AbilityShown());
        ability.toggle.isOn = true;
        // The Truck has none installed; back on the Jeep the toggle is on again, its model shown.
        Staff.SetNextVehicleid(1);
        Assert.False(ability.toggle.isOn);
        Assert.Equal("", AbilityShown());
        Staff.SetNextVehicleid(-1);
        Assert.True(ability.toggle.isOn);
        // Back on vehicle 1, module 5 is stored again and model 1 is shown.
        Assert.Equal(5, PlayerPrefs.GetInt("Vehicle(1)_Module(Unique)", -1));
        Assert.Equal("1", AbilityShown());

        ZRVehicle car = RulesTests.Battle();
        // The battle vehicle takes main weapon 1 and unique module 5 from the stored choice, and
        // the model still shows after another restart.
        Assert.Equal(1, car.slotModules[ZRBattleSlot.Main].id);
        Assert.Equal(5, car.slotModules[ZRBattleSlot.Unique].id);
        RulesTests.Restart();
        Assert.Equal("1", AbilityShown());
    }

    [Fact]
    public void UpgradesAreBoughtLevelledAndDraggedIntoOneSlot()
    {
        Hangar(1);
        // Two slots are bought directly and the panel refreshed, so the drag below has two rows to
        // drop on.
        Staff.current.BuySlot();
        Staff.current.BuySlot();
        ZRVehicleInfo.Refresh();
        Host.Frame();
        ZRUpgradesInfo slots = ZRVehicleInfo.instance.upgradesInfo;
        ZRUIUpgradeSlot[] rows = slots.GetComponentsInChildren<ZRUIUpgradeSlot>();
        slots.toggles[0].isOn = true;
        ZRWindowUpgradesStore store = ZRWindowUpgradesStore.instance;
        Assert.True(store.gameObject.activeSelf);
        Host.Frame();
        store.upgrades[0].toggle.isOn = true;
        // Upgrade 0 costs 500 money (2048 to 1548). Once it is bought, the cost shown is its first
        // level at 256 expa.
        Assert.Equal("500", store.cost.text);

        store.Buy();
        ZRUpgradeStaff u = ZRStaff.GetUpgradeById(0);
        Assert.Equal(ZRItemState.Bought, u.state);
        Assert.Equal(1548, Param(P.Money));
        Assert.Equal("256", store.cost.text);
        ZRPlayer.ChangeValue(P.Expa, 300);
        // The first levelling takes 256 of the 300 expa, leaving 44. The second is short, so the
        // resources window shows 340 missing and the level stays at 1.
        store.Buy();
        store.Buy();
        Assert.Equal(1, u.expa.level);
        Assert.Equal(44, Param(P.Expa));
        Assert.Equal("340", ZRWindowResourcesInfo.instance.value.text);

        // Beginning the drag records id 0 in dragUpgradeId. Dropping on the second row and then
        // the first leaves the upgrade only in the first slot, and ending the drag resets the id
        // to -1.
        store.upgrades[0].OnBeginDrag(null);
        Assert.Equal(0, Staff.dragUpgradeId);
        rows[1].OnDrop(null);
        rows[0].OnDrop(null);
        store.upgrades[0].OnEndDrag(null);
        Assert.Equal(-1, Staff.dragUpgradeId);
        Assert.Equal(new[] { 0, -1 }, Staff.current.slots.Select(s => s.upgId));
        Assert.True(slots.upgradesInfo[0].image.gameObject.activeSelf && slots.upgradesInfo[1].empty.activeSelf);

        // ShowWindow opens the upgrade window on the installed upgrade 0.
        slots.ShowWindow();
        Assert.Equal("Upgrade_0_Name".Translate(), ZRWindowUpgrade.instance.title.text);
    }

    [Fact]
    public void PaintChargesOnlyChangedSlotsAndInstallsOrDropsThePreview()
    {
        Hangar(1);
        ZRWindowPaint w = ZRWindowPaint.instance;
        w.Show(true);
        // With nothing changed, there is nothing to pay.
        Assert.Equal("0", w.cost.text);

        // Two changed slots cost 600 together (2048 to 1448), while the preview paints the
        // material at once. Afterwards the installed colours are 1, 4 and 5, and slot 2 is stored
        // as 5.
        w.colors[0].Change(1);
        w.colors[2].Change(-1);
        Assert.Equal("600", w.cost.text);
        Assert.Equal(ZRStaff.GetColorById(1).color, w.painter.mat.GetColor("_Color1"));
        w.Buy();
        Assert.Equal(1448, Param(P.Money));
        Assert.Equal(new[] { 1, 4, 5 }, Staff.current.GetInstalledColors());
        Assert.Equal(5, PlayerPrefs.GetInt("Vehicle(1)_Color(2)", 0));

        // With 48 money left, the change to slot 1 cannot be paid. Buy charges nothing, keeps
        // colour 4 installed and puts it back on the material.
        ZRPlayer.ChangeValue(P.Money, -1400);
        w.colors[1].Change(1);
        w.Buy();
        Assert.Equal(48, Param(P.Money));
        Assert.Equal(4, Staff.current.colors[1].installed);
        Assert.Equal(ZRStaff.GetColorById(4).color, w.painter.mat.GetColor("_Color2"));
    }

    [Fact]
    public void ClosingCreditsOpensTheDailyBonusOnceADay()
    {
        // A returning player, the tutorial done: the hangar opens with the credits.
        Scenes.Start();
        PlayerPrefs.SetInt("Tutorial_0", 1);
        PlayerPrefs.SetInt("Tutorial_1", 1);
        Application.LoadLevel("lev_Hangar");
        Host.Frame();
        Host.Frame();
        ZRWindowDailyBonus daily = ZRWindowDailyBonus.instance;
        ZRWindowCredits credits = ZRWindowCredits.instance;
        Assert.False(daily.gameObject.activeSelf);
        Assert.True(credits.gameObject.activeSelf);
        // Shown, the credits sit at the origin, and the daily window stays closed until they
        // close.
        Assert.Equal(Vector3.zero, credits.transform.localPosition);

        // Closing the credits with Escape opens the daily bonus on a strip of days 1 to 7.
        Input.SetKeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.True(daily.gameObject.activeSelf);
        ZRDailyBonusItem[] items = daily.slider.GetComponentsInChildren<ZRDailyBonusItem>(true);
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, items.Select(i => i.day.text));
        Input.SetKeyUp(KeyCode.Escape); // the window the credits opened is the one Escape closes next
        Host.Frame();
        Assert.False(daily.gameObject.activeSelf);
        Assert.False(Application.quitRequested);
        // Get pays the first day's 500 money (2048 to 2548), stores Daily 1 and closes. A further
        // Check on the same day shows nothing.
        ZRWindowDailyBonus.Check();
        daily.Get();
        Assert.Equal(2548, Param(P.Money));
        Assert.Equal(1, PlayerPrefs.GetInt("Daily", 0));
        Assert.False(daily.gameObject.activeSelf);

        ZRWindowDailyBonus.Check();
        Assert.False(daily.gameObject.activeSelf);
    }

    [Fact]
    public void DailyStreakGoesOnAfterADayAndRestartsAfterMore()
    {
        Scenes.Start();
        ZRWindowDailyBonus daily = ZRWindowDailyBonus.instance;
        // The timer key is set from the real clock. Twenty-five hours back continues the streak,
        // and just over two days back breaks it.
        int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        PlayerPrefs.SetInt("Daily", 5);
        PlayerPrefs.SetInt(daily.timer.key, now - 86400 - 3600);
        daily.timer.Init();
        ZRWindowDailyBonus.Check();
        ZRDailyBonusItem[] items = daily.slider.GetComponentsInChildren<ZRDailyBonusItem>(true);
        // With Daily at 5, the strip shows days 3 to 9, with days 3, 4 and 5 ticked and day 6 next
        // to claim.
        Assert.Equal(new[] { "3", "4", "5", "6", "7", "8", "9" }, items.Select(i => i.day.text));
        Assert.Equal(new[] { true, true, true, false }, items.Take(4).Select(i => i.toggle.isOn));
        ZRPlayer.ChangeValue(P.Keys, -5);
        daily.Get();
        Assert.Equal(7, Param(P.Keys));
        Assert.Equal(6, PlayerPrefs.GetInt("Daily", 0));

        // A gap of over two days resets the stored streak to 0 and shows the window again.
        PlayerPrefs.SetInt(daily.timer.key, now - 2 * 86400 - 3600);
        daily.timer.Init();
        ZRWindowDailyBonus.Check();
        Assert.True(daily.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Daily", 6));
    }

    static void Type(ZRWindowLogin w, string login, string password, bool save)
    {
        w.loginField.text = login;
        w.UpdateLogin();
        w.passwordField.text = password;
        w.UpdatePassword();
        w.saveToggle.isOn = save;
        w.UpdateSaver();
    }

    [Fact]
    public void LoginIsSavedAndShownWithTheRank()
    {
        Scenes.Start();
        ZRWindowLogin w = ZRWindowLogin.instance;
        w.Show(true);
        // A two-letter login keeps the confirm button hidden. "Ace" with a password shows it.
        w.loginField.text = "ab";
        w.UpdateLogin();
        Assert.False(w.button.gameObject.activeSelf);
        Type(w, "Ace", "pw", false);
        Assert.True(w.button.gameObject.activeSelf);
        // Closing saves the login. With save off, the password is stored empty and the player
        // label becomes the login plus the first rank in grey.
        w.Show(false);

        Assert.Equal("Ace", PlayerPrefs.GetString("login", ""));
        Assert.Equal("", PlayerPrefs.GetString("password", "x"));
        Assert.Equal("Ace<color=#cccccc>[" + "lblRank01".Translate() + "]</color>", ZRPlayer.instance.login.text);

        w.Show(true);
        // With save on, the stored password is non-empty and differs from the typed one. Opening
        // and closing again without typing leaves it unchanged.
        Type(w, "Ace", "pw", true);
        w.Show(false);
        string kept = PlayerPrefs.GetString("password", "");
        Assert.True(kept.Length > 0 && kept != "pw"); // a hash, not the password
        w.Show(true);
        w.Show(false);
        Assert.Equal(kept, PlayerPrefs.GetString("password", ""));
    }
}
