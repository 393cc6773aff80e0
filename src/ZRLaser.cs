/*
 * Each use plays a muzzle effect at the first point and refills and shows the beam. If the beam's
 * target has settings, it takes fire damage of a random Damage roll times the owner's Damage
 * coefficient. A hit effect then plays at the beam's end.
 */
using UnityEngine;

public class ZRLaser : ZRModule {


    public ZRLaserEffect laserEffect;

	public override void Start()
    {
		base.Start ();
    }
    public override void Use(ZRCommonSettings target)

    {
		ZREffects.Play (useEffect, -1, points[0].position, points[0].rotation, 1);
		laserEffect.Shoot ();
		if(!laserEffect.gameObject.activeSelf) laserEffect.gameObject.SetActive(true);

		if (laserEffect.target != null) {
			ZRCommonSettings cs = laserEffect.target.GetComponent<ZRCommonSettings> ();
			if (cs != null) {
				cs.Change (ZRSetting.HP, -settings [ZRSetting.Damage, false].RandomValue () * koefs[ZRSetting.Damage, false].current, ZRDamageType.Fire, owner, -1, id);
			}
		}

		ZREffects.Play (hitEffect, -1, laserEffect.targetHitPosition, points[0].rotation, 1);
    }
}
