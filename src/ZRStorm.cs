/*
 * Implements a storm module. On use it gathers every ZRCommonSettings within AttackLength, except
 * the owner's, and starts a coroutine. The coroutine fires bolts at rate.max-second intervals
 * until the bolts counter runs out, then refreshes it for the next use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZRStorm : ZRModule {

	public ZRCommonSettings[] trgts;
	public int bolt = 5;
	public ZRValue bolts = new ZRValue(10);

	public override void Use(ZRCommonSettings target){
		trgts = GameObject.FindObjectsOfType<ZRCommonSettings>();
		List<ZRCommonSettings> coll = new List<ZRCommonSettings>();
		for (int i = 0; i < trgts.Length; i++){
			if (trgts[i] == owner.commonSettings){
				continue;
			}
			// Targets are fixed at Use time, so units that move in or out of range afterwards are
			// not updated.
			if (Vector3.Distance(transform.position, trgts[i].transform.position) < settings[ZRSetting.AttackLength, false].current){
				coll.Add(trgts[i]);
			}
		}
		StartCoroutine(DelayRoutine(rate.max, coll));
	}

	private IEnumerator DelayRoutine(float t, List<ZRCommonSettings> targets){
		while (bolts.current > 0){
			// Without a live target, the bolt effect still plays at a random point within
			// AttackLength.
			Vector3 pos = transform.position + (Random.insideUnitSphere * settings[ZRSetting.AttackLength, false].current);
			if (targets.Count != 0){
				var tr = targets[Random.Range(0, targets.Count)];
				if (tr != null){
					// Damage is a random value from the Damage setting times the Damage koef,
					// applied as a negative HP change credited to the owner.
					tr.Change(ZRSetting.HP, -settings[ZRSetting.Damage, false].RandomValue() * koefs[ZRSetting.Damage, false].current, damageType, owner, -1, id);
					pos = tr.transform.position;
				}
			}
			ZREffects.Play(bolt, -1, pos, Quaternion.identity);
			// Every use shares this counter, so a second use while bolts are still firing uses up
			// the same remaining bolts.
			bolts.current--;
			yield return new WaitForSeconds(t);
		}
		bolts.Refresh();
	}

}
