/// <summary>
/// Stored under "Mode" (default 2) and cast straight back; ZRStaff.ToBattle passes 2 or 3.
/// </summary>
public enum ZRPlayerMode { Single = 2, Multiplayer = 3 }
