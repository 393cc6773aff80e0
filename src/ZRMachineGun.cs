/*
 * A hitscan gun. Use takes the current point, or every point when pointCurrent is -1, plays a
 * muzzle effect parented to each point and raycasts 100 units forward. A hit plays an effect and a
 * sound. If the collider has settings and belongs to another side, it takes damage scaled by the
 * owner's Damage coefficient and a possible critical multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRMachineGun : ZRModule {


	public int hitsCount = 1;
	public float muzzlesSize = 2.5f;
	public float hitsSize = 0.75f;

	public override void Use(ZRCommonSettings target)
	{
		List<Transform> shootingPoints = new List<Transform> ();
			
		if (pointCurrent >= 0) {
				shootingPoints.Add (points[pointCurrent]);
		} else {
			shootingPoints.AddRange (points);
		}

		Use (shootingPoints, target);		
	}

	void Use(List<Transform> points, ZRCommonSettings target) {
		for (int i = 0; i < points.Count; i++) {
			Use (points[i], target);
		}
	}

	void Use(Transform point, ZRCommonSettings target) {

		// Parenting makes the muzzle flash follow the point as it moves.
		GameObject effect = ZREffects.Play (useEffect, -1, point.position, point.rotation, muzzlesSize);
		if (effect != null) effect.transform.parent = point.transform;
		Hit (point, target);

	}

	void Hits(Transform point, ZRCommonSettings target) {

		RaycastHit[] hits = Physics.RaycastAll (point.position, point.forward, 100);

		RaycastHit hit;
		int k = 0;
		for (int i = 0; i < hits.Length; i++) {
			hit = hits [i];
			if(CheckHit (hit)) k++;
			ZREffects.Play (hitEffect, -1, hit.point - point.forward*1, point.rotation, hitsSize);
			ZRSounds.Play (hitSound, hit.point);
			if (k >= hitsCount) break;
		}
	}

	void Hit(Transform point, ZRCommonSettings target) {
		
		RaycastHit hit;

		if (Physics.Raycast (point.position, point.forward, out hit, 100)) {
			
			CheckHit (hit);
			// The effect is placed one unit back from the hit point, toward the muzzle.
			ZREffects.Play (hitEffect, -1, hit.point - point.forward*1, point.rotation, hitsSize);
			ZRSounds.Play (hitSound, hit.point);

		}
	}

	bool CheckHit(RaycastHit hit) 
	{
		ZRCommonSettings cs = hit.collider.GetComponent<ZRCommonSettings> ();
		if (cs == null) return false;
		// A teamed target is spared when it is on the owner's team; a teamless target is spared
		// only when it is the owner itself.
		if (cs.team != -1) {
			if(cs.team == owner.team) return false;
		} else if(cs == owner.commonSettings) return false;

		float criticalStrike = 1;

		if (settings.Contains (ZRSetting.CriticalStrike)) {
			if(Random.Range(0.0f, 1.0f) < settings[ZRSetting.CriticalStrike, false]) {
					// The integer Random.Range excludes its upper bound, so the multiplier here is
					// 2.
					criticalStrike = Random.Range(2, 3);
				}
		}

		// Damage is negated and truncated, for example a roll of 10 × koef 1.5 × crit 2 = 30 gives
		// a delta of -30.
		int delta = -(int)( settings[ZRSetting.Damage, false].RandomValue () * koefs[ZRSetting.Damage, false].current * criticalStrike);
		cs.Change (ZRSetting.HP, delta, damageType, owner, buffId, id);
		return true;

	}

	void OnDrawGizmosSelected() {

		if (points.Length > 0 && pointCurrent >= 0) {
			Gizmos.DrawSphere (points [pointCurrent].transform.position, 0.25f);
			Debug.DrawRay (points [pointCurrent].transform.position, points [pointCurrent].transform.forward, Color.yellow);
		}
	}


}
