/*
 * Declares shared networking and terrain contracts: an observer interface that serializes state
 * through a PhotonStream, and enums for join kinds, connection states, cloud regions,
 * authentication, lobby types and matchmaking modes. It also declares a load callback and a hook
 * interface that runs around terrain block generation, chunk building and vegetation creation.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using ExitGames.Client.Photon;
using UnityEngine;

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

internal enum JoinType { CreateGame, JoinGame, JoinRandomGame, JoinOrCreateOnDemand }

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }
public enum CloudRegionCode { eu, us, asia, jp, none }

/// <summary>
/// Each value is stored in one byte, and None takes 255, the byte maximum, well apart from the low
/// codes.
/// </summary>
public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    None = byte.MaxValue
}

public enum LobbyType : byte
{
    Default = 0,

    /// <summary>
    /// SqlLobby is 2, and no member holds 1.
    /// </summary>
    SqlLobby = 2,
}

public enum MatchmakingMode : byte
{
    FillRoom = 0,

    SerialMatching = 1,

    RandomMatching = 2
}

public delegate void OnLoadHandler();


public interface ITerraVolEnhance
{
    TerraVol.Block OnBlockGenerateBeforeInThread(TerraVol.Vector3i position);

    void OnChunkBuildBefore(Chunk chunk);
    void OnChunkBuildAfter(Chunk chunk);

    void CreateVegetation(Chunk chunk);
}
