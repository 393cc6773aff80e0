/*
 * Runs the shared match timer and the RPC endpoints for a battle. On the master, a coroutine
 * starts the stage after a delay unless StartStage starts it first. Once started, Update counts
 * down, closes the room to new players when less than a quarter of the time is left, and at zero
 * ends the game for this client. The remaining time is streamed from the owner, and the RPCs route
 * connections, pickups, actions and kills to the matching components.
 */
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ZRStageController : Photon.MonoBehaviour {

	public static ZRStageController instance;
	public ZRValue stageTimer = new ZRValue(30);
	public Text timer;// timer

	private bool started;
	private bool closed;

	private bool startedCor;
	
	private void Start(){
		instance = this;
		Application.runInBackground = true;
		if (timer == null){
			timer = GameObject.Find("Timer").GetComponent<Text>();
		}
		timer.text = ZRExtensions.Translate("lblWaitForFirstBlood");

		// On the master this also registers the controller with ZRConnector and schedules the
		// fallback start.
		OnMaster();
	}

	private void OnMasterClientSwitched(PhotonPlayer newMasterClient){
		// A new master starts counting at once instead of waiting for the fallback delay.
		started = true;
		OnMaster();
	}

	private void OnMaster(float t = 200){
		if (PhotonNetwork.isMasterClient){
			ZRConnector.SetStageController();
			// startedCor keeps a second fallback from being queued while one is already waiting.
			if (!startedCor){
				StartCoroutine(ForceDisconnect(t));
			}
		}
	}

	private void OnApplicationPause(bool pauseStatus){
		Debug.Log("OnApplicationPause");
		// While a fallback is still waiting, no new one is queued, so the stage stays stopped
		// until that one fires.
		started = false;
		OnMaster(120);
	}

	/// <summary>
	/// After t seconds it only starts the stage if it has not started yet; it does not disconnect
	/// anyone.
	/// </summary>
	private IEnumerator ForceDisconnect(float t){
		startedCor = true;
		yield return new WaitForSeconds(t);
		Debug.Log("FORCE DISCONNECT");
		if (!started){
			StartStage();
		}
		startedCor = false;
	}

	public static void StartStage(){
		if (instance == null) return;
		instance.started = true;
	}
	
	private void Update(){
		if (!started){
			return;
		}
		stageTimer.current -= Time.deltaTime;
		if (stageTimer.current <= 0){
			EndGame();
			// Clamped after EndGame so the timer text shows 0:00 instead of a negative time.
			stageTimer.current = 0;
		}
		if (!closed && stageTimer.percent < .25f){
			closed = true;
			PhotonNetwork.room.open = false;
		}
		if (stageTimer.percent < 1 && timer != null){
			// 125 seconds gives min 2 and sec 5, displayed as "2:05"; at 5 seconds or less the
			// text turns red.
			var min = (int)stageTimer.current / 60;
			var sec = (int)stageTimer.current % 60;
			if (stageTimer.current <= 5){
				timer.color = Color.red;
			}
			timer.text = min.ToString() + ":" + (sec < 10 ? "0" : string.Empty) + sec.ToString();
		}
	}

	private void EndGame(){
		if (PhotonNetwork.isMasterClient){
			// The master drops every other player before leaving itself.
			foreach (var player in PhotonNetwork.otherPlayers){
				if (!player.isMasterClient){
					PhotonNetwork.CloseConnection(player);
				}
			}
		}
		ZRWindowNetStatistic.instance.Show(false);
		ZRGameController.EndBattle();
		Application.LoadLevel("lev_Hangar");
		PhotonNetwork.Disconnect();
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if (stream.isWriting){
			stream.SendNext(stageTimer.current);
		}else{
			stageTimer.current = (float)stream.ReceiveNext();
		}
	}

	private void OnDisconnectedFromPhoton(){
		Debug.Log("Disconnected");
		ZRGameController.EndBattle();
	}

	#region RPC Methods

	[RPC]
	public void Connected(){//Метод оновляющий список игроков
		Debug.Log("Connected");
		ZRConnector.UpdatePlayerList();
	}

	[RPC]
	void SpawnerGot(int photonViewId){
		if (PhotonNetwork.isMasterClient){
			// Only the master changes the spawner, and clients learn of it through the synced item
			// id.
			PhotonView.Find(photonViewId).GetComponent<ZRSpawner>().HideItem();
		}
	}

	[RPC]
	void Applied(int photonViewId, int actionId, int modeId){
		ZRAction action = (ZRAction)actionId;
		ZRActionMode mode = (ZRActionMode)modeId;
		PhotonView.Find(photonViewId).GetComponent<ZRNetworkSync>().ApplyAction(action, mode);
	}

	[RPC]
	void Destroyed(int photonViewId, int killerId){
		// Kills the vehicle on this client using the killer found by its view id, with no damage
		// type and -1 as the last argument.
		PhotonView.Find(photonViewId).GetComponent<ZRCommonSettings>().Death(PhotonView.Find(killerId).GetComponent<ZRVehicle>(), ZRDamageType.None, -1);
	}

	#endregion

}
