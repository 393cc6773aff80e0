/// <summary>
/// Arcade maps the stick to throttle and steer; Direction takes it as a world direction.
/// Arcade is 1, the value read when no "ControlMode" is stored.
/// </summary>
public enum ZRControlMode { Direction, Arcade }
