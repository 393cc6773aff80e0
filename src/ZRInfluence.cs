/// <summary>
/// Two targets of an influence: the vehicle or its weapons.
/// </summary>
public enum ZRInfluence { Vehicle, Weapons }
