/*
 * Fires a timed series of explosions from the current point. When the Count setting is full, a
 * coroutine repeats one step until Count reaches zero and then refills it: wait Duration, play the
 * effect and sound, then deal area damage through the game controller.
 */
using UnityEngine;
using System.Collections;

public class ZRExplosionGenerator : ZRModule {


    public override void Use(ZRCommonSettings target)
    {
		if (settings[ZRSetting.Count, false].peaked) StartCoroutine (ExplosionGeneratorRoutine ());
    }

	IEnumerator ExplosionGeneratorRoutine() {
		
		while (settings[ZRSetting.Count, false].current > 0) {
			
			yield return new WaitForSeconds (settings[ZRSetting.Duration, false].current);
			ZREffects.Play (useEffect, -1, points [pointCurrent].transform.position, points [pointCurrent].transform.rotation, settings[ZRSetting.Scope, false].current/3);
			ZRSounds.PlayForce (audioSourceUse, useSound);
			ZRGameController.Explosion (points[pointCurrent].transform.position, settings, owner, buffId);
			settings [ZRSetting.Count, false].current -= 1;
		}

		settings [ZRSetting.Count, false].Refresh ();
	}
}
