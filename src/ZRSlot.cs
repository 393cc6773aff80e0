/*
 * A component that only marks an object with a battle slot value.
 */
using UnityEngine;

public class ZRSlot : MonoBehaviour {

	public ZRBattleSlot slot;


}
