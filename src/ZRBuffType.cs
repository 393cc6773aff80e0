/// <summary>
/// Simple buffs change the settings for their duration; Periodic ones apply a change every step.
/// </summary>
public enum ZRBuffType { Simple, Periodic }
