/*
 * Exercises the hangar's meta-game through xUnit facts: player values and ranks, the missions map
 * and its key grants, going to battle, crediting a battle result, the VIP account, the store, the
 * tutorial, voting, the rate prompt, localisation, game-service reports, window stacking and the
 * camera. Every fact starts with Scenes.Start(). It then drives the scene through public calls,
 * simulated input and Host.Frame() ticks, and asserts on PlayerPrefs, UI text and singleton
 * instances. Analytics are checked by capturing log output through Log. Game-service reports are
 * checked by reading the scores and progress recorded on the active PlayGamesPlatform.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HangarMetaTests
{
    /// <summary>
    /// Social.Active is cast, so this throws InvalidCastException if another platform is active.
    /// The facts read its scores and progress dictionaries to see what was reported.
    /// </summary>
    static PlayGamesPlatform Services { get { return (PlayGamesPlatform)Social.Active; } }

    // Runs an action with the log echoed and returns what it wrote (analytics are log lines).
    static string Log(Action action)
    {
        // The old writer is kept so the finally block can restore it. Without the restore, later
        // facts would keep writing into this StringWriter with echo left on, even after the action
        // throws.
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        Debug.echo = true;
        try { action(); }
        finally { Debug.echo = false; Console.SetOut(old); }
        return w.ToString();
    }

    /// <summary>
    /// Looks up a quest by id. The facts use id 10 as the survival task and id 11 as the tournament
    /// task.
    /// </summary>
    static ZRTask Quest(int id) { return ZRStaff.instance.quests.Find(q => q.id == id); }

    [Fact]
    public void PlayerValuesClampRefuseAndRedrawTheRank()
    {
        Scenes.Start();
        // Adding 50 keys is accepted, but the total is clamped to the Keys maximum instead of
        // passing it.
        Assert.True(ZRPlayer.ChangeValue(ZRUserParam.Keys, 50));
        Assert.Equal(ZRUserParam.Keys.Max(), ZRPlayer.GetParam(ZRUserParam.Keys));

        int money = ZRPlayer.GetParam(ZRUserParam.Money);
        // Spending 30 more than the player holds is refused as a whole. Money stays unchanged and
        // the resources window shows the 30 that are missing.
        Assert.False(ZRPlayer.ChangeValue(ZRUserParam.Money, -(money + 30)));
        Assert.Equal(money, ZRPlayer.GetParam(ZRUserParam.Money));
        Assert.Equal("30", ZRWindowResourcesInfo.instance.value.text);

        // Six battles lift the player from the first rank to the second, and the login label is
        // redrawn with that rank's colour hex and translated name.
        ZRPlayer.ChangeValue(ZRUserParam.Battles, 6);
        ZRRank rank = ZRStaff.instance.ranks[1];
        Assert.Contains(rank.color.ToHex(), ZRPlayer.instance.login.text);
        Assert.Contains(rank.name.Translate(), ZRPlayer.instance.login.text);
        // GetRank maps a battle count to the rank whose threshold it has reached: 0 gives the
        // first rank, 5 already the second, 999999 the fifth, 1500000 the sixth and 2000000 the
        // seventh.
        Assert.Same(ZRStaff.instance.ranks[0], ZRStaff.GetRank(0));
        Assert.Same(ZRStaff.instance.ranks[1], ZRStaff.GetRank(5));
        Assert.Same(ZRStaff.instance.ranks[4], ZRStaff.GetRank(999999));
        Assert.Same(ZRStaff.instance.ranks[5], ZRStaff.GetRank(1500000));
        Assert.Same(ZRStaff.instance.ranks[6], ZRStaff.GetRank(2000000));
    }

    /// <summary>
    /// Current experience of the module that is the current vehicle's main weapon. It is read
    /// before and after the result closes to measure the weapon's share of the award.
    /// </summary>
    static float Weapon() { return ZRStaff.instance.modules[ZRStaff.GetCurrentVehicle().mainWeaponId].expa.experience.current; }

    [Fact]
    public void MissionsMapChoosesMainEventAndTournamentTasksAndStartsOne()
    {
        Scenes.Start();
        ZRPlayer.ChangeValue(ZRUserParam.Keys, -5);
        // Keys are lowered first so that the map's later key grant can be seen. ToBattle(1) opens
        // the missions map.
        ZRStaff.instance.ToBattle(1);
        ZRWindowMap map = ZRWindowMap.instance;
        Assert.True(map.gameObject.activeSelf);
        Assert.Equal(1, ZRStaff.GetCurrentVehicle().id);
        Assert.Equal(ZRItemState.Bought, ZRStaff.GetCurrentVehicle().state); // the player's own vehicle
        // Each non-event point already holds a task of its own type. Event points get tasks only
        // once the events timer runs out, further down.
        foreach (ZRTaskMapPoint p in map.points)
            if (p.type != ZRTaskType.Event) Assert.Equal(p.type, p.GetTask().type);
        // The tournament point starts out chosen.
        Assert.Same(Quest(11), ZRStaff.GetTask());
        Assert.Equal("Task_11_Name".Translate(), map.title.text);
        // Every vehicle the arrows reach (2, 3, back to 1) opens the map on its act's main tasks.
        for (int i = 0; i < 3; i++)
        {
            ZRStaff.instance.SetNextVehicleid(1);
            map.Show(true);
            // The first point's task act equals the vehicle id, so vehicles 1, 2 and 3 open acts
            // 1, 2 and 3.
            Assert.Equal(ZRStaff.GetCurrentVehicle().id, map.points[0].GetTask().act);
        }
        // The acts are one choice: Act1 tapped on the bought Truck's map shows act 1 (the Jeep's);
        // arrowed back to the Truck, the map opens on act 2 again.
        ZRStaff.Buy(2);
        map.Show(true);
        map.acts[0].toggle.isOn = true;
        Assert.Equal(1, map.points[0].GetTask().act);
        ZRStaff.instance.SetNextVehicleid(1);
        map.Show(true);
        Assert.Equal(2, map.points[0].GetTask().act);

        Host.Frame();
        // Events timer run out: every event point gets a task; keys granted per interval.
        Assert.Equal(3, map.events.Count);
        Assert.All(map.events, e => Assert.True(e.busy));
        Assert.Equal(10, ZRPlayer.GetParam(ZRUserParam.Keys));

        foreach (ZRTaskMapPoint chosen in new[] { map.points[0], map.events[0], map.points[3] })
        {
            // Turning exactly one toggle on imitates a tap. The chosen point's task becomes the
            // staff's current task, and the title and money follow it. The completed marker shows
            // only for main tasks.
            foreach (ZRTaskMapPoint p in map.points) p.toggle.isOn = p == chosen;
            Assert.Same(chosen.GetTask(), ZRStaff.GetTask());
            Assert.Equal(chosen.GetTask().name.Translate(), map.title.text);
            Assert.Equal(chosen.GetTask().money.ToString(), map.money.text);
            Assert.Equal(chosen.type == ZRTaskType.Main, map.completed.gameObject.activeSelf);
        }
        ZRStaff.instance.ToBattle(2);
        // Joining a room takes several frames. The loop waits up to 20 of them, then the room name
        // must start with SBattle.
        for (int i = 0; i < 20 && PhotonNetwork.room == null; i++) Host.Frame();
        Assert.StartsWith("SBattle", PhotonNetwork.room.name);
    }

    [Fact]
    public void MapGrantsAKeyPerIntervalSinceTheLastGrant()
    {
        Scenes.Start();
        // The last key grant is set 250 seconds back. When the map opens, keys rise from 5 under
        // the maximum to 3 under, so those 250 seconds earned two keys.
        PlayerPrefs.SetInt("DateKeys", ZRTimer.Now() - 250);
        Application.LoadLevel("lev_Hangar");
        Host.Frame();
        Host.Frame();
        ZRPlayer.ChangeValue(ZRUserParam.Keys, -5);
        ZRStaff.instance.ToBattle(1);
        Host.Frame();
        Assert.Equal(ZRUserParam.Keys.Max() - 3, ZRPlayer.GetParam(ZRUserParam.Keys));
    }

    [Fact]
    public void ToBattleOpensWindowsOrPaysKeysAndLoadsTheMap()
    {
        Scenes.Start();
        // Mode 0 opens the game-modes window and mode 1 the missions map, without paying anything.
        ZRStaff.instance.ToBattle(0);
        Assert.True(ZRWindowGameModes.instance.gameObject.activeSelf);
        ZRStaff.instance.ToBattle(1);
        Assert.True(ZRWindowMap.instance.gameObject.activeSelf);

        ZRTask survival = Quest(10);
        ZRStaff.SetTask(survival);
        // After ten keys are taken away, ToBattle(2) does not start and no Mode is saved.
        ZRPlayer.ChangeValue(ZRUserParam.Keys, -10);
        ZRStaff.instance.ToBattle(2);
        Assert.Equal(-1, PlayerPrefs.GetInt("Mode", -1));
        // With keys given back, the battle costs one key (10 to 9). It appends a Time condition to
        // the survival task, and the map level loads on the next frame.
        ZRPlayer.ChangeValue(ZRUserParam.Keys, 10);
        int conditions = survival.conditions.Count;
        ZRStaff.instance.ToBattle(2);
        Assert.Equal(9, ZRPlayer.GetParam(ZRUserParam.Keys));
        Assert.Equal(conditions + 1, survival.conditions.Count);
        Assert.Equal(ZRStatisticParam.Time, survival.conditions[conditions].param);
        Host.Frame();
        Assert.Equal("lev_Map1", Application.loadedLevelName);
    }

    [Fact]
    public void BattleResultOpensInTheHangarAndCreditsOnClose()
    {
        Scenes.Start();
        // The hangar load is staged as if a battle had just ended: a completed task, plus a
        // statistic delta of 3 frags and 120 damage. The load then opens the result window.
        ZRTask task = Quest(1);
        task.status = ZRTaskStatus.Complete;
        UnityEngine.Object.Instantiate(Resources.Load("System/Statistic"));
        ZRStatisticSystem delta = new ZRStatisticSystem();
        delta.parameters[ZRStatisticParam.Frags] = 3;
        delta.parameters[ZRStatisticParam.Damage] = 120;
        ZRStatistic.ChangeStatistic(delta);
        ZRStatistic.SetTask(task);
        // Money and expa are read before loading, so the credit given on close can be measured as
        // a difference.
        int money = ZRPlayer.GetParam(ZRUserParam.Money), expa = ZRPlayer.GetParam(ZRUserParam.Expa);
        Application.LoadLevel("lev_Hangar");
        Host.Frame();
        Host.Frame();

        ZRWindowResult result = ZRWindowResult.instance;
        Assert.True(result.gameObject.activeSelf);
        Assert.NotEqual(Vector3.zero, ZRWindowCredits.instance.transform.localPosition); // only the result is shown
        Assert.Equal("3", result.frags.text);
        int award = int.Parse(result.money.text), expaAward = int.Parse(result.expa.text);
        float weapon = Weapon();

        // Escape closes the result, and closing is what credits the shown money and expa and
        // counts the battle. It also gives the main weapon a truncated tenth of the expa award: an
        // award of 57 adds 5.
        Input.SetKeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.False(result.gameObject.activeSelf);
        Assert.Equal(money + award, ZRPlayer.GetParam(ZRUserParam.Money));
        Assert.Equal(expa + expaAward, ZRPlayer.GetParam(ZRUserParam.Expa));
        Assert.Equal(1, ZRPlayer.GetParam(ZRUserParam.Battles));
        Assert.Equal(weapon + (int)(expaAward * 0.1f), Weapon());
        int id = ZRStaff.GetCurrentVehicle().mainWeaponId;
        // The weapon bar in the main-weapons panel is redrawn to the module's experience percent.
        Assert.NotEqual(0f, ZRMainWeapons.instance.weaponsInfo[id].expa.fillAmount);
        Assert.Equal(ZRStaff.instance.modules[id].expa.experience.percent, ZRMainWeapons.instance.weaponsInfo[id].expa.fillAmount);
        result.Show(false); // closed once more: nothing more is credited
        Assert.Equal(money + award, ZRPlayer.GetParam(ZRUserParam.Money));
        Assert.Equal(1, ZRPlayer.GetParam(ZRUserParam.Battles));
        // The finished task and the frags also reported progress to the hunter and campaign
        // achievements.
        Assert.True(Services.progress.ContainsKey("ach_hunter"));
        Assert.True(Services.progress.ContainsKey("ach_campaign"));

        ZRWindowResult.Show(new ZRStatisticSystem(), null); // a result with no task shows too
        Assert.True(result.gameObject.activeSelf);
    }

    [Fact]
    public void VipAccountMultipliesResultsAndExpires()
    {
        Scenes.Start();
        // Buying one VIP period shows 30 days in the account label.
        ZRStaff.BuyVIPAccount(1);
        Assert.StartsWith("VIP: 30", ZRStaff.instance.accountInfo.text);

        ZRWindowResult.Show(new ZRStatisticSystem(), Quest(1));
        int shown = int.Parse(ZRWindowResult.instance.money.text);
        // The premium line is the shown money times 1.5, truncated: 101 shown gives 151.
        Assert.Equal(((int)(shown * 1.5f)).ToString(), ZRWindowResult.instance.premiumMoney.text);

        // Bought 24.5 days ago, 5 days are left; bought 40 days ago, the next hangar returns the base account.
        PlayerPrefs.SetInt("AccountDate", ZRTimer.Now() - 24 * 86400 - 43200);
        Host.Reset(true); // an app restart
        Application.LoadLevel("lev_Hangar");
        Host.Frame();
        // 30 days minus 24.5 elapsed leaves 5.5, shown as 5 followed by the day label.
        Assert.StartsWith("VIP: 5" + "lblDay".Translate(), ZRStaff.instance.accountInfo.text);
        PlayerPrefs.SetInt("AccountDate", ZRTimer.Now() - 40 * 86400);
        Application.LoadLevel("lev_Hangar");
        Host.Frame();
        // Past the period the stored Account drops to 0 and the account type is no longer VIP.
        Assert.Equal(0, PlayerPrefs.GetInt("Account", -1));
        Assert.NotEqual(ZRAccountType.VIP, ZRStaff.GetAccount().type);
    }

    [Fact]
    public void StoreListsOffersAndCreditsOnlyCompletedPurchases()
    {
        Scenes.Start();
        ZRWindowStore store = ZRWindowStore.instance;
        store.Show(true);
        // The store lists one extra item ahead of the billing catalogue: the free offer at index
        // 0, then the purchasable items.
        Assert.Equal(1 + Unibiller.AllPurchasableItems.Length, store.itemsStore.Count);

        int money = ZRPlayer.GetParam(ZRUserParam.Money);
        // Buying only starts a purchase. Money is credited when the billing side reports it
        // complete, adding 10000 for money_10000.
        store.itemsStore[1].Buy();
        Assert.Contains("money_10000", Unibiller.pendingPurchases);
        Assert.Equal(money, ZRPlayer.GetParam(ZRUserParam.Money));
        Unibiller.CompletePurchase("money_10000");
        Assert.Equal(money + 10000, ZRPlayer.GetParam(ZRUserParam.Money));

        // The ads stand-in has no video ready, so the free offer only asks again.
        Assert.Contains("Get_Free: no content", Log(store.itemsStore[0].Buy));
    }

    [Fact]
    public void TutorialStagesRunOneAtATimeInOrder()
    {
        Scenes.Start();
        ZRWindowTutorial w = ZRWindowTutorial.instance;
        Button ok = w.variants[0].GetComponent<Button>();
        Assert.False(w.gameObject.activeSelf);

        // Closing the credits begins the first stage; the highlighted button is lifted over the window.
        ZRWindowCredits.instance.Show(false);
        Assert.True(w.gameObject.activeSelf);
        Assert.Equal("Tutorial_01".Translate(), w.text.text);
        // While a stage runs, the highlighted OK button is reparented beside the window and holds
        // one child. After the tap it returns under the window with no child.
        Assert.Same(w.transform.parent, ok.transform.parent);
        Assert.Equal(1, ok.transform.childCount);
        Assert.False(ZRTutorialSystem.Check(1));

        ok.onClick.Invoke();
        Host.Frame();
        Assert.Same(w.transform, ok.transform.parent);
        Assert.Equal(0, ok.transform.childCount);
        // Each finished stage is stored as Tutorial_N = 1, and the window moves on to the next
        // stage's text.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_0", 0));
        Assert.True(w.gameObject.activeSelf);
        Assert.Equal("Tutorial_02".Translate(), w.text.text);

        ok.onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_1", 0));
        // After the second stage the window closes and the tutorial system is no longer running.
        Assert.False(w.gameObject.activeSelf);
        Assert.False(ZRTutorialSystem.instance.begun);
    }

    [Fact]
    public void VotingSavesTheAnswerOnce()
    {
        Scenes.Start();
        ZRWindowVoting w = Scenes.canvas.GetComponentsInChildren<ZRWindowVoting>(true)[0];
        Button poll = GameObject.Find("Poll").GetComponent<Button>();
        Assert.False(w.gameObject.activeSelf);
        // Show(1) on its own leaves the window closed. Only the Poll button opens it.
        w.Show(1);
        Assert.False(w.gameObject.activeSelf);
        poll.onClick.Invoke();
        Assert.True(w.gameObject.activeSelf);
        Host.Frame();
        // The poll has two answers, so the third variant row stays inactive.
        Assert.Equal(2, w.GetComponentsInChildren<ZRUIVoteVariant>().Length); // the third row is hidden
        Assert.Equal(new[] { "A new vehicle?", "Should the next update bring a new vehicle?", "Yes", "No" },
            new[] { w.title.text, w.description.text, w.variantsUI[0].title.text, w.variantsUI[1].title.text });
        // The taps are Yes on, No on, then No again. The result shows that choosing one answer
        // turns the other off, and tapping the chosen answer again does not clear it.
        foreach (int i in new[] { 0, 1, 1 }) w.variantsUI[i].toggle.isOn = !w.variantsUI[i].toggle.isOn; // taps
        Assert.True(!w.variantsUI[0].toggle.isOn && w.variantsUI[1].toggle.isOn);
        Assert.True(w.voteButton.gameObject.activeSelf);
        string log = Log(w.Vote);
        // Vote logs the poll key, the answer key and a count of 1. It stores answer index 1 in
        // Poll_1 and closes, and after that the Poll button no longer opens the window.
        Assert.Contains("Voting, Poll_1, Poll_1_No, 1", log);
        Assert.Equal(1, PlayerPrefs.GetInt("Poll_1", -1));
        Assert.False(w.gameObject.activeSelf);
        poll.onClick.Invoke();
        Assert.False(w.gameObject.activeSelf);
    }

    [Fact]
    public void RatePromptWaitsForBattlesAndItsTimer()
    {
        Scenes.Start();
        ZRWindowRate rate = ZRWindowRate.instance;
        // Check shows the prompt only after the player has fought rate.battles battles.
        ZRWindowRate.Check();
        Assert.False(rate.gameObject.activeSelf);
        ZRPlayer.ChangeValue(ZRUserParam.Battles, rate.battles);
        ZRWindowRate.Check();
        Assert.True(rate.gameObject.activeSelf);
        // NotRate hides the prompt and starts its timer. Check stays silent until that timer
        // completes.
        rate.NotRate();
        ZRWindowRate.Check();
        Assert.False(rate.gameObject.activeSelf);

        rate.timer.Complete();
        ZRWindowRate.Check();
        // Rate stores Rated = 1 and opens the rate URL, after which Check no longer shows the
        // prompt.
        rate.Rate();
        Assert.Equal(1, PlayerPrefs.GetInt("Rated", 0));
        Assert.Contains(rate.URL, Application.openedURLs);
        ZRWindowRate.Check();
        Assert.False(rate.gameObject.activeSelf);
    }

    [Fact]
    public void LocalizationUsesTheSystemLanguageWithEnglishFallback()
    {
        Scenes.Start();
        // Keys are looked up in the current language's table. An unknown key comes back unchanged.
        Assert.Equal("Tuning", "LevelUp_Settings_Text".Translate());
        Assert.Equal("No_Such_Key", "No_Such_Key".Translate());

        Text label = Scenes.Place<Text>("Label", Scenes.canvas);
        label.text = "LevelUp_Settings_Text";
        // Respawning the localisation object reads Application.systemLanguage again and rewrites
        // labels whose text is a key.
        Application.systemLanguage = SystemLanguage.Russian;
        Resources.Spawn("Scene/Localization");
        Assert.Equal("Тюнинг", label.text);

        // A language with no table falls back to English.
        Application.systemLanguage = SystemLanguage.French;
        Resources.Spawn("Scene/Localization");
        Assert.Equal("Tuning", "LevelUp_Settings_Text".Translate());
    }

    [Fact]
    public void GameServicesReportScoresAndAchievements()
    {
        Scenes.Start();
        // SendScore accumulates: 10 then 15 leave 25 under score_damage. With the third argument
        // true, the value goes to the per-battle board instead.
        for (int i = 10; i < 20; i += 5) ZRGameServices.SendScore(ZRScore.Damage, i);
        Assert.Equal(25, Services.scores["score_damage"]);
        ZRGameServices.SendScore(ZRScore.Damage, 7, true);
        Assert.Equal(7, Services.scores["score_damage_battle"]);

        // CheckAchievement stores the running count in Achievement_2 and reports it scaled by ten
        // here. A count of 5 gives 50, and 2 more make 7, reported as 70.
        ZRGameServices.CheckAchievement(2, 5, true);
        Assert.Equal(50, Services.progress["ach_hunter"]);
        Assert.Equal(5, PlayerPrefs.GetInt("Achievement_2", 0));
        ZRGameServices.CheckAchievement(2, 2, false);
        Assert.Equal(70, Services.progress["ach_hunter"]); // the total, not the step

        // Achievement 0 is reported once. After the recorded progress is cleared, a second check
        // sends nothing.
        ZRGameServices.CheckAchievement(0, 1, true);
        Services.progress.Clear();
        ZRGameServices.CheckAchievement(0, 1, true);
        Assert.Empty(Services.progress);
    }

    [Fact]
    public void WindowsReplaceEachOtherAndEscapeClosesOrQuits()
    {
        Scenes.Start();
        Assert.False(ZRWindowInfo.instance.gameObject.activeSelf);
        // Info shows its text over a darkness overlay. Opening the rate window replaces it instead
        // of stacking on top.
        ZRWindowInfo.Show("Hello");
        Assert.Equal("Hello", ZRWindowInfo.instance.text.text);
        Assert.True(ZRWindowInfo.instance.gameObject.activeSelf);
        GameObject darkness = ZRWindowInfo.instance.darkness;
        Assert.True(darkness.activeSelf);
        ZRWindowRate.instance.Show(true);
        Assert.False(ZRWindowInfo.instance.gameObject.activeSelf);

        // The first Escape closes the open window and its darkness. A second Escape, with nothing
        // open, asks the application to quit.
        Input.SetKeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.False(ZRWindowRate.instance.gameObject.activeSelf);
        Assert.False(darkness.activeSelf);
        Input.SetKeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void OtherGameButtonOpensItsAddress()
    {
        Scenes.Start();
        ZROtherGameButton button = UnityEngine.Object.FindObjectOfType<ZROtherGameButton>();
        // The tap opens exactly the button's URL and logs a URL event with the game id and a count
        // of 1.
        string log = Log(button.GetComponent<Button>().onClick.Invoke);
        Assert.Equal(new[] { button.URL }, Application.openedURLs.ToArray());
        Assert.Contains("URL, Id, " + button.game + ", 1", log);
    }

    [Fact]
    public void CameraTurnsWithDragAndSliderMovesAlongItsAxis()
    {
        Scenes.Start();
        ZRCameraStaff cam = UnityEngine.Object.FindObjectOfType<ZRCameraStaff>();
        // A one-frame touch drag of 10 turns the camera by 10 × speed × deltaTime. A mouse axis of
        // 4 then adds to that turn, giving 14 × speed × deltaTime.
        Input.SetTouches(new Touch { deltaPosition = new Vector2(10, 0) });
        Host.Frame();
        Input.SetTouches();
        Assert.Equal(10 * cam.speed * Host.deltaTime, cam.transform.eulerAngles.y, 3);
        Input.SetMouse(true, Vector3.zero);
        Input.SetAxis("Mouse X", 4);
        Host.Frame();
        Assert.Equal(14 * cam.speed * Host.deltaTime, cam.transform.eulerAngles.y, 3);

        ZRSlider slider = UnityEngine.Object.FindObjectOfType<ZRSlider>();
        Input.SetAxis("Mouse Y", 3);
        // Dragging the slider with Mouse Y at 3 moves it to y 6 along its axis, twice the axis
        // value here.
        slider.GetComponent<UnityEngine.EventSystems.EventTrigger>().OnDrag(null);
        Assert.Equal(new Vector3(0, 6, 0), slider.transform.position);
    }
}
