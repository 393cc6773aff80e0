/*
 * Picks a target for a module and turns its turret and cannon. Start takes the shared target list
 * from the game controller and the module on the same object. Aiming returns the first listed
 * target that is alive, is not the module's owner, is not on the same team and lies within 30
 * units of the cannon. LookAt and LookDirection set each transform's rotation, then keep only one
 * local Euler axis: yaw for the turret and pitch for the cannon.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRGuidanceSystem : MonoBehaviour {


    /// <summary>
    /// -1 means no team; Init sets it to the owner's team when a module subscribes.
    /// </summary>
    public int team = -1;
	public Transform turret;
	public Transform cannon;
	public List<ZRCommonSettings> targets = new List<ZRCommonSettings>();

	ZRModule module;

	void Start() {

		if (module == null) module = GetComponent<ZRModule> ();
		targets = ZRGameController.instance.allTargets;
	}

    public void Init(int team) {

        this.team = team;
    }
	void OnDestroy() {

	}

	Vector2 forwXZ;
	Vector2 dirXZ;


	ZRCommonSettings tmpTarget;
	Transform tmpTargetTr;
	Vector3 tmpCannonPos;
	Vector3 tmpCannonForward;

	public ZRCommonSettings Aiming() {


		if (cannon == null) return null;

		for (int i = 0; i < targets.Count; i++) {


			tmpTarget = targets [i];
			if (tmpTarget == null || tmpTarget.destroyed) 
				continue;



			if (tmpTarget == module.owner.commonSettings) continue;

			tmpTargetTr = tmpTarget.transform;


			// A target with team -1 passes this check even when this system's team is also -1.
			if (tmpTarget.team != -1 && team == tmpTarget.team) continue;


			tmpCannonPos = cannon.position;
			tmpCannonForward = cannon.forward;
			if (Vector3.Distance (tmpCannonPos, tmpTargetTr.position) > 30.0f) continue;


			forwXZ.Set (tmpCannonForward.x, tmpCannonForward.z);

			Vector3 dir = tmpTargetTr.position - tmpCannonPos;
			dirXZ.Set (dir.x, dir.z);

			return tmpTarget;
		}
				
		return null;

	}

	public void LookDirection(Vector3 direction) {
		RotateDirection (turret, direction);
		RotateDirection (cannon, direction);
	}

	void RotateDirection(Transform tr, Vector3 direction) {
		Rotate (turret, direction, Vector3.up, 360.0f, true);
		Rotate (cannon, direction, Vector3.right, 360.0f, true);
	}


	public void LookAt(Vector3 point) {


		Rotate (turret, point, Vector3.up);
		// Cannon pitch is limited to between -30 and 30 degrees.
		Rotate (cannon, point, Vector3.right, 30);

	}

	void Rotate(Transform tr, Vector3 position, Vector3 axis, float clamp = 360, bool dir = false) {

		if (tr == null) return;

		Vector3 direction = dir ? position : position - tr.position;

		tr.transform.rotation = Quaternion.LookRotation (direction);
		Vector3 angle = tr.transform.localEulerAngles;

		// A dot product with a unit axis picks one Euler component, and values above 180 become
		// negative (350 becomes -10), so the clamp works the same way on both sides.
		float axisAngle = Vector3.Dot (angle, axis);
		if (axisAngle > 180)
			axisAngle -= 360;

		axisAngle = Mathf.Clamp (axisAngle, -clamp, clamp);

		angle = axis * axisAngle;
		tr.transform.localEulerAngles = angle;
	}
}
