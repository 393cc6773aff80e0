/*
 * Streams the spawner's item id from the view's owner; receiving clients display it through
 * ZRSpawner.ShowItem.
 */
using UnityEngine;
public class ZRSpawnerSync : Photon.MonoBehaviour {
	private ZRSpawner spawner;
	void Start () {
		spawner = GetComponent<ZRSpawner>();
	}
	void Update () {
	}
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if (stream.isWriting){
			stream.SendNext(spawner.itemId);
		}else{
			spawner.itemId = (int)stream.ReceiveNext();
		}
	}
}
