/// <summary>
/// Three model kinds: vehicle, weapon and ability, numbered from zero.
/// </summary>
public enum ZRModelType { Vehicle, Weapon, Ability }
