/*
 * Runs the Photon connection for the online game mode. Start connects, and on reaching the lobby
 * the player's login, rank, colours and score are published as player properties before joining a
 * random room. If that join fails, a room is created with a randomly chosen map. Joining a room
 * assigns a team by mode and loads the room's map. For tournament tasks, the loaded level's
 * respawns are grouped by team and the player's vehicle is spawned. A coroutine then waits for the
 * shared ZRStageController. Action and destruction events are forwarded to other clients as RPCs
 * through that controller, so the static instance must exist before any of these static methods
 * are called.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class ZRConnector : Photon.MonoBehaviour {
	public static event OnUpdatePlayerListHandler OnUpdatePlayerListEvent;
	public static ZRConnector instance;
	public JNGameModeUI gameMode = JNGameModeUI.None;
	public ZRGameMode mode;
	public ZRStageController stageController;

	public string login = "Player_1";
	public ZRNetRespawn[] resps;
	public ZRNetRespawn[] startResps;

    /// <summary>
    /// Team number to that team's spawn points, rebuilt on every tournament level load.
    /// CreateVehicle indexes it by the player's team, so that team needs at least one point;
    /// deathmatch uses team -1, which is ZRNetRespawn's default.
    /// </summary>
    public Dictionary<int, List<ZRNetRespawn>> respsD = new Dictionary<int, List<ZRNetRespawn>>();

	private ZRVehicleSign vehicle;

	/// <summary>
	/// Reused on every lobby join, so earlier keys stay in it and are sent again.
	/// </summary>
	private Hashtable hash = new Hashtable();
	private Hashtable props = new Hashtable();

	private string version = "0.40"; // версия подключения к фотон-серверу
	
	private void Start(){
		instance = this;
		DontDestroyOnLoad(this);
		ConnectToPhoton();
	}

	public static void Connect(){
		instance.ConnectToPhoton();
	}

	private void ConnectToPhoton(){
		Debug.Log("PhotonNetwork.ConnectUsingSettings(version);");
		PhotonNetwork.ConnectUsingSettings(version);
	}

	private void OnJoinedLobby(){
		Debug.Log("OnJoinedLobby()");
		// Sets name
		login = PlayerPrefs.GetString("login", "Player_" + Random.Range(0, 255));
		hash["login"] = login;
		hash["rank"] = ZRStaff.GetRank().id;
		hash["colors"] = ZRStaff.GetCurrentVehicle().GetInstalledColors();
		hash["frags"] = 0;
		hash["deaths"] = 0;
		PhotonNetwork.player.SetCustomProperties(hash);

		Debug.Log("Rooms: " + PhotonNetwork.countOfRooms + "; Players: " + PhotonNetwork.countOfPlayersInRooms);
		vehicle = (ZRVehicleSign)PlayerPrefs.GetInt("Vehicle", 0);

		// Вход в комнату
		PhotonNetwork.JoinRandomRoom();
	}

	private void OnPhotonRandomJoinFailed(){
		Debug.Log("OnPhotonRandomJoinFailed(); LevelsCount: " + Application.levelCount);
		
		// A task with its own maps picks from them; otherwise a build index from 1 to levelCount
		// minus 1, so scene 0 is never chosen. Either way the id must be a key of mapsById.
		var mapId = ZRStaff.GetTask().maps.Count > 0 ? ZRExtensions.RandomIndex(ZRStaff.GetTask().maps) : Random.Range(1, Application.levelCount);
		props["map"] = ZRStaff.instance.mapsById[mapId].name;

		RoomOptions roomOptions = new RoomOptions(){
			isVisible = true,
			maxPlayers = 10,
			customRoomProperties = props,
			cleanupCacheOnLeave = true
		};

		// The random room name gives only 255 possible names, so this call may join an existing
		// room with that name instead of creating one.
		PhotonNetwork.JoinOrCreateRoom("SBattle" + Random.Range(0, 255), roomOptions, TypedLobby.Default);
	}

	private void OnCreateRoom(){
		Debug.Log("OnCreateRoom()");
	}

	private void OnJoinedRoom(){
		Debug.Log("OnJoinedRoom(), map: " + PhotonNetwork.room.customProperties["map"]);
		// A default team is stored first so that Race, which leaves the team unchanged, still has
		// one.
		if (!PhotonNetwork.player.customProperties.ContainsKey("team")){
			PhotonNetwork.player.customProperties.Add("team", 0);
		}
		switch (mode){
			case ZRGameMode.TeamDeathMatch: TeamDeathMatch(); break;
			case ZRGameMode.DeathMatch: DeathMatch(); break;
			case ZRGameMode.Race: break;
		}

		// The team was written into the local table directly, so the whole table is pushed again
		// to reach other clients.
		PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);
		PhotonNetwork.LoadLevel((string)PhotonNetwork.room.customProperties["map"]);
	}

	private void OnLevelWasLoaded(int id){
		// Unsubscribing first keeps repeated level loads from stacking handlers; the handler is
		// added back only for tournament battle levels.
		ZRGameController.OnVehicleDestroyedEvent -= OnVehicleDestroyedReaction;
		if (Application.loadedLevelName == "lev_Hangar" || Application.loadedLevelName == "lev_Loader") return;
		if (ZRStaff.GetTask().type != ZRTaskType.Tournament){
			return;
		}
		instance = this;
		ZRGameController.OnVehicleDestroyedEvent += OnVehicleDestroyedReaction;
		SetStageController();
		gameMode = JNGameModeUI.Battle;
		vehicle = (ZRVehicleSign)PlayerPrefs.GetInt("Vehicle", 0);
		respsD.Clear();
		// Spawn points assigned in the inspector take priority over the ones found in the scene.
		if (startResps.Length > 0){
			resps = startResps;
		}else{
			resps = FindObjectsOfType<ZRNetRespawn>();
		}
		for (int i = 0; i < resps.Length; i++) {
			if (!respsD.ContainsKey(resps[i].team)) {
				respsD.Add(resps[i].team, new List<ZRNetRespawn>());
			}
            respsD[resps[i].team].Add(resps[i]);
		}

        CreateVehicle(vehicle);
    }
	
	private void DeathMatch(){
		PhotonNetwork.player.customProperties["team"] = -1;
	}

	/// <summary>
	/// Counts other players' teams; any team value other than 0 counts toward team 1. The local
	/// player joins team 1 only when team 0 is strictly larger, so 3 against 2 gives team 1 and 2
	/// against 2 gives team 0.
	/// </summary>
	private void TeamDeathMatch(){
		var team0 = 0;
		var team1 = 0;
		var players = PhotonNetwork.playerList;
		for (int i = 0; i < players.Length; i++){
			if (players[i].customProperties == null || players[i].isLocal){
				continue;
			}
			if (players[i].customProperties["team"] == null){
				continue;
			}
			if ((int)players[i].customProperties["team"] == 0){
				team0++;
			}else{
				team1++;
			}
		}
		SetCustomProps("team", team0 > team1 ? 1 : 0);
	}

	/// <summary>
	/// Changes the local player's property table in place and then sends the whole table, so every
	/// key is sent again along with the new one.
	/// </summary>
	public static void SetCustomProps(string key, object value){
		var props = PhotonNetwork.player.customProperties;
		props[key] = value;
		PhotonNetwork.player.SetCustomProperties(props);
	}

	private void OnPhotonPlayerConnected(PhotonPlayer player){
		UpdatePlayerList();
	}

	public static void UpdatePlayerList(){
		if (OnUpdatePlayerListEvent != null){
			OnUpdatePlayerListEvent();
		}
	}

	private void CreateVehicle(ZRVehicleSign vehicle){
		Debug.Log("Create Vehicle");
		if (PhotonNetwork.player.customProperties["team"] == null){
			PhotonNetwork.player.customProperties.Add("team", 0);
		}
		var team = (int)PhotonNetwork.player.customProperties["team"];
		// The prefab path is "Vehicles/" plus the enum's name. The position is a random spawn
		// point of the player's team; the integer Random.Range excludes Count, so every point can
		// be chosen.
		var go = PhotonNetwork.Instantiate("Vehicles/" + vehicle, respsD[team][Random.Range(0, respsD[team].Count)].transform.position, Quaternion.identity, 0);
		var veh = go.GetComponent<ZRVehicle>();
		veh.team = team;
        veh.commonSettings.team = team;
		PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties);
		ZRCamera.SetTarget(go.transform);
		go.name = login + "(I)";
		// After spawning, resps is replaced with every respawn in the scene, not only startResps.
		resps = FindObjectsOfType<ZRNetRespawn>();
		if (go.GetPhotonView().isMine){
			ZRGameController.SetController(veh);
		}
		StopAllCoroutines(); // the last level's waiter
		// Waits for the controller when this client cannot create it because it is not the master.
		StartCoroutine(StageControllerWaiter());
	}

	public static void SetStageController(){
		Debug.Log("SetStageController");
		instance.stageController = GameObject.FindObjectOfType<ZRStageController>();
		if (instance.stageController == null){
			Debug.Log("instance.stageController == null");
			if (PhotonNetwork.isMasterClient){
				// Only the master creates the scene-owned controller; other clients pick it up
				// later in StageControllerWaiter.
				instance.stageController = PhotonNetwork.InstantiateSceneObject("System/StageController", Vector3.zero, Quaternion.identity, 0, null).GetComponent<ZRStageController>();
			}
		}
	}

	private void OnFailedToConnectToPhoton(DisconnectCause cause){
		Debug.Log(cause);
		CloseScreen();
	}

	private void OnDisconnectedFromPhoton(){
		Debug.Log(name + " Disconnected");
		if (Application.loadedLevelName == "lev_Hangar"){
			CloseScreen();
		}
	}

	private void CloseScreen(){
		ZRScreenStory.instance.Close();
		ZRWindowInfo.Show(ZRExtensions.Translate("lblFailedToConnect"));
	}

	/// <summary>
	/// Polls once a second for as long as it runs. It sends Connected to everyone only when the
	/// poll itself finds the controller; a controller already set by SetStageController leaves this
	/// loop idle.
	/// </summary>
	private System.Collections.IEnumerator StageControllerWaiter(){
		while (true){
			if (stageController == null){
				stageController = GameObject.FindObjectOfType<ZRStageController>();
				if (stageController != null){
					stageController.photonView.RPC("Connected", PhotonTargets.All);
				}
			}
			yield return new WaitForSeconds(1);
		}
	}

	private void OnDestroy(){
		ZRGameController.OnVehicleDestroyedEvent -= OnVehicleDestroyedReaction;
	}

	#region Events

	public static void OnActionReaction(int photonViewId, ZRAction action, ZRActionMode mode){
		// With no stage controller the action cannot be relayed, so the room is closed and this
		// client returns to the hangar and disconnects.
		if (instance.stageController == null){
			PhotonNetwork.room.open = false;
			ZRGameController.EndBattle();
			Application.LoadLevel("lev_Hangar");
			PhotonNetwork.Disconnect();
			return;
		}
		// Enums are sent as ints and cast back in ZRStageController.Applied; the sender is
		// excluded because it has already applied the action locally.
		instance.stageController.photonView.RPC("Applied", PhotonTargets.Others, photonViewId, (int)action, (int)mode);
	}

	private void OnVehicleDestroyedReaction(ZRVehicle vehicle, int weaponId, ZRVehicle performer){
		// Sends view ids rather than objects so that each other client can find both vehicles
		// through PhotonView.Find.
		stageController.photonView.RPC("Destroyed", PhotonTargets.Others, vehicle.sync.photonView.viewID, performer.sync.photonView.viewID);
	}

	public static void OnSpawnerGot(){
	}

	#endregion

	private System.Collections.IEnumerator DestroyMaster(float t){
		yield return new WaitForSeconds(t);
		PhotonNetwork.DestroyAll();
		PhotonNetwork.Disconnect();
	}

}
