/// <summary>
/// Keys of battle statistics; Program watches Damage to print each hit.
/// </summary>
public enum ZRStatisticParam { Damage, Frags, Deaths, Loss, Destroy, Target, Time }
