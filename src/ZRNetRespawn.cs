/*
 * Marks a team spawn point that ZRConnector groups by team.
 */
using UnityEngine;

public class ZRNetRespawn : MonoBehaviour {
    public int team = -1;
    void OnDrawGizmos(){
		Gizmos.DrawSphere(transform.position, 10);
	}
}
