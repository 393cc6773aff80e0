using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using P = ZRUserParam;

// Hangar jobs (issue 6, jobs 1-8), each started where the scene starts it.
public class HangarTests
{
    static ZRStaff Staff { get { return ZRStaff.instance; } }
    static int Param(P p) { return ZRPlayer.GetParam(p); }
    static string Model(ZRModelType t) { return ZRModelDispatcher.instance.current[t].name; }

    static void Hangar(int vehicle)
    {
        Scenes.Start();
        Staff.SetVehicleId(vehicle);
    }

    static Toggle[] Toggles(Component parent, int n)
    {
        return Enumerable.Range(0, n).Select(i => Scenes.Place<Toggle>("Toggle" + i, parent.transform)).ToArray();
    }

    static ZRLevelGroup Pips(Transform parent, int n)
    {
        GameObject g = new GameObject("Pips");
        g.transform.SetParent(parent, false);
        Toggles(g.transform, n);
        return g.AddComponent<ZRLevelGroup>();
    }

    // The level-up window's ways, their toggles wired to Choose as the scene would.
    static ZRWindowLevelUp LevelUpWays()
    {
        ZRWindowLevelUp w = ZRWindowLevelUp.instance;
        ZRLevelType[] types = { ZRLevelType.Settings, ZRLevelType.Slot, ZRLevelType.Uniq };
        w.ways = new ZRUILevelUpWay[3];
        for (int i = 0; i < 3; i++)
        {
            ZRUILevelUpWay way = w.ways[i] = Scenes.Place<ZRUILevelUpWay>("Way" + i, w.transform);
            way.index = i;
            way.type = types[i];
            way.levelGroup = Pips(way.transform, 2);
            way.toggle.onValueChanged.AddListener(on => way.Choose());
        }
        return w;
    }

    [Fact]
    public void ChooseVehicleShowsItAndRestoresItsWeapon()
    {
        Scenes.Start();
        ZRToggle weapons = GameObject.Find("MainWeaponToggle").GetComponent<ZRToggle>();
        Toggle[] t = Toggles(weapons, 3);
        PlayerPrefs.SetInt("Vehicle(2)_Module(Main)", 2);

        Staff.SetNextVehicleid(1);

        Assert.Equal(2, PlayerPrefs.GetInt("Vehicle", 0));
        Assert.All(Staff.qsts.Values.SelectMany(l => l), q => Assert.Contains(q.act, new[] { -1, 2 }));
        ZRVehicleInfo info = ZRVehicleInfo.instance;
        Assert.Equal("Vehicle_2_Name".Translate(), info.title.text);
        Assert.Equal("800", info.expa.text);
        Assert.True(info.locker.activeSelf && info.buyExpa.activeSelf && info.toBattleRent.activeSelf);
        Assert.False(info.toBattleFree.activeSelf || info.plus.activeSelf || info.ability.gameObject.activeSelf);
        Assert.Equal("2", Model(ZRModelType.Vehicle));
        Assert.True(t[2].isOn && !t[0].isOn);
        Assert.Equal(2, Staff.current.mainWeaponId);
        Assert.Equal("2", Model(ZRModelType.Weapon));

        Staff.vehicles[3].enabled = false;
        Staff.SetNextVehicleid(1);
        Assert.Equal(0, Staff.current.id);
        Staff.SetNextVehicleid(-1);
        Assert.Equal(2, Staff.current.id);
    }

    [Fact]
    public void ResearchThenBuyAVehicleAndKeepItAfterARestart()
    {
        Hangar(2);
        ZRPlayer.ChangeValue(P.Expa, 1000);
        ZRPlayer.ChangeValue(P.Money, 8000);

        Staff.Buy();
        Assert.Equal(ZRItemState.Unlocked, Staff.current.state);
        Assert.Equal(200, Param(P.Expa));

        Staff.Buy();
        Assert.Equal(ZRItemState.Bought, Staff.current.state);
        Assert.Equal(2048, Param(P.Money));
        Assert.True(ZRVehicleInfo.instance.toBattleFree.activeSelf);

        Object.Destroy(Staff.gameObject);
        Resources.Spawn("Scene/Staff");
        Assert.Equal(ZRItemState.Bought, ZRStaff.instance.vehs[2].state);
    }

    [Fact]
    public void ShortOfExpaOrMoneyShowsWhatIsMissingAndChangesNothing()
    {
        Hangar(2);
        ZRWindowResourcesInfo missing = ZRWindowResourcesInfo.instance;
        Staff.Buy();
        Assert.Equal(ZRItemState.Locked, Staff.current.state);
        Assert.True(missing.gameObject.activeSelf);
        Assert.Equal("800", missing.value.text);
        Assert.False(missing.toBank.activeSelf);

        ZRPlayer.ChangeValue(P.Expa, 800);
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
        Staff.BuyByParam((int)P.Expa);
        Assert.Equal(ZRItemState.Bought, Staff.current.state);
        Assert.Equal(0, Param(P.Expa));

        ZRStaff.Buy(3);
        Assert.Equal(ZRItemState.Bought, Staff.vehs[3].state);
        Assert.Equal(2048, Param(P.Money));
    }

    [Fact]
    public void LevelUpPaysExpaAndLevelsWhenTheTimerRunsOut()
    {
        Hangar(0);
        ZRWindowLevelUp w = LevelUpWays();
        ZRPlayer.ChangeValue(P.Expa, 1000);

        Staff.ShowLevelUp();
        Assert.Equal("150", w.cost.text);
        w.ways[1].toggle.isOn = true;
        Assert.Equal("200", w.cost.text);
        Assert.True(w.buyButton.gameObject.activeSelf);
        w.Buy();

        ZRVehicleStaff v = Staff.current;
        var info = ZRVehicleInfo.instance;
        Assert.Equal(800, Param(P.Expa));
        Assert.Equal(2, v.inUpgrade);
        Assert.True(info.lockerUpgrade.gameObject.activeSelf);
        Host.Run(1.1f);
        Assert.Matches("^00:0[12]:", info.durationUpgrade.text);

        string key = "Vehicle(0)_LevelUp(2)";
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) - 121);
        ZRVehicleInfo.Refresh();
        Assert.Equal(-1, v.inUpgrade);
        Assert.Equal(1, v.expa.level);
        Assert.Equal(1, v.slotsCount);
        Assert.False(info.lockerUpgrade.gameObject.activeSelf);
    }

    [Fact]
    public void UniqWayInstallsTheAbilityAndTheLockerOffersVideoThenMoney()
    {
        Hangar(0);
        ZRWindowLevelUp w = LevelUpWays();
        ZRPlayer.ChangeValue(P.Expa, 1000);
        Staff.ShowLevelUp();
        w.ways[2].toggle.isOn = true;
        w.Buy();
        ZRVehicleStaff v = Staff.current;
        ZRLockerUpgrade locker = ZRVehicleInfo.instance.lockerUpgrade;

        // 180 s left is under the video threshold; the ads have no video.
        Assert.True(locker.showVideo);
        var ads = (System.Collections.IDictionary)typeof(RALNEZOAds).GetField("placements", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Staff.GetComponent<RALNEZOAds>());
        var levelUpAd = (TapjoyUnity.TJPlacement)ads["Level_Up"];
        int asked = levelUpAd.contentRequests;
        locker.Accelerate();
        Assert.Equal(asked + 1, levelUpAd.contentRequests);
        Assert.Equal(3, v.inUpgrade);

        v.levelUps[3].videoTimeValue = 0;
        ZRVehicleInfo.Refresh();
        Assert.False(locker.showVideo);
        Assert.Equal("200", locker.costLabel.text);
        locker.Accelerate();
        Assert.Equal(1848, Param(P.Money));
        Assert.Equal(-1, v.inUpgrade);
        Assert.Equal(1, v.expa.level);
        Assert.Equal(3, v.abilityInstalled);
        Assert.True(ZRVehicleInfo.instance.ability.gameObject.activeSelf);
    }

    [Fact]
    public void WeaponAndAbilityChoiceIsStoredAndFitsTheBattleVehicle()
    {
        Scenes.Start();
        ZRToggle weapons = GameObject.Find("MainWeaponToggle").GetComponent<ZRToggle>();
        Toggle[] t = Toggles(weapons, 3);
        for (int i = 0; i < 3; i++) { int k = i; t[i].onValueChanged.AddListener(on => weapons.SetSlot(k)); }
        Staff.SetVehicleId(1);

        t[1].isOn = true;
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle(1)_Module(Main)", 0));
        Assert.Equal("1", Model(ZRModelType.Weapon));

        ZRAbilityButton ability = ZRVehicleInfo.instance.ability;
        ability.toggle.isOn = true;
        ability.Change();
        Assert.Equal(5, PlayerPrefs.GetInt("Vehicle(1)_Module(Unique)", -1));
        Assert.Equal("1", Model(ZRModelType.Ability));

        ZRVehicle car = ((GameObject)Object.Instantiate(Resources.Load("VehiclesSingle/Jeep"))).GetComponent<ZRVehicle>();
        Assert.Equal(1, car.slotModules[ZRBattleSlot.Main].id);
        Assert.Equal(5, car.slotModules[ZRBattleSlot.Unique].id);
    }

    [Fact]
    public void UpgradesAreBoughtLevelledAndDraggedIntoOneSlot()
    {
        Hangar(0);
        Staff.current.BuySlot();
        Staff.current.BuySlot();
        ZRUpgradesInfo slots = ZRVehicleInfo.instance.upgradesInfo;
        Toggle[] rows = Toggles(slots, 2);
        for (int i = 0; i < 2; i++)
        {
            rows[i].gameObject.AddComponent<ZRUIUpgradeSlot>().index = i;
            slots.upgradesInfo.Add(new ZRUpgradeInfo { levelGroup = Pips(rows[i].transform, 5), bg = Scenes.Place<Image>("Bg", rows[i].transform),
                empty = new GameObject("Empty"), image = Scenes.Place<Image>("Image", rows[i].transform) });
        }
        slots.toggles = rows;
        ZRVehicleInfo.Refresh();
        Host.Frame();
        slots.toggles = rows;

        ZRWindowUpgradesStore store = ZRWindowUpgradesStore.instance;
        store.Show(true);
        store.upgrades = new ZRUpgradeStore[3];
        for (int i = 0; i < 3; i++)
        {
            Toggle tile = Scenes.Place<Toggle>("Tile" + i, store.transform);
            ZRUpgradeStore s = store.upgrades[i] = tile.gameObject.AddComponent<ZRUpgradeStore>();
            s.id = i;
            Pips(tile.transform, 5);
            Scenes.Fill(s);
            s.Init();
            tile.onValueChanged.AddListener(on => s.Choose());
        }
        store.upgrades[0].toggle.isOn = true;
        Assert.Equal("500", store.cost.text);

        store.Buy();
        ZRUpgradeStaff u = ZRStaff.GetUpgradeById(0);
        Assert.Equal(ZRItemState.Bought, u.state);
        Assert.Equal(1548, Param(P.Money));
        Assert.Equal("256", store.cost.text);
        ZRPlayer.ChangeValue(P.Expa, 300);
        store.Buy();
        store.Buy();
        Assert.Equal(1, u.expa.level);
        Assert.Equal(44, Param(P.Expa));
        Assert.Equal("340", ZRWindowResourcesInfo.instance.value.text);

        store.upgrades[0].OnBeginDrag(null);
        Assert.Equal(0, Staff.dragUpgradeId);
        rows[1].GetComponent<ZRUIUpgradeSlot>().OnDrop(null);
        rows[0].GetComponent<ZRUIUpgradeSlot>().OnDrop(null);
        store.upgrades[0].OnEndDrag(null);
        Assert.Equal(-1, Staff.dragUpgradeId);
        Assert.Equal(new[] { 0, -1 }, Staff.current.slots.Select(s => s.upgId));
        Assert.True(slots.upgradesInfo[0].image.gameObject.activeSelf && slots.upgradesInfo[1].empty.activeSelf);

        slots.index = 0;
        slots.ShowWindow();
        Assert.Equal("Upgrade_0_Name".Translate(), ZRWindowUpgrade.instance.title.text);
    }

    [Fact]
    public void PaintChargesOnlyChangedSlotsAndInstallsOrDropsThePreview()
    {
        Hangar(0);
        ZRWindowPaint w = ZRWindowPaint.instance;
        w.colors = new ZRUIColor[3];
        for (int i = 0; i < 3; i++) w.colors[i] = Scenes.Place<ZRUIColor>("Color" + i, w.transform);
        w.Show(true);
        Assert.Equal("0", w.cost.text);

        w.colors[0].Change(1);
        w.colors[2].Change(-1);
        Assert.Equal("600", w.cost.text);
        Assert.Equal(ZRStaff.GetColorById(1).color, w.painter.mat.GetColor("_Color1"));
        w.Buy();
        Assert.Equal(1448, Param(P.Money));
        Assert.Equal(new[] { 1, 4, 5 }, Staff.current.GetInstalledColors());
        Assert.Equal(5, PlayerPrefs.GetInt("Vehicle(0)_Color(2)", 0));

        ZRPlayer.ChangeValue(P.Money, -1400);
        w.colors[1].Change(1);
        w.Buy();
        Assert.Equal(48, Param(P.Money));
        Assert.Equal(4, Staff.current.colors[1].installed);
        Assert.Equal(ZRStaff.GetColorById(4).color, w.painter.mat.GetColor("_Color2"));
    }

    static ZRWindowDailyBonus DailyWindow()
    {
        Scenes.Start();
        ZRWindowDailyBonus daily = ZRWindowDailyBonus.instance;
        daily.gameObject.AddComponent<ScrollRect>().content = new GameObject("Content").AddComponent<RectTransform>();
        return daily;
    }

    [Fact]
    public void ClosingCreditsOpensTheDailyBonusOnceADay()
    {
        ZRWindowDailyBonus daily = DailyWindow();
        ZRWindowCredits credits = Scenes.Place<ZRWindowCredits>("WindowCredits", Scenes.canvas);
        Host.Frame();
        Assert.True(credits.gameObject.activeSelf);

        credits.Show(false);
        Assert.True(daily.gameObject.activeSelf);
        ZRDailyBonusItem[] items = daily.slider.GetComponentsInChildren<ZRDailyBonusItem>(true);
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, items.Select(i => i.day.text));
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
        ZRWindowDailyBonus daily = DailyWindow();
        int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        PlayerPrefs.SetInt("Daily", 5);
        PlayerPrefs.SetInt(daily.timer.key, now - 86400 - 3600);
        daily.timer.Init();
        ZRWindowDailyBonus.Check();
        ZRDailyBonusItem[] items = daily.slider.GetComponentsInChildren<ZRDailyBonusItem>(true);
        Assert.Equal(new[] { "3", "4", "5", "6", "7", "8", "9" }, items.Select(i => i.day.text));
        Assert.Equal(new[] { true, true, true, false }, items.Take(4).Select(i => i.toggle.isOn));
        ZRPlayer.ChangeValue(P.Keys, -5);
        daily.Get();
        Assert.Equal(7, Param(P.Keys));
        Assert.Equal(6, PlayerPrefs.GetInt("Daily", 0));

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
        w.loginField.text = "ab";
        w.UpdateLogin();
        Assert.False(w.button.gameObject.activeSelf);
        Type(w, "Ace", "pw", false);
        Assert.True(w.button.gameObject.activeSelf);
        w.Show(false);

        Assert.Equal("Ace", PlayerPrefs.GetString("login", ""));
        Assert.Equal("", PlayerPrefs.GetString("password", "x"));
        Assert.Equal("Ace<color=#cccccc>[" + "lblRank01".Translate() + "]</color>", ZRPlayer.instance.login.text);

        w.Show(true);
        Type(w, "Ace", "pw", true);
        w.Show(false);
        Assert.Equal("pw", PlayerPrefs.GetString("password", ""));
    }
}
