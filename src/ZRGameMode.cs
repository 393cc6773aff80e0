/// <summary>
/// The three game modes: team deathmatch, deathmatch and race.
/// </summary>
public enum ZRGameMode { TeamDeathMatch, DeathMatch, Race }
