// Stand-in for Photon PUN: plain stand-in (game server), PhotonNetwork: one local client that is master, rooms in this
// process, callbacks by name to every live behaviour at the end of the frame, and a host side that adds remote players
// and passes each owner's serialization to its linked copies.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    // Host side: false makes ConnectUsingSettings fail (OnFailedToConnectToPhoton).
    public static bool serverReachable = true;

    static List<Room> rooms = new List<Room>();
    static List<Action> pending = new List<Action>();
    static List<GameObject> instantiated = new List<GameObject>();
    static int nextViewID = 1001;

    public static bool connected { get; private set; }
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, "");
    public static Room room { get; private set; }
    public static bool isMasterClient { get { return true; } }

    public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }
    public static PhotonPlayer[] otherPlayers { get { return room == null ? new PhotonPlayer[0] : room.players.FindAll(p => !p.isLocal).ToArray(); } }
    public static int countOfRooms { get { return rooms.Count; } }
    public static int countOfPlayersInRooms
    {
        get { int n = 0; foreach (var r in rooms) n += r.players.Count; return n; }
    }

    // Runs at the end of the current frame (Host.frameEnded); what a callback queues waits for the next frame.
    static void Defer(Action a)
    {
        Host.frameEnded -= FrameEnded;
        Host.frameEnded += FrameEnded;
        pending.Add(a);
    }

    static void FrameEnded()
    {
        var now = pending.ToArray();
        pending.Clear();
        foreach (var a in now) a();
        if (room != null) Serialize();
    }

    public static void ConnectUsingSettings(string version)
    {
        Defer(() =>
        {
            if (!serverReachable)
            {
                Host.Broadcast("OnFailedToConnectToPhoton", DisconnectCause.ServerUnreachable);
                return;
            }
            LeaveRoom();
            connected = true;
            Host.Broadcast("OnJoinedLobby");
        });
    }

    // Joins the first open, visible room with space; fails when there is none.
    public static void JoinRandomRoom()
    {
        Defer(() =>
        {
            var r = connected ? rooms.Find(x => x.open && x.visible && (x.maxPlayers <= 0 || x.players.Count < x.maxPlayers)) : null;
            if (r == null)
            {
                Host.Broadcast("OnPhotonRandomJoinFailed");
                return;
            }
            Enter(r);
            Host.Broadcast("OnJoinedRoom");
        });
    }

    public static void JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Defer(() =>
        {
            if (!connected) return;
            var r = rooms.Find(x => x.name == roomName);
            bool created = r == null;
            if (created)
            {
                r = new Room { name = roomName };
                if (roomOptions != null)
                {
                    r.visible = roomOptions.isVisible;
                    r.maxPlayers = roomOptions.maxPlayers;
                    if (roomOptions.customRoomProperties != null)
                        foreach (var kv in roomOptions.customRoomProperties) r.customProperties[kv.Key] = kv.Value;
                }
                rooms.Add(r);
            }
            Enter(r);
            if (created) Host.Broadcast("OnCreateRoom");
            Host.Broadcast("OnJoinedRoom");
        });
    }

    static void Enter(Room r)
    {
        LeaveRoom();
        room = r;
        r.players.Insert(0, player);
    }

    static void LeaveRoom()
    {
        if (room != null) room.players.Remove(player);
        room = null;
    }

    public static void LoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }

    // Leaves the room; the rooms of this process and the operations not yet done go with the connection.
    public static void Disconnect()
    {
        if (!connected) return;
        LeaveRoom();
        rooms.Clear();
        pending.Clear();
        connected = false;
        Defer(() => Host.Broadcast("OnDisconnectedFromPhoton"));
    }

    public static void CloseConnection(PhotonPlayer kickPlayer)
    {
        if (room != null && kickPlayer != null && !kickPlayer.isLocal) room.players.Remove(kickPlayer);
    }

    // Destroys every object made through Instantiate, InstantiateSceneObject or InstantiateFor.
    public static void DestroyAll()
    {
        foreach (var go in instantiated)
        {
            if (go != null) UnityEngine.Object.Destroy(go);
        }
        instantiated.Clear();
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return Create(player, prefabName, position, rotation);
    }

    // Owned by no player: the master's (here the local client's).
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        return Create(null, prefabName, position, rotation);
    }

    // The clone's views get an id and owner before Awake.
    static GameObject Create(PhotonPlayer owner, string path, Vector3 position, Quaternion rotation)
    {
        var prefab = Resources.Load(path) as GameObject;
        if (prefab == null) throw new ArgumentException("PhotonNetwork: no prefab Resources/" + path);
        var go = UnityEngine.Object.Clone(prefab, position, rotation, clone =>
        {
            foreach (var v in clone.GetComponentsInChildren<PhotonView>(true))
            {
                v.viewID = nextViewID++;
                v.owner = owner;
            }
        });
        instantiated.Add(go);
        return go;
    }

    #region Host side

    // A second player joins the current room (OnPhotonPlayerConnected at once). Its properties hold the keys the
    // scoreboard and ZRNetworkSync read: login, rank 0, frags 0, deaths 0, team 0.
    public static PhotonPlayer AddRemotePlayer(string login)
    {
        if (room == null) throw new InvalidOperationException("PhotonNetwork.AddRemotePlayer: not in a room");
        var p = new PhotonPlayer(false, login);
        p.customProperties["login"] = login;
        p.customProperties["rank"] = 0;
        p.customProperties["frags"] = 0;
        p.customProperties["deaths"] = 0;
        p.customProperties["team"] = 0;
        room.players.Add(p);
        Host.Broadcast("OnPhotonPlayerConnected", p);
        return p;
    }

    // A copy owned by that player (isMine false for a remote one), e.g. its vehicle as seen here.
    public static GameObject InstantiateFor(PhotonPlayer owner, string path, Vector3 position, Quaternion rotation)
    {
        return Create(owner, path, position, rotation);
    }

    // From now on copy reads what source writes (Serialize), and RPCs to Others on either reach the other.
    // The copy takes the source's view id, as a networked object has one id on every client; being in the other
    // client's world, its body does not hold the source's.
    public static void LinkCopy(PhotonView source, PhotonView copy)
    {
        copy.viewID = source.viewID;
        copy.source = source;
        Rigidbody body = copy.GetComponent<Rigidbody>();
        if (body != null) body.copyOf = source.GetComponent<Rigidbody>();
        if (!source.Copies.Contains(copy)) source.Copies.Add(copy);
    }

    // One serialization pass (also run at the end of every frame while in a room): every view that is mine or has
    // linked copies has its OnPhotonSerializeView components write; each linked copy's component of the same type
    // reads what was written.
    public static void Serialize()
    {
        foreach (var v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
        {
            var copies = v.Copies.FindAll(c => c != null);
            if (!v.isMine && copies.Count == 0) continue;
            var written = new List<KeyValuePair<Type, List<object>>>();
            foreach (var comp in Observed(v))
            {
                var s = new PhotonStream(true, new List<object>());
                Host.Send(comp, "OnPhotonSerializeView", s, new PhotonMessageInfo());
                written.Add(new KeyValuePair<Type, List<object>>(comp.GetType(), s.Data));
            }
            foreach (var copy in copies)
            {
                var used = new bool[written.Count];
                foreach (var comp in Observed(copy))
                {
                    int i = written.FindIndex(w => w.Key == comp.GetType());
                    while (i >= 0 && used[i]) i = written.FindIndex(i + 1, w => w.Key == comp.GetType());
                    if (i < 0) continue;
                    used[i] = true;
                    Host.Send(comp, "OnPhotonSerializeView", new PhotonStream(false, written[i].Value), new PhotonMessageInfo());
                }
            }
        }
    }

    static List<UnityEngine.MonoBehaviour> Observed(PhotonView v)
    {
        return PhotonView.Behaviours(v.gameObject).FindAll(b => Host.FindMethod(b.GetType(), "OnPhotonSerializeView", 2) != null);
    }

    // Back to the start: not connected, no rooms, no remote players, nothing pending, server reachable.
    public static void Reset()
    {
        serverReachable = true;
        rooms.Clear();
        pending.Clear();
        instantiated.Clear();
        room = null;
        connected = false;
        player = new PhotonPlayer(true, "");
        nextViewID = 1001;
    }

    #endregion
}
