/// <summary>
/// Declares no members, so any value it holds comes from a cast.
/// </summary>
public enum ZRToggleType { }
