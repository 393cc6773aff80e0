/// <summary>
/// Absolute adds the value; Relative scales it by the setting's max first.
/// </summary>
public enum ZRSetMode { Absolute, Relative }
