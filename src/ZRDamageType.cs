/// <summary>
/// Kinds of damage: none, explosion, fire or ram; None is zero.
/// </summary>
public enum ZRDamageType { None, Explosion, Fire, Ram }
