// Stand-in for Photon PUN: plain stand-in (game server), small types: players, rooms, options, targets, stream, the [RPC] attribute.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace UnityEngine
{
    // Legacy RPC marker; PhotonView.RPC calls only methods that carry it.
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

public enum PhotonTargets { All, Others }

public enum DisconnectCause { ServerUnreachable }

public struct PhotonMessageInfo { }

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isVisible { get; set; } = true;
    public int maxPlayers;
    public Hashtable customRoomProperties;
    public bool cleanupCacheOnLeave { get; set; }
}

public class Room
{
    public string name { get; internal set; }
    public bool open { get; set; } = true;
    public Hashtable customProperties { get; internal set; } = new Hashtable();
    internal bool visible = true;
    internal int maxPlayers;
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
}

public class PhotonPlayer
{
    public bool isLocal { get; private set; }
    public string name;
    // The local client is the master.
    public bool isMasterClient { get { return isLocal; } }
    public Hashtable customProperties { get; internal set; } = new Hashtable();

    internal PhotonPlayer(bool isLocal, string name)
    {
        this.isLocal = isLocal;
        this.name = name;
    }

    // Merges the given properties in; being handed customProperties itself changes nothing.
    public void SetCustomProperties(Hashtable props)
    {
        if (props == null || props == customProperties) return;
        foreach (var kv in new List<KeyValuePair<object, object>>(props))
        {
            customProperties[kv.Key] = kv.Value;
        }
    }
}

// Values go in and come out as the very boxed objects (arrays are copied, as a wire would).
public class PhotonStream
{
    readonly List<object> data;
    int next;

    internal PhotonStream(bool write, List<object> data)
    {
        isWriting = write;
        this.data = data;
    }

    internal List<object> Data { get { return data; } }

    public bool isWriting { get; private set; }

    public void SendNext(object obj)
    {
        Array a = obj as Array;
        data.Add(a != null ? a.Clone() : obj);
    }

    public object ReceiveNext()
    {
        object obj = data[next++];
        Array a = obj as Array;
        return a != null ? a.Clone() : obj;
    }
}
