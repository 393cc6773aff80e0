// StaffClass
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton holding the configured game data and the player's vehicle, task and VIP
/// account state. Awake fills the id-keyed dictionaries, and most static members go through
/// instance without a null check, so they need Awake to have run.
/// </summary>
public class ZRStaff : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this with the newest ZRStaff; on a hangar load, any ZRStaff that is not the
    /// one stored here destroys its own GameObject.
    /// </summary>
    public static ZRStaff instance;
    public List<ZRVehicleStaff> vehicles = new List<ZRVehicleStaff>();
    public List<ZRModuleStaff> modules = new List<ZRModuleStaff>();
    public List<ZRUpgradeStaff> upgrades = new List<ZRUpgradeStaff>();
    public List<ZRTask> quests = new List<ZRTask>();
    public List<ZRComplexityVisualSettings> complexityVisualSettings = new List<ZRComplexityVisualSettings>();
    public List<ZRPurchasableItem> purchasableItems = new List<ZRPurchasableItem>();
    public List<ZRAccount> accounts = new List<ZRAccount>();
    public List<ZRRank> ranks = new List<ZRRank>();
    public List<ZRColor> colors = new List<ZRColor>();
    public List<ZRCombo> combos = new List<ZRCombo>();
    public List<ZRDailyBonus> dailies = new List<ZRDailyBonus>();
    public List<RALNEZOMap> maps = new List<RALNEZOMap>();

    /// <summary>
    /// Rebuilt by TasksPrepare: keyed by task type, holding only enabled tasks whose act is -1 or
    /// the current act.
    /// </summary>
    public Dictionary<ZRTaskType, List<ZRTask>> qsts = new Dictionary<ZRTaskType, List<ZRTask>>();
    /// <summary>
    /// Filled in Awake; when two vehicles share an id, the first one in vehicles is kept.
    /// </summary>
    public Dictionary<int, ZRVehicleStaff> vehs = new Dictionary<int, ZRVehicleStaff>();
    public Dictionary<string, ZRPurchasableItem> pItems = new Dictionary<string, ZRPurchasableItem>();
    public Dictionary<int, ZRUpgradeStaff> upgs = new Dictionary<int, ZRUpgradeStaff>();
    /// <summary>
    /// compl, pItems and colorsById are filled with Add, so a duplicate complexity, uniId or color
    /// id in the lists throws in Awake.
    /// </summary>
    public Dictionary<ZRComplexity, ZRComplexityVisualSettings> compl = new Dictionary<ZRComplexity, ZRComplexityVisualSettings>();
    public Dictionary<int, ZRTask> questsById = new Dictionary<int, ZRTask>();
    public Dictionary<int, ZRColor> colorsById = new Dictionary<int, ZRColor>();
    public Dictionary<int, RALNEZOMap> mapsById = new Dictionary<int, RALNEZOMap>();


    public Text accountInfo;
    /// <summary>
    /// Index into accounts; 0 is the base account, and any other value is a VIP account with a
    /// running timer.
    /// </summary>
    int account
    {
        get;
        set;
    }
    /// <summary>
    /// ZRTimer.Now() value saved when the account last changed; AccountTimer subtracts it from the
    /// current time to get elapsed seconds.
    /// </summary>
    int accountDate
    {
        get;
        set;
    }

    ZRTask task;
    int time;
    ZRWindow openedWindow;

    /// <summary>
    /// Each event starts with an empty delegate, so raising it needs no null check even with no
    /// subscribers.
    /// </summary>
    public static event OnVehicleChoosenHandler OnVehicleChoosenEvent = delegate (int id)
    {
    };
    public static event OnNextActHandler OnNextActEvent = delegate ()
    {
    };
    public static event OnWindowOpenedHandler OnWindowOpenedEvent = delegate (ZRWindow window)
    {
    };

    [NonSerialized]
    public ZRVehicleStaff current = null;

    /// <summary>
    /// Set to the chosen vehicle id by SetVehicleId, so TasksPrepare filters tasks by that id.
    /// </summary>
    public int act = 0;

    /// <summary>
    /// -1 means no upgrade is being dragged; ZRUpgradesInfo.OnDrop reads it when a slot receives a
    /// drop.
    /// </summary>
    public int dragUpgradeId = -1;

    public Transform dragTransform;
    public Image dragImage;

    /// <summary>
    /// Any id other than -1 shows the drag image with that upgrade's icon, so such an id must be a
    /// key of upgs; -1 hides it.
    /// </summary>
    public static void SetDrag(int id)
    {
        instance.dragTransform.gameObject.SetActive(id != -1);
        if(id != -1)
        instance.dragImage.sprite = GetUpgradeById(id).icon;
        instance.dragUpgradeId = id;
    }

    public static void DragImageForCursor()
    {
        if (instance.dragImage == null)
            return;
        if (!instance.dragImage.gameObject.activeSelf)
            return;

       instance.dragTransform.position = Input.mousePosition;
    }

    /// <summary>
    /// instance is set first so the static helpers work, the saved account is restored before the
    /// lookups, and upgrades get Init only after every dictionary is filled, while vehicles and
    /// modules are initialized earlier.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
        CheckVersion();

        account = PlayerPrefs.GetInt("Account",0);
        accountDate = PlayerPrefs.GetInt("AccountDate", 0);
        // Passing the saved id writes nothing to PlayerPrefs; it only starts the timer or shows
        // the base label.
        SetAccount(account);

        for (int i = 0; i < maps.Count; i++)
        {
            if (mapsById.ContainsKey(maps[i].id))
                continue;

            mapsById.Add(maps[i].id, maps[i]);
        }

        for (int i = 0; i < vehicles.Count; i++)
        {
            vehicles[i].Init();
            // Init runs before the duplicate check, so a vehicle with a repeated id is still
            // initialized but not reachable through vehs.
            if (vehs.ContainsKey(vehicles[i].id))
                continue;

            vehs.Add(vehicles[i].id, vehicles[i]);
        }

        for (int i = 0; i < modules.Count; i++)
        {
            modules[i].Init();
        }

        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgs.ContainsKey(upgrades[i].id))
                continue;

            upgs.Add(upgrades[i].id, upgrades[i]);
        }

        for (int i = 0; i < complexityVisualSettings.Count; i++)
        {
            compl.Add(complexityVisualSettings[i].complexity, complexityVisualSettings[i]);
        }

        for (int i = 0; i < purchasableItems.Count; i++)
        {
            pItems.Add(purchasableItems[i].uniId, purchasableItems[i]);
        }

        for (int i = 0; i < upgrades.Count; i++)
        {
            upgrades[i].Init();
        }

        for (int i = 0; i < colors.Count; i++)
        {
            colorsById.Add(colors[i].id, colors[i]);
        }

        SetDrag(-1);
    }

    public static ZRColor GetColorById(int id)
    {
        if (!instance.colorsById.ContainsKey(id))
            return null;

        return instance.colorsById[id];
    }

    /// <summary>
    /// Treats id as an index into ranks; an id past the end logs the 1-based id against the count,
    /// e.g. id 5 with four ranks logs "Rank error: 6&gt;4", and returns a new ZRRank.
    /// </summary>
    public static ZRRank GetRankById(int id)
    {
        if (id > instance.ranks.Count-1)
        {
            Debug.Log("Rank error: " + (id+1) + ">" + instance.ranks.Count);
            return new ZRRank();
        }

        return instance.ranks[id];
    }

    public static ZRRank GetRank()
    {
        return GetRank(PlayerPrefs.GetInt(ZRUserParam.Battles.ToString(), 0));
    }

    /// <summary>
    /// Returns the rank of the last battles threshold at or below the count. With thresholds 0,
    /// 10, 50, 100, a count of 15 gives index 1.
    /// </summary>
    public static ZRRank GetRank(int battles)
    {
        if (instance == null)
            return null;

        // Stays null when ranks is empty or battles is below the first threshold; the early break
        // assumes thresholds are ascending.
        ZRRank rank = null;
        for (int i = 0; i < instance.ranks.Count; i++)
        {
            if (battles < instance.ranks[i].battles)
                break;
            rank = instance.ranks[i];
        }
        return rank;
    }

    IEnumerator AccountTimer()
    {
        while (account != 0)
        {
            time = ZRTimer.Now();
            int to = (accounts[account].time - (time - accountDate));
            if (to <= 0)
            {
                SetAccount(0);
                break;
            }
            // Example: 3700 seconds left gives minutes 61, hours 1, days 0; subtracting 60 leaves
            // 1 minute, so the label shows 1 hour 1 minute and the next check comes an hour later.
            int minutes = to / 60;
            int hours = to / 3600;
            int days = to / (3600 * 24);

            minutes = minutes - (days * 60 * 24 + hours * 60);

            if (accountInfo != null)
                accountInfo.text = "VIP: " + (days > 0 ? days + ZRExtensions.Translate("lblDay") : hours + ZRExtensions.Translate("lblHour") + minutes + ZRExtensions.Translate("lblMinute"));

            // Waits a day while more than one day remains, an hour while any whole hour remains,
            // otherwise a minute.
            int step = days > 1 ? 86400 : hours > 0 ? 3600 : 60;
            yield return new WaitForSeconds(step);
        }
    }

    /// <summary>
    /// Only a change of id saves the new account and restarts its clock at ZRTimer.Now(); a nonzero
    /// account then starts an AccountTimer, and 0 shows the base-account label.
    /// </summary>
    public void SetAccount(int id)
    {
        if (account != id)
        {
            account = id;
            PlayerPrefs.SetInt("Account", account);
            accountDate = ZRTimer.Now();
            PlayerPrefs.SetInt("AccountDate", accountDate);
        }

        if (account != 0)
            StartCoroutine(AccountTimer());
        else
        {
            if (accountInfo != null)
                accountInfo.text = ZRExtensions.Translate("lblBaseAccount");
        }
    }

    /// <summary>
    /// Escape closes the recorded window first; with none open it shows the statistics window
    /// outside the hangar and loader scenes and quits the application inside them.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (openedWindow != null)
            {
                ZRWindow window = openedWindow;
                openedWindow = null;
                window.Show(false);
            }
            else
            {
                if (Application.loadedLevelName != "lev_Hangar" && Application.loadedLevelName != "lev_Loader")
                    ShowStats();
                else
                    Application.Quit();
            }
        }
    }

    public void ShowStats()
    {
        ZRWindowNetStatistic.instance.Show(true);
    }

    public static void BuyVIPAccount(int id)
    {
        Debug.Log("BuyVIPAccount: " + id);
        instance.SetAccount(id);
    }

    public static ZRPurchasableItem GetPurchasableItem(string uniId)
    {
        if (!instance.pItems.ContainsKey(uniId))
            return null;

        return instance.pItems[uniId];
    }

    /// <summary>
    /// Returns the accounts entry at the current index, so the base account reads the first entry.
    /// </summary>
    public static ZRAccount GetAccount()
    {
        return instance.accounts[instance.account];
    }

    /// <summary>
    /// Does nothing before a ZRStaff exists; otherwise records the window for Escape handling and
    /// raises OnWindowOpenedEvent.
    /// </summary>
    public static void WindowOpened(ZRWindow window)
    {

        if (instance == null)
            return;

        instance.openedWindow = window;

        OnWindowOpenedEvent(window);
    }

    void CheckVersion()
    {
    }
	
    public static ZRTask GetTask()
    {
        return instance.task;
    }

    public static void SetTask(ZRTask task)
    {
        instance.task = task;
    }

    public static void TasksPrepare()
	{
        TasksPrepare(instance.act);
	}

    /// <summary>
    /// Awards with a multiplier of 1 only when the selected task exists and is Complete.
    /// </summary>
    public static void TaskAward()
    {
        if (GetTask() != null && GetTask().status == ZRTaskStatus.Complete)
            GetTask().Award(1f);
    }

    /// <summary>
    /// Disabled tasks are skipped entirely, tasks with act -1 go into every act, and each type list
    /// keeps the order of quests.
    /// </summary>
    public static void TasksPrepare(int act)
	{
        instance.qsts.Clear();
        for (int i = 0; i < instance.quests.Count; i++)
		{
            ZRTask task = instance.quests[i];
            if (!task.enabled)
                continue;

            if(!instance.questsById.ContainsKey(task.id))
                instance.questsById.Add(task.id, task);

            if (task.act != -1 && task.act != act)
                continue;

            if(!instance.qsts.ContainsKey(task.type))
                instance.qsts.Add(task.type, new List<ZRTask>());

            instance.qsts[task.type].Add(task);
        }
	}

    public static ZRTask GetNextTask(ZRTaskType type, ZRTask current)
    {
        if(!instance.qsts.ContainsKey(type))
            return null;

        return instance.qsts[type].GetNext(current);
    }

    void Start()
    {
        Debug.Log(ZRExtensions.SetFormating(name + " Start", "color:cyan"));
        SetVehicleId(PlayerPrefs.GetInt("Vehicle", 1));
        act = PlayerPrefs.GetInt("Vehicle", 1);

        if (cheatBild && Application.loadedLevelName == "lev_Hangar")
            ShowAds();

        Unibiller.Initialise();
    }

    /// <summary>
    /// Modes 0 and 1 only open the game-mode or map window; any other mode starts the selected
    /// task, and nothing happens unless a task is set and its Begin returns true.
    /// </summary>
    public void ToBattle(int mode)
    {
        Debug.Log("ToBattle");
        if (mode == 0)
        {
            ZRWindowGameModes.instance.Show(true);
            return;
        }
        if (mode == 1)
        {
            ZRWindowMap.instance.Show(true);
            return;
        }
        if (task == null || !task.Begin())
        {
            return;
        }

        // Tournaments always run in multiplayer: the connector prefab is loaded from Resources
        // when none exists, otherwise the existing one reconnects.
        if (task.type == ZRTaskType.Tournament)
        {
            mode = (int)ZRPlayerMode.Multiplayer;
            if(ZRConnector.instance == null)
                Instantiate(Resources.Load("System/Connector"));
            else
                ZRConnector.Connect();
        }

        SetMode((ZRPlayerMode)mode); 

        ZRScreenStory.Show(task);

        if (task.type != ZRTaskType.Tournament)
        {
            // Random.Range with int bounds excludes the upper bound, so the random id runs from 1
            // to levelCount - 1; either way the id must be a key of mapsById.
            int mapId = task.maps.Count > 0 ? task.maps.RandomIndex() : UnityEngine.Random.Range(1, Application.levelCount);
            Application.LoadLevel(mapsById[mapId].name);
        }

        if(task != null)
            ZRAnalytics.SendData(ZRAnalyticsEvent.Quest, ZRAnalyticsParam.Id, task.type.ToString(), 1);
    }

    /// <summary>
    /// The main weapon stores its id. Any other slot stores the id as abilityInstalled, and the
    /// model shows 1 for any positive id and 0 otherwise. The key must match the one ZRToggle
    /// reads, for example "Vehicle(2)_Module(Main)".
    /// </summary>
    public static void SetWeapon(int vehicleId, ZRBattleSlot slot, int weaponId)
    {
        ZRModelType modelType = ZRModelType.Weapon;
        int modelId = weaponId;

        if (slot == ZRBattleSlot.Main)
        {
            instance.current.mainWeaponId = weaponId;
        }
        else
        {
            instance.current.abilityInstalled = weaponId;
            modelId = weaponId > 0 ? 1 : 0;
            modelType = ZRModelType.Ability;
        }

        ZRModelDispatcher.SetModel(modelId.ToString(), modelType);

        string key = "Vehicle(" + vehicleId + ")_Module(" + slot + ")";
        PlayerPrefs.SetInt(key, weaponId);
    }

    int currentIndex = -1;

    /// <summary>
    /// Steps through vehicles by dir with wrap-around, skipping disabled ones; e.g. with four
    /// vehicles at index 3, dir 1 gives 4, which wraps to 0.
    /// </summary>
    public void SetNextVehicleid(int dir)
    {
        if (currentIndex == -1)
        {
            if (current == null)
            {
                currentIndex = 0;
            }
            else
            {
                currentIndex = vehicles.IndexOf(current);
            }
        }

        currentIndex += dir;
        if (currentIndex < 0)
            currentIndex = vehicles.Count-1;
        if (currentIndex > vehicles.Count - 1)
            currentIndex = 0;

        if(vehicles[currentIndex].enabled == false)
        {
            SetNextVehicleid(dir);
            return;
        }

        int id = vehicles[currentIndex].id;
        SetVehicleId(id);
    }

    /// <summary>
    /// Task lists are rebuilt before current switches; an id missing from vehs leaves current
    /// unchanged, yet the model and OnVehicleChoosenEvent still get the new id.
    /// </summary>
    public void SetVehicleId(int id)
	{
        PlayerPrefs.SetInt("Vehicle", id);
        act = id;
        TasksPrepare();

        SetCurrent(id);
        currentIndex = vehicles.IndexOf(current);
        ZRModelDispatcher.SetModel(id.ToString(), ZRModelType.Vehicle);
        OnVehicleChoosenEvent(id);
    }

    public static void SetWeapon(ZRBattleSlot slot, int weaponId)
    {
        int vehicleId = instance.current.id;
        SetWeapon(vehicleId, slot, weaponId);
    }

    public static void SetCurrent(int id)
    {
        if (instance.vehs.ContainsKey(id))
        {
            instance.current = instance.vehs[id];
            ZRVehicleInfo.Refresh(instance.current);
        }
    }

    public static ZRUpgradeStaff GetUpgradeById(int id)
    {
        if (!instance.upgs.ContainsKey(id))
            return null;

        return instance.upgs[id];
    }

    public static ZRVehicleStaff GetCurrentVehicle()
    {
        return instance.current;
    }

    public static List<ZRModuleStaff> GetModules()
    {
        return instance.modules;
    }

    /// <summary>
    /// Selects the vehicle, then unlocks and buys it through BuyByParam(-1), which charges nothing.
    /// </summary>
    public static void Buy(int vehicleId)
    {
        instance.SetVehicleId (vehicleId);
        instance.BuyByParam (-1);
    }

    /// <summary>
    /// -1 maps to ZRUserParam.None; only Expa and Money set a cost, so any other param unlocks and
    /// buys the current vehicle with no charge; otherwise both steps need ChangeValue to accept the
    /// deduction.
    /// </summary>
    public void BuyByParam(int par)
    {
        ZRUserParam param = ZRUserParam.None;
        if (par != -1)
            param = (ZRUserParam)par;

        int cost = -1;
        switch (param)
        {
            case ZRUserParam.Expa:
                cost = current.expaCost;
                break;
            case ZRUserParam.Money:
                cost = current.cost;
                break;
        }
        if (cost == -1 || ZRPlayer.ChangeValue(param, -cost))
        {
            ZRAnalytics.SendData(ZRAnalyticsEvent.Reserch, ZRAnalyticsParam.Vehicle, ((ZRVehicleSign)current.id).ToString(), 1);
            ZRAnalytics.SendData(ZRAnalyticsEvent.Buy, ZRAnalyticsParam.Vehicle, ((ZRVehicleSign)current.id).ToString(), 1);
            current.Unlock();
            current.Buy();
            ZRGameServices.CheckAchievement(0, 1, true);
        }
        ZRVehicleInfo.Refresh();
    }

    /// <summary>
    /// Advances the current vehicle one state per call: Locked spends expaCost to unlock, Unlocked
    /// spends cost to buy, other states only refresh the info panel.
    /// </summary>
    public void Buy(ZRUserParam param = ZRUserParam.None)
    {
        switch (current.state)
        {
            case ZRItemState.Locked:
				if (ZRPlayer.ChangeValue(ZRUserParam.Expa, -current.expaCost))
                {
                    ZRAnalytics.SendData(ZRAnalyticsEvent.Reserch, ZRAnalyticsParam.Vehicle, ((ZRVehicleSign)current.id).ToString(), 1);
                    current.Unlock ();
                }
			break;
            case ZRItemState.Unlocked:
                if (ZRPlayer.ChangeValue(ZRUserParam.Money, -current.cost))
                {
                    ZRAnalytics.SendData(ZRAnalyticsEvent.Buy, ZRAnalyticsParam.Vehicle, ((ZRVehicleSign)current.id).ToString(), 1);
                    current.Buy();
                    ZRGameServices.CheckAchievement(0, 1, true);
                }
                break;
        }
        ZRVehicleInfo.Refresh();
    }

    public void ShowLevelUp()
    {
        current.ShowLevelUp();
    }

    public void SetMode(ZRPlayerMode mode)
    {
        PlayerPrefs.SetInt("Mode", (int)mode);
    }

    /// <summary>
    /// Uses mainWeaponId as a position in modules and adds a tenth of delta, truncated: delta 25
    /// gives 2, delta 9 gives 0.
    /// </summary>
    public static void ExpaWeapon(int delta)
    {
        instance.modules[instance.current.mainWeaponId].ChangeExpa((int)(delta * 0.1f));
        ZRMainWeapons.Refresh();
    }

    /// <summary>
    /// Created only by InitAds; TapJoyAds, ShowTapJoy and ShowAds need InitAds to have run first.
    /// </summary>
    RALNEZOAds ads;

    public static void TapJoyAds(string placement)
    {
        instance.ads.TapJoyAds(placement);
    }

    public static void ShowTapJoy(string placement)
    {
        instance.ads.ShowTapJoy(placement);
    }

    public void InitAds()
    {
        if (ads == null)
            ads = gameObject.AddComponent<RALNEZOAds>();

        ads.InitAds();
    }

    /// <summary>
    /// On each hangar load, ads are shown when cheatBild is set, and a ZRStaff that is not instance
    /// destroys its GameObject.
    /// </summary>
    void OnLevelWasLoaded(int id)
    {
        Debug.Log("OnLevelWasLoaded " + id);
        if (Application.loadedLevelName == "lev_Hangar")
        {
            if (cheatBild)
                ShowAds();
            if (instance != this)
                Destroy(this.gameObject);
        }
    }

    public static void ShowAds(string placement = "Level_Up")
    {
        instance.ads.ShowAds(placement);
    }

    public bool cheatBild;

    public static void LevelUpFaster(int cost)
    {
        if (ZRPlayer.ChangeValue(ZRUserParam.Money, -cost))
            instance.current.LevelUp();
    }
}
