/// <summary>
/// Delegate for callbacks that take a ZRControlMode; ZRUIDispatcher.SetControl raises its event
/// with the new mode.
/// </summary>
public delegate void OnControlModeChangedHandler(ZRControlMode mode);
