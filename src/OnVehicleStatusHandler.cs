/// <summary>
/// Delegate signatures for the game's event callbacks: vehicle status and death, player list
/// updates, setting changes, timers, vehicle choice, opened windows and vehicle state.
/// </summary>
public delegate void OnVehicleStatusHandler(ZRVehicle vehicle);
/// <summary>
/// Raised by ZRGameController.VehicleDestroyed, only for kills with a performer.
/// </summary>
public delegate void OnVehicleDeathHandler(ZRVehicle vehicle, int weaponId, ZRVehicle performer);
public delegate void OnUpdatePlayerListHandler();
public delegate void OnSettingChangeHandler(ZRSetting setting, float delta, ZRVehicle performer);
public delegate void OnTimerHandler(int time);
public delegate void OnVehicleChoosenHandler(int id);
public delegate void OnWindowOpenedHandler(ZRWindow window);
public delegate void OnVehicleState(ZRVehicleState state);
