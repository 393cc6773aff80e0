/*
 * Keeps a networked vehicle in step across clients. On the owner, FixedUpdate copies position,
 * rotation, HP and installed modules into the net fields that OnPhotonSerializeView sends. On
 * remote copies, the received values are applied in FixedUpdate: the transform is either eased
 * toward the network pose, or the offset is turned into axis input for OnAxisEvent. Actions go
 * from the owner through ZRConnector to the stage controller's Applied RPC, which calls
 * ApplyAction on the other clients.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ZRNetworkSync : Photon.MonoBehaviour {

	public bool byMove = true;

	private ZRVehicle vehicle;
	private ZRCommonSettings cSettings;
	private Vector2 axis;

	private Vector3 netPos;
	private Vector2 netHP;
	private Quaternion netRot;
	private ExitGames.Client.Photon.Hashtable infos;
	/// <summary>
	/// Slot order is Main, Additional, Unique, and -1 marks an empty slot; SetValues and GetModules
	/// must keep this index mapping.
	/// </summary>
	private int[] modules = new int[3]{-1, -1, -1};

	public event OnAxisHandler OnAxisEvent;
	public event OnActionHandler OnActionEvent;

	public float magnitude;

	private void Awake(){
		cSettings = GetComponent<ZRCommonSettings>();
		vehicle = GetComponent<ZRVehicle>();
		vehicle.Subscribe(!photonView.isMine);
		if (!vehicle.ai){
			infos = photonView.owner.customProperties;
			// Needs the owner's "team" property, which ZRConnector sets before instantiating. A
			// deathmatch team of -1 becomes 0 only on the owner's copy.
			int team = (int)infos["team"];
			if (team == -1 && photonView.isMine){
				team = 0;
			}
			cSettings.team = team;
			vehicle.team = team;
		}
		if (!photonView.isMine){
			// infos stays null for AI vehicles, so remote AI copies keep their own name and
			// colours.
			if (infos != null){
				name = (string)infos["login"];
				if (infos.ContainsKey("colors")){
					StartCoroutine(WaitForPainterLoad());
				}
			}
		}else{
			if (!vehicle.ai){
				vehicle.OnInstalledModuleEvent += OnInstalledModuleReaction;
			}
		}
	}

	/// <summary>
	/// Applies the owner's colours only after the painter exists and reports loaded, checking once
	/// a second.
	/// </summary>
	private IEnumerator WaitForPainterLoad(){
		while (vehicle.painter == null){
			yield return new WaitForSeconds(1);
		}
		while (!vehicle.painter.loaded){
			yield return new WaitForSeconds(1);
		}
		vehicle.painter.SetColors((int[])infos["colors"]);
	}

	private void OnDestroy(){
		vehicle.OnInstalledModuleEvent -= OnInstalledModuleReaction;
	}

	private void OnInstalledModuleReaction(ZRBattleSlot slot, int id){
		ZRConnector.SetCustomProps("Module_" + slot.ToString(), id);
	}

	private void FixedUpdate(){
		if (!photonView.isMine){
			GetAxis();
			GetHP();
			if (!vehicle.ai){
				GetModules();
			}
			// On remote copies this replaces the received magnitude with the local rigidbody speed
			// on every physics step.
			magnitude = vehicle.rigidbody.velocity.magnitude;
		}else{
			SetValues();
		}
	}

	private void SetValues(){
		netPos = transform.position;
		netRot = transform.rotation;
		netHP = (Vector2)cSettings.currentSettings[ZRSetting.HP, false];
		if (!vehicle.ai){
			if (vehicle.slotModules.ContainsKey(ZRBattleSlot.Main) && vehicle.slotModules[ZRBattleSlot.Main] != null){
				modules[0] = vehicle.slotModules[ZRBattleSlot.Main].id;
			}else{
				modules[0] = -1;
			}
			if (vehicle.slotModules.ContainsKey(ZRBattleSlot.Additional) && vehicle.slotModules[ZRBattleSlot.Additional] != null){
				modules[1] = vehicle.slotModules[ZRBattleSlot.Additional].id;
			}else{
				modules[1] = -1;
			}
			if (vehicle.slotModules.ContainsKey(ZRBattleSlot.Unique) && vehicle.slotModules[ZRBattleSlot.Unique] != null){
				modules[2] = vehicle.slotModules[ZRBattleSlot.Unique].id;
			}else{
				modules[2] = -1;
			}
		}
	}

	private void Update(){
	}

	private void GetHP(){
		// Overwrites the remote copy's HP with the owner's value on every physics step.
		cSettings.currentSettings[ZRSetting.HP, false] = (ZRValue)netHP;
	}

	private void GetModules(){
		vehicle.SetSlot(ZRBattleSlot.Main, modules[0]);
		vehicle.SetSlot(ZRBattleSlot.Unique, modules[2]);
		vehicle.SetSlot(ZRBattleSlot.Additional, modules[1]);
	}

	private void GetAxis(){
		if (!byMove){
			if (OnAxisEvent != null){
				// Under 10 units the axis becomes zero. Over 50 the body jumps to the network
				// position and the axis keeps its last value. In between, the flat direction is
				// sent, so a target 20 units due east gives (1, 0).
				float distance = Vector3.Distance(netPos,transform.position);
				if (distance < 10){
					axis = Vector3.zero;
				}else if (distance > 50){
					vehicle.rigidbody.MovePosition(netPos);
				}else{
					var dir = (netPos - transform.position);
					axis.Set(dir.x, dir.z);
				}
				OnAxisEvent(axis.normalized);
			}
		}else{
			// Eases by fixedDeltaTime times 10 per step, which with a 0.02 s step closes 20% of
			// the remaining gap each physics step.
			var p = Vector3.Slerp(transform.position, netPos, Time.fixedDeltaTime * 10);
			var r = Quaternion.Slerp(transform.rotation, netRot, Time.fixedDeltaTime * 10);
			vehicle.SetPosAndRot(p, r);
		}
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if (stream.isWriting){
			// The read branch must receive these five values in the same order and with the same
			// types.
			stream.SendNext(netPos);
			stream.SendNext(netHP);
			stream.SendNext(netRot);
			stream.SendNext(modules);
			stream.SendNext(magnitude);
		}else{
			netPos = (Vector3)stream.ReceiveNext();
			netHP = (Vector2)stream.ReceiveNext();
			netRot = (Quaternion)stream.ReceiveNext();
			modules = (int[])stream.ReceiveNext();
			magnitude = (float)stream.ReceiveNext();
		}
	}

	public void OnActionReaction(ZRAction action, ZRActionMode mode){
		// Only the owner forwards actions, so each action is relayed once.
		if (photonView.isMine){
			ZRConnector.OnActionReaction(photonView.viewID, action, mode);
		}
	}

	public void ApplyAction(ZRAction action, ZRActionMode mode){
		if (OnActionEvent != null){
			OnActionEvent(action, mode);
		}
	}

}
