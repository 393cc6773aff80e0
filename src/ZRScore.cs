/// <summary>
/// Three score kinds: damage, frags and survival, numbered from zero.
/// </summary>
public enum ZRScore { Damage, Frags, Survival }
