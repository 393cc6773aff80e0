/// <summary>
/// Declares six delegate types: an action with its mode, a two-dimensional axis, a slot-and-id
/// pair, and three parameterless callbacks.
/// </summary>
public delegate void OnActionHandler(ZRAction action, ZRActionMode mode);
public delegate void OnAxisHandler(UnityEngine.Vector2 axis);
public delegate void OnInstalledModule(ZRBattleSlot slot, int id);
public delegate void OnNextActHandler();
public delegate void OnBuffStatusChanged();
public delegate void OnBattleEndedHandler();
