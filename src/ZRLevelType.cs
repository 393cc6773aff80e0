/// <summary>
/// Three level kinds, Settings, Slot and Uniq, numbered from zero.
/// </summary>
public enum ZRLevelType { Settings, Slot, Uniq }
