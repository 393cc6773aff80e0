/// <summary>
/// Keys for values sent with analytics events, like money or damage.
/// </summary>
public enum ZRAnalyticsParam { Count, Money, Id, Vehicle, Color, Expa, Damage }
