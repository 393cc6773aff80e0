// The host's part: builds the scenes the game's code expects (scenes are not files here).
// Objects carry only what the code reads; engine-typed fields left empty get blank children.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    public static Transform canvas;

    /// <summary>
    /// Starts the game from a clean host: the scene list, the scene builder, then the hangar.
    /// </summary>
    public static void Start(string first = "lev_Hangar")
    {
        Host.Reset();
        PhotonNetwork.Reset();
        Host.levels = new System.Collections.Generic.List<string> { "lev_Loader", "lev_Hangar", "lev_Map1", "lev_Map2" };
        Host.buildScene = Build;
        // The project's script execution order: the slot rows collect their toggles before the hangar refreshes them.
        Host.startOrder = new System.Collections.Generic.List<Type> { typeof(ZRUpgradesInfo) };
        Application.LoadLevel(first);
        Host.Frame();
        Host.Frame();
    }

    public static void Build(string name)
    {
        Canvas();
        // Staff, localization and game services keep themselves across loads; the hangar holds them.
        // Localization comes first: Staff's Awake translates the account label.
        if (name == "lev_Hangar") Data("Localization", "Staff", "GameServices");
        Data("Effects", "Modules", "References", "Buffs", "Sounds");
        if (name == "lev_Hangar") Hangar();
        else if (name != "lev_Loader") Map(name);
    }

    /// <summary>
    /// Creates an inactive object, adds T, fills its empty engine-typed fields, then activates it
    /// (Awake runs then, with the fields in place).
    /// </summary>
    public static T Place<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent is RectTransform) go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        T c = go.AddComponent<T>();
        Fill(c);
        go.SetActive(true);
        return c;
    }

    public static void Fill(Component c)
    {
        Assembly engine = typeof(GameObject).Assembly;
        for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (f.IsDefined(typeof(NonSerializedAttribute)) || ft.Assembly != engine) continue;
                if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                if ((f.GetValue(c) as UnityEngine.Object) != null) continue;
                GameObject child = new GameObject(f.Name);
                if (c.transform is RectTransform) child.AddComponent<RectTransform>();
                child.transform.SetParent(c.transform, false);
                f.SetValue(c, ft == typeof(GameObject) ? child : ft == typeof(Transform) ? child.transform : (object)Add(child, ft));
            }
    }

    static Component Add(GameObject go, Type t)
    {
        return (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(t).Invoke(go, null);
    }

    static void Canvas()
    {
        canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
        Place<Image>("Darkness", canvas).gameObject.SetActive(false);
    }

    /// <summary>
    /// The data objects every scene holds, placed from Resources.
    /// </summary>
    static void Data(params string[] names)
    {
        foreach (string d in names)
            Resources.Spawn("Scene/" + d);
    }

    /// <summary>
    /// Places a hangar part whose rows are data in Resources/Hangar/name (stored inactive), fills the
    /// parts' empty engine-typed fields, then activates it (Awake runs then).
    /// </summary>
    static T Part<T>(string name, Transform parent) where T : Component
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Hangar/" + name));
        go.name = name;
        go.transform.SetParent(parent, false);
        foreach (Component c in go.GetComponentsInChildren<Component>(true)) Fill(c);
        go.SetActive(true);
        return go.GetComponent<T>();
    }

    // What a scene wires in the editor: a toggle calls its row's method (and is one of a group's radio choices).
    static void OnToggle(Component row, UnityEngine.Events.UnityAction call, ToggleGroup group = null)
    {
        row.GetComponent<Toggle>().group = group;
        row.GetComponent<Toggle>().onValueChanged.AddListener(on => call());
    }

    static void Hangar()
    {
        Place<ZRScreenStory>("Story", canvas);
        Place<ZRPlayer>("Player", canvas);
        ZRVehicleInfo info = Place<ZRVehicleInfo>("VehicleInfo", canvas);
        info.lockerUpgrade = Place<ZRLockerUpgrade>("LockerUpgrade", info.transform);
        info.settingsInfo = Place<ZRSettingsInfo>("SettingsInfo", info.transform);
        info.upgradesInfo = Part<ZRUpgradesInfo>("UpgradesInfo", info.transform);
        foreach (ZRUIUpgradeSlot s in info.upgradesInfo.GetComponentsInChildren<ZRUIUpgradeSlot>())
        {
            int i = s.index;
            OnToggle(s, () => info.upgradesInfo.SetUpgrade(i));
        }
        info.mainWeapons = Part<ZRMainWeapons>("MainWeapons", info.transform);
        info.ability = Place<ZRAbilityButton>("Ability", info.transform);
        OnToggle(info.ability.toggle, info.ability.Change);
        info.ability.toggle.gameObject.AddComponent<ZRToggle>().slot = ZRBattleSlot.Unique;
        info.buyCredits.AddComponent<Button>();
        Data("Models");
        Place<ZRWindowInfo>("WindowInfo", canvas).gameObject.SetActive(false);
        Place<ZRWindowResourcesInfo>("WindowResourcesInfo", canvas);
        ZRWindowResult result = Place<ZRWindowResult>("WindowResult", canvas);
        result.combos = new ZRComboHangar[4];
        for (int i = 0; i < 4; i++) { result.combos[i] = Place<ZRComboHangar>("Combo" + i, result.transform); result.combos[i].id = i; }
        Place<ZRWindowGameModes>("WindowGameModes", canvas);
        ZRWindowMap map = Part<ZRWindowMap>("WindowMap", canvas);
        foreach (ZRTaskMapPoint p in map.GetComponentsInChildren<ZRTaskMapPoint>(true)) OnToggle(p, p.Select);
        ToggleGroup acts = map.actSslider.gameObject.AddComponent<ToggleGroup>();
        acts.allowSwitchOff = true; // Load turns the other acts off itself
        foreach (ZRActButton a in map.GetComponentsInChildren<ZRActButton>(true)) OnToggle(a, a.Send, acts);
        foreach (ZRUILevelUpWay w in Part<ZRWindowLevelUp>("WindowLevelUp", canvas).ways) OnToggle(w, w.Choose);
        ZRWindowUpgradesStore store = Part<ZRWindowUpgradesStore>("WindowUpgradesStore", canvas);
        foreach (ZRUpgradeStore u in store.GetComponentsInChildren<ZRUpgradeStore>(true)) OnToggle(u, u.Choose);
        Place<ZRWindowUpgrade>("WindowUpgrade", canvas);
        Part<ZRWindowPaint>("WindowPaint", canvas);
        Part<ZRWindowDailyBonus>("WindowDailyBonus", canvas).gameObject.SetActive(false);
        // Active so its Start runs, off the screen until it is shown.
        Place<ZRWindowCredits>("WindowCredits", canvas).transform.localPosition = new Vector3(0, 5000, 0);
        Place<ZRWindowLogin>("WindowLogin", canvas);
        Place<ZRWindowStore>("WindowStore", canvas).itemStorePrefab = (GameObject)Resources.Load("UI/UIStoreItem");
        Part<ZRTutorialSystem>("Tutorial", canvas);
        ZRWindowTutorial.instance.gameObject.SetActive(false);
        ZRWindowVoting voting = Part<ZRWindowVoting>("WindowVoting", canvas);
        ToggleGroup variants = voting.gameObject.AddComponent<ToggleGroup>();
        foreach (ZRUIVoteVariant v in voting.variantsUI) OnToggle(v, v.Choose, variants);
        voting.gameObject.SetActive(false);
        Place<Button>("Poll", canvas).onClick.AddListener(() => voting.Show(0));
        Place<ZRWindowRate>("WindowRate", canvas);
        Place<ZRWindowNetStatistic>("WindowNetStatistic", canvas);
        ZRToggle weapons = Part<ZRToggle>("MainWeaponToggle", canvas);
        Toggle[] t = weapons.GetComponentsInChildren<Toggle>(true);
        ToggleGroup group = weapons.gameObject.AddComponent<ToggleGroup>();
        for (int i = 0; i < t.Length; i++)
        {
            int k = i;
            OnToggle(t[i], () => weapons.SetSlot(k), group);
        }
        ZROtherGameButton other = Place<ZROtherGameButton>("OtherGame", canvas);
        other.gameObject.AddComponent<Button>().onClick.AddListener(other.Click);
        Place<ZRCameraStaff>("HangarCamera").enabled = true;
        ZRSlider slider = Place<ZRSlider>("HangarSlider", canvas);
        EventTrigger.Entry drag = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
        drag.callback.AddListener(e => slider.OnDrag());
        slider.gameObject.AddComponent<EventTrigger>().triggers.Add(drag);
    }

    static void Map(string name)
    {
        GameObject ground = new GameObject("Terrain"); // roads lie on the collider of this name
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        foreach (Vector3 edge in new[] { Vector3.forward, Vector3.back, Vector3.right, Vector3.right * -1 }) // a solid wall along each edge
        {
            GameObject wall = new GameObject("Wall");
            wall.AddComponent<BoxCollider>().size = new Vector3(edge.x == 0 ? 400 : 1, 4, edge.z == 0 ? 400 : 1);
            wall.transform.position = edge * 200 + Vector3.up * 2;
        }
        Respawn(-1, new Vector3(0, 1, 0));
        Respawn(1, new Vector3(0, 1, 40));
        Respawn(1, new Vector3(30, 1, 30));
        Respawn(0, new Vector3(0, 1, -40)); // tournament team 0 (team 1 shares the bots' points)
        Place<Text>("Timer", canvas);
        new GameObject("Contextual").transform.SetParent(canvas, false);
        Place<ZRRespawnButton>("RespawnButton", canvas);
        Place<ZRRespawnTimer>("RespawnTimer", canvas);
        Place<ZRWindowNetStatistic>("WindowNetStatistic", canvas); // the stage's end and the respawn countdown use it
        Place<ZRCamera>("Camera").gameObject.AddComponent<Camera>();
        Place<ZRInput>("Input");
        ZRGameController gc = Place<ZRGameController>("GameController");
        gc.single = (GameObject)Resources.Load("Modes/Single");
        gc.multiplayer = (GameObject)Resources.Load("Modes/Multiplayer");
        Place<ZRUIDispatcher>("UIDispatcher", canvas);
        Place<ZRComboSystem>("Combos", canvas);
        Place<ZRAlertSystem>("Alerts", canvas);
        Place<ZRStatusBar>("MainStatus", canvas);
        ToggleGroup controls = Place<ToggleGroup>("Controls", canvas);
        ControlToggle(ZRControlMode.Direction, controls);
        ControlToggle(ZRControlMode.Arcade, controls);
        Resources.Spawn("Scene/Spawn");
        Resources.Spawn("Scene/Map");
    }

    static void ControlToggle(ZRControlMode mode, ToggleGroup group)
    {
        ZRControlToggle t = Place<Toggle>(mode + "Toggle", group.transform).gameObject.AddComponent<ZRControlToggle>();
        t.controlMode = mode;
        OnToggle(t, t.Choose, group);
    }

    static void Respawn(int team, Vector3 position)
    {
        ZRNetRespawn r = new GameObject("Respawn").AddComponent<ZRNetRespawn>();
        r.team = team;
        r.transform.position = position;
    }
}
