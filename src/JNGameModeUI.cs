/// <summary>
/// Enumerates four UI modes, numbered from Login at 0 to None at 3.
/// </summary>
public enum JNGameModeUI    { Login, Lobby, Battle, None }
