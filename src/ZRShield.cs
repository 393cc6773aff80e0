/*
 * A temporary shield. Use runs a coroutine that, for Duration seconds, puts this module's Armor
 * into the owner's current settings, shows an effect on the current point and listens to the
 * owner's setting changes. Each change made by a performer hits that performer back with Damage
 * times the change's delta, at most once per cooldown.
 */
using UnityEngine;
using System.Collections;

public class ZRShield : ZRModule
{
    public override void Use(ZRCommonSettings target)
    {
		StartCoroutine (UseRoutine(settings[ZRSetting.Duration, false].current));
    }



	IEnumerator UseRoutine(float t)
	{
		Enable (true);

		GameObject eff = null;
		if (useEffect != -1) {
			 eff = ZREffects.Play (useEffect, -1, owner.transform.position, owner.transform.rotation);
			eff.transform.parent = points [pointCurrent].transform;
			eff.transform.localPosition = Vector3.zero;
			eff.transform.localScale = Vector3.one;
		}

		yield return new WaitForSeconds (t);

		if (eff != null)
			Destroy (eff);
		
		Enable (false);
	}

	void Enable(bool enable) {
		if (owner == null || owner.commonSettings == null) return;


		if (enable) {
			owner.commonSettings.OnSettingChangeEvent += OnSettingChangeReaction;
			owner.commonSettings.currentSettings [ZRSetting.Armor, false] = settings [ZRSetting.Armor, false].Clone ();
		} else {
			owner.commonSettings.OnSettingChangeEvent -= OnSettingChangeReaction;
			// Clearing Armor ends the shield; UnSubscribe does the same, so the shield cannot
			// outlive the module.
			owner.commonSettings.currentSettings [ZRSetting.Armor, false] = null;

		}

	}

	public void OnSettingChangeReaction(ZRSetting setting, float delta, ZRVehicle performer) {
		if (rate.current > 0 || performer == null)
			return;

		rate.Refresh ();

		performer.commonSettings.HPChange (settings [ZRSetting.Damage, false].RandomValue () * delta, owner, ZRDamageType.Explosion, id);
	}

    public override void UnSubscribe()
    {
		Enable (false);
		base.UnSubscribe ();
    }
}
