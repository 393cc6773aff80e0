/*
 * A base class for vehicles that wires together settings, modules, input and network state. Awake
 * caches components, collects slot transforms, loads saved Main and Unique module choices for
 * players, runs the subclass Init, applies staff or difficulty multipliers, and announces the
 * vehicle two seconds later. Modules are placed through SetSlot and InstallModule, which clone a
 * module onto every transform of its slot. Death and Respawn switch layers and module
 * subscriptions. Input reaches OnAxisReaction from the keyboard, from network sync or from the AI
 * mover, depending on Subscribe.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class ZRVehicle : MonoBehaviour
{
    //Позиция в лобби
    //могут быть пустоты
    public int id;
    //Ссылка на общие настройки. Должна быть даже у ботов
    public ZRCommonSettings commonSettings;
    //Перечень оружия, щиты и тд
    public ZRModule[] modules;
    //слоты для установки
    public Dictionary<ZRBattleSlot, List<Transform>> slots = new Dictionary<ZRBattleSlot, List<Transform>>();
    //установленные модули БОЯ, а не лобби!
    public Dictionary<ZRBattleSlot, ZRModule> slotModules = new Dictionary<ZRBattleSlot, ZRModule>();
    //Настройки контроллера ввода
    public ZRControlMode controlMode = ZRControlMode.Arcade;

    //входные оси с клавиатуры, либо от селектора сетевого или ИИ
    public Vector2 axis;
    //Принадлежность команде
    public int team;
    //Синхронизация. Для ИИ ставить нету! Как и selectable!
    public ZRNetworkSync sync;
    //Управляет котостапом или игрок
    public bool ai = false;
    //Ссылка на контроллер ИИ
    public ZRAIMover aiMover;

    //Уничтожен или нет
    public bool destroyed;
    //Управляемый или нет
    public bool playerControlled;
    //Кэшированный трансформ
    public Transform transform;
    //Кэшированное тело
    public new Rigidbody rigidbody;
    public GameObject arrow;
    public Transform dir;
    public ZRPainter painter;

    public ZRHPBar hpBar;

    //Установка настроек
    public ZRSettings settings
    {
        get { return commonSettings.currentSettings; }
    }

    /// <summary>
    /// Both events start with an empty handler, so raising them needs no null check.
    /// </summary>
    public event OnInstalledModule OnInstalledModuleEvent = (a, b) => { };
    public event OnVehicleState OnVehicleStateEvent = a => { };

    ZRBuffPoint buffPoint;


    void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody = GetComponent<Rigidbody>();

        // Slot transforms are gathered before any module is set, because InstallModule ignores
        // slots that have no transforms.
        InitSlots();

        modules = GetComponentsInChildren<ZRModule>();
        commonSettings = GetComponent<ZRCommonSettings>();

        // Every vehicle gets a buff point with id 1, which places it two units above the body.
        buffPoint = gameObject.AddComponent<ZRBuffPoint>();
        buffPoint.buffIds.Add(1);
        buffPoint.Init();

        arrow = (GameObject) Instantiate(Resources.Load("UI/UIArrowMap"));
        arrow.transform.parent = transform;
        arrow.transform.localPosition = Vector3.zero;
        painter = GetComponentInChildren<ZRPainter>();

        if (sync == null)
        {
            sync = GetComponent<ZRNetworkSync>();
        }

        if (sync != null)
        {
            // Copies owned by another client are made kinematic, so local physics does not move
            // them.
            if (!sync.photonView.isMine)
            {
                rigidbody.isKinematic = true;
            }
        }

        //subscribe all module curretn vehicle
        for (int i = 0; i < modules.Length; i++)
        {
            modules[i].Subscribe(this, sync);
        }
       
        if (!ai)
        {
            // Keys look like "Vehicle(3)_Module(Main)". Main defaults to module 0, and Unique
            // defaults to -1, which SetSlot treats as an empty slot.
            string key = "Vehicle(" + id + ")_Module(Main)";
            int prefMain = PlayerPrefs.GetInt(key, 0);

            SetSlot(ZRBattleSlot.Main, prefMain);

            key = "Vehicle(" + id + ")_Module(Unique)";
            int prefUnique = PlayerPrefs.GetInt(key, -1);

            SetSlot(ZRBattleSlot.Unique, prefUnique);
        }

        // The subclass Init runs after modules are set but before the multipliers below change the
        // settings.
        Init();

        if (ZRStaff.instance != null)
        {
            if (!ai)
            {
                // Player stats are scaled by the staff entry at this vehicle's id. Bots are scaled
                // by the current task's difficulty factor when one is set.
                commonSettings.settings.Multyply(ZRStaff.instance.vehs[id].GetSettings());
                commonSettings.UpdateCurrentSettings(true);
            }
            else
            {
                if (ZRStaff.GetTask().complexity != null)
                {
                    commonSettings.settings.Multyply(ZRStaff.GetTask().complexity.settingsBotsKoef);
                    commonSettings.UpdateCurrentSettings(true);
                }
            }
        }

        // The game controller hears about this vehicle only after a 2 second delay.
        StartCoroutine(EventInit(2));
    }

    IEnumerator EventInit(float t)
    {
        yield return new WaitForSeconds(t);

        ZRGameController.VehicleInstaniated(this);
    }

    public void ShowHP(bool show)
    {
        if (hpBar == null) return;

        if (hpBar.gameObject.activeSelf != show)
        {
            hpBar.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// A slot counts as filled only when it has a key and a non-null module. ClearSlot keeps the
    /// key and stores null.
    /// </summary>
    private bool CheckModule(ZRBattleSlot slot)
    {
        if (slotModules.ContainsKey(slot) && slotModules[slot] != null)
        {
            return true;
        }

        return false;
    }

    public void SetTeam(int team)
    {
        this.team = team;
        commonSettings.team = team;
    }

    public void SetMainSlot(int id)
    {
        ZRModule module = ZRModulesContainer.GetModule(id);
        module.gotten = true;

        module.GetIt(this);
    }

    public abstract void Init();

    /// <summary>
    /// Setting destroyed stops ZRCar's FixedUpdate. Main and Unique are only unsubscribed so
    /// Respawn can resubscribe them. Additional is cleared outright, so it does not come back after
    /// respawn.
    /// </summary>
    public virtual void Death()
    {
        destroyed = true;

        OnVehicleStateEvent(ZRVehicleState.Death);

        gameObject.SetLayerRecursively(LayerMask.NameToLayer("Destroyed"));

        if (CheckModule(ZRBattleSlot.Main))
        {
            slotModules[ZRBattleSlot.Main].UnSubscribe();
        }

        if (CheckModule(ZRBattleSlot.Additional))
        {
            SetSlot(ZRBattleSlot.Additional, -1);
        }

        if (CheckModule(ZRBattleSlot.Unique))
        {
            slotModules[ZRBattleSlot.Unique].UnSubscribe();
        }
    }

    public virtual void Respawn()
    {
        destroyed = false;

        gameObject.SetLayerRecursively(LayerMask.NameToLayer("Vehicle"));

        ZRGameController.VehicleRespawned(this);

        if (CheckModule(ZRBattleSlot.Main))
        {
            slotModules[ZRBattleSlot.Main].Subscribe(this, sync);
        }

        if (CheckModule(ZRBattleSlot.Unique))
        {
            slotModules[ZRBattleSlot.Unique].Subscribe(this, sync);
        }

        // The vehicle is placed on the respawn point that ZRGameController gives for its team.
        ZRNetRespawn respawn = ZRGameController.GetRespawn(team);

        transform.position = respawn.transform.position;
        transform.rotation = respawn.transform.rotation;
    }

    /// <summary>
    /// An id of -1 empties the slot. If the same module id is already fitted, nothing happens.
    /// Otherwise the module is fetched from ZRModulesContainer and its GetIt is run for this
    /// vehicle.
    /// </summary>
    public void SetSlot(ZRBattleSlot slot, int id)
    {
        if (id == -1)
        {
            ClearSlot(slot);
            return;
        }

        if (!slotModules.ContainsKey(slot))
        {
            slotModules.Add(slot, null);
        }

        if (slotModules[slot] != null)
        {
            if (slotModules[slot].id == id)
            {
                return;
            }
        }

        ZRModule module = ZRModulesContainer.GetModule(id);
        module.GetIt(this);
    }

    /// <summary>
    /// One slot type can own several transforms, for example two Main mounts. Each one later
    /// receives its own copy.
    /// </summary>
    private void InitSlots()
    {
        ZRSlot[] lst = GetComponentsInChildren<ZRSlot>();

        for (int i = 0; i < lst.Length; i++)
        {
            if (!slots.ContainsKey(lst[i].slot))
            {
                slots.Add(lst[i].slot, new List<Transform>());
            }

            slots[lst[i].slot].Add(lst[i].transform);
        }
    }

    /// <summary>
    /// Example: two Main transforms give two copies, two events and a slotModules entry that ends
    /// on the second copy. The module passed in is deactivated at the end.
    /// </summary>
    public void InstallModule(ZRModule module)
    {
        if (!slots.ContainsKey(module.slot))
        {
            return;
        }

        if (slotModules.ContainsKey(module.slot))
        {
            ClearSlot(module.slot);
        }

        for (int i = 0; i < slots[module.slot].Count; i++)
        {
            ZRModule instance = Instantiate(module);

            instance.gotten = true;

            // The name is reset so the copy does not carry Unity's "(Clone)" suffix.
            instance.name = module.name;
            instance.transform.parent = slots[module.slot][i];
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
            instance.transform.localScale = Vector3.one;

            // The collider is turned off so the fitted copy does not act as a collider on the
            // vehicle.
            if (instance.GetComponent<Collider>() != null)
            {
                instance.GetComponent<Collider>().enabled = false;
            }

            instance.Subscribe(this, sync);


            // Only players get the staff bonus added to the module settings. Bots never do.
            if (ZRStaff.instance != null && !ai)
            {
                ZRSettings settings = ZRStaff.instance.vehs[id].GetSettings();
                instance.settings.Addition(settings);
            }

            if (!slotModules.ContainsKey(module.slot))
            {
                slotModules.Add(module.slot, instance);
            }

            slotModules[module.slot] = instance;

            OnInstalledModuleEvent(module.slot, module.id);
        }

        module.gameObject.SetActive(false);
    }

    public void ChangeWeaponSettings(ZRSettings setts, ZRSetMode mode)
    {
        if (CheckModule(ZRBattleSlot.Main))
        {
            slotModules[ZRBattleSlot.Main].ChangeSettings(setts, mode);
        }

        if (CheckModule(ZRBattleSlot.Additional))
        {
            slotModules[ZRBattleSlot.Additional].ChangeSettings(setts, mode);
        }

        if (CheckModule(ZRBattleSlot.Unique))
        {
            slotModules[ZRBattleSlot.Unique].ChangeSettings(setts, mode);
        }
    }

    private void ClearSlot(ZRBattleSlot slot)
    {
        if (!CheckModule(slot))
        {
            return;
        }

        // Every copy fitted to the slot's transforms, not only the last one kept.
        foreach (Transform t in slots[slot])
        {
            foreach (ZRModule copy in t.GetComponentsInChildren<ZRModule>())
            {
                copy.UnSubscribe();
                copy.gameObject.SetActive(false);
            }
        }
        slotModules[slot] = null;

        // An id of -1 in the event tells listeners the slot is now empty.
        OnInstalledModuleEvent(slot, -1);
    }

    void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so all three sources can be
        // detached safely.
        UnSubscribe();
    }

    public void SetDir(Transform dirN)
    {
        dir = dirN;
        dir.SetParent(transform);
        dir.localPosition = Vector3.zero;
    }

    Vector3 inputDir;

    public void OnAxisReaction(Vector2 axis)
    {
        this.axis = axis;

        if (dir != null)
        {
            inputDir.Set(axis.x, 0, axis.y);
            // The direction marker shows only for non-zero input in Arcade mode. It is only
            // rotated for non-zero input, because LookRotation needs a direction.
            dir.gameObject.SetActive(inputDir.sqrMagnitude != 0 && controlMode == ZRControlMode.Arcade);
            if (inputDir != Vector3.zero)
            {
                dir.rotation = Quaternion.LookRotation(inputDir);
            }
        }
    }

    Vector3 resPos;
    Vector3 currentPos;
    Quaternion resRot;

    public void SetPosAndRot(Vector3 pos, Quaternion rot)
    {
        currentPos = transform.position;
        // These are squared distances: 100 is 10 units and 25 is 5 units. Beyond 10 the vehicle
        // jumps straight there. Between 5 and 10 it moves a fraction of fixedDeltaTime*5 of the
        // way (0.1 at the default 0.02 s step). Within 5 it moves at most that many units.
        float distance = (currentPos - pos).sqrMagnitude;

        if (distance > 100) //Если большая дистанция, то перенос без времени - большая дистанция между позициями
        {
            resPos = pos;
        }
        else if (distance > 25) //Если средняя дистанция, то перенос по времени
        {
            resPos = Vector3.Slerp(transform.position, pos, Time.fixedDeltaTime * 5);
        }
        else //Если малая дистанция, то устанавливается максимальный перенос 
        {
            resPos = Vector3.MoveTowards(transform.position, pos, Time.fixedDeltaTime * 5);
        }

        resRot = Quaternion.Slerp(transform.rotation, rot, Time.fixedDeltaTime * 5);

        rigidbody.MovePosition(resPos);
        rigidbody.MoveRotation(resRot);
    }

    /// <summary>
    /// With net set, sync must be non-null. Players listen to the static ZRInput event. Bots listen
    /// to a ZRAIMover on the same object, if one is present.
    /// </summary>
    public void Subscribe(bool net = false)
    {
        //Синхронизация с компом
        if (net)
        {
            sync.OnAxisEvent += OnAxisReaction;
        }
        //Если это не бот, то подписываем контроллер на слушание клавиатуры
        else if (!ai)
        {
            ZRInput.OnAxisEvent += OnAxisReaction;
        }
        //Ну а если это бот, то подписываем котонавигацию на циферки выше (осьразу)
        else
        {
            aiMover = GetComponent<ZRAIMover>();

            if (aiMover != null)
            {
                aiMover.OnAxisEvent += OnAxisReaction;
            }
        }
    }

    /// <summary>
    /// Modules already under the vehicle fill only slots that have no entry, so the first module
    /// found for a slot wins.
    /// </summary>
    public void MapModules()
    {
        for (int i = 0; i < modules.Length; i++)
        {
            if (!slotModules.ContainsKey(modules[i].slot))
            {
                slotModules.Add(modules[i].slot, modules[i]);
            }
        }
    }

    void UnSubscribe()
    {
        ZRInput.OnAxisEvent -= OnAxisReaction;

        if (sync != null)
        {
            sync.OnAxisEvent -= OnAxisReaction;
        }

        if (aiMover != null)
        {
            aiMover.OnAxisEvent -= OnAxisReaction;
        }
    }
}
