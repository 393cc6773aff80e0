/// <summary>
/// Two item kinds, vehicles and weapons, with Vehicle as zero.
/// </summary>
public enum ZRItemType { Vehicle, Weapon }
