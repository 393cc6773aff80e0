/// <summary>
/// Keys of numeric vehicle settings; Program reads HP from currentSettings with one.
/// </summary>
public enum ZRSetting
{
    HP, Armor, Damage, Speed, Accelerate, AngularSpeed, Fuel, Mass, Scope, Count, Duration, RPM, Cage,
    Reduction, Spending, CriticalStrike, AttackLength
}
