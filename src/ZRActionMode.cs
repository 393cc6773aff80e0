/// <summary>
/// Down repeats while held, Up comes once on release.
/// </summary>
public enum ZRActionMode { Down, Up }
