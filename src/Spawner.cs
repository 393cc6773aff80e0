/*
 * Runs a timed, weighted random item spawner. Update counts down only while the spawner is empty,
 * and only in single player or on the master client; Rand then picks an entry and stores its item
 * id. ShowItem runs on every client and reacts to that id: it parents the item under the spawner
 * and plays the particle once per spawn, and it stops the particle once the id is back to -1. On
 * remote clients the id arrives through ZRSpawnerSync, and GetIt clears it on the master.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZRSpawnSettings {
	/// <summary>
	/// Id stored into ZRSpawner.itemId when this entry is chosen; -1 there means nothing is
	/// spawned.
	/// </summary>
	public int itemId;
	public string name = "Item 1";
	[Range(0, 1)]
	public float probability = .5f;
}

public class ZRSpawner : ZRPickItem {

	/// <summary>
	/// Weighted entries, summed once in Start, so edits made to this list after Start do not change
	/// the total used by Rand.
	/// </summary>
	public List<ZRSpawnSettings> spawnObjects = new List<ZRSpawnSettings>();
	/// <summary>
	/// Set once the current item has been parented, so ShowItem does the attach work only once per
	/// spawn; Spawn clears it again.
	/// </summary>
	public bool show;
	/// <summary>
	/// -1 means empty; any other value pauses the countdown until the item is taken.
	/// </summary>
	public int itemId = -1;
	public ZRValue timer = new ZRValue(0, 5, 5); // время между респавном предметов
	public float summ;
	public ParticleSystem particle;
	public float sum;
	public float rnd;
	
	public ZRPlayerMode playerMode = ZRPlayerMode.Single;

	public override void Start(){
		playerMode = ZRGameController.instance.playerMode;
		for (var i = 0; i < spawnObjects.Count; i++){
			summ += spawnObjects[i].probability;
		}
	}
	
	void Update () {
		ShowItem();
		// ShowItem above runs on every client, but only single player or the master client counts
		// down and rolls.
		if (playerMode == ZRPlayerMode.Multiplayer && !PhotonNetwork.isMasterClient){
			return;
		}
		if (itemId != -1) return;
		timer.current -= Time.deltaTime;
		if (timer.current < 0){
			Rand();
			// The timer is refreshed only after a roll, and it is not touched at all while an item
			// is present.
			timer.Refresh();
		}
	}

	private void ShowItem(){
		if (itemId == -1){
			// Returning here leaves show unchanged; Spawn resets it before the next item appears.
			if (particle.isPlaying) particle.Stop();
			return;
		}
		if (show){
			return;
		}
		show = true;
		particle.Play();
		var item = ZRModulesContainer.GetItem(itemId);
		item.transform.parent = transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.identity;
	}

	public void HideItem(){
		itemId = -1;
	}

	public override void GetIt(ZRVehicle vehicle){
		if (playerMode == ZRPlayerMode.Multiplayer && !PhotonNetwork.isMasterClient){
			return;
		}
		if (itemId == -1){
			return;
		}
		// Only the master clears the id; other clients follow through the synced value and stop
		// their particle in ShowItem.
		HideItem();
	}

	/// <summary>
	/// Walks the entries from a full total downward and picks the first one where the remaining sum
	/// falls to rnd or below. With weights 0.5, 0.3, 0.2 and rnd 0.4: after entry 0 the sum is 0.5,
	/// which is above rnd; after entry 1 it is 0.2, so entry 1 spawns. With an empty list summ is
	/// 0, the loop never runs and nothing spawns.
	/// </summary>
	private void Rand(){
		rnd = UnityEngine.Random.Range(0.0f, summ);
		sum = summ;
		for (var i = 0; i < spawnObjects.Count; i++){
			sum -= spawnObjects[i].probability;
			if (sum <= rnd){
				Spawn(spawnObjects[i].itemId);
				return;
			}
		}
	}

	private void Spawn(int itemId){
		this.itemId = itemId;
		show = false;
	}

	private void OnDrawGizmos(){
		if (spawnObjects.Count > 0){
			Gizmos.DrawIcon(transform.position + Vector3.up, spawnObjects[0].name);
		}
		Gizmos.DrawCube(transform.position, new Vector3(1.5f, .25f, 1.5f));
	}

}
