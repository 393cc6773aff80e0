/// <summary>
/// Names are input button names; UI buttons pass the value as an int.
/// </summary>
public enum ZRAction { Shoot, Alternative, Ability, Respawn, None }
