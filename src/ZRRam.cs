/*
 * Collision damage between two rams. When a ram hits another ram, it takes the other ram's random
 * Damage times a mass ratio and a speed ratio.
 */
using UnityEngine;

public class ZRRam : ZRModule {


    public override void Start()
    {
        owner = GetComponent<ZRVehicle>();
    }

    public override void Use(ZRCommonSettings target)
    {

    }

	void OnCollisionEnter(Collision coll) 
	{
		ZRRam ram = coll.gameObject.GetComponent<ZRRam> ();
        if (ram != null) {
            
			// Adding 1 avoids division by zero; for example, an other mass of 9 and an own mass of
			// 4 give a ratio of 2.
			float massRatio = (ram.owner.settings [ZRSetting.Mass, false].current + 1.0f)
                /
				(owner.settings [ZRSetting.Mass, false].current + 1.0f);

			float speedRatio = 0;
			if (owner.sync != null) {


				// The speed ratio is clamped to 0–3, so a much faster attacker at most triples the
				// damage.
				speedRatio = Mathf.Clamp ((ram.owner.sync.magnitude + 1.0f)
					/
					(owner.sync.magnitude + 1.0f), 0 , 3);
			} else {
				speedRatio = Mathf.Clamp ((ram.GetComponent<Rigidbody> ().velocity.magnitude + 1.0f)
					/
					(GetComponent<Rigidbody> ().velocity.magnitude + 1.0f), 0, 3);
			}
				

            float k = massRatio * speedRatio;

            float damage = ram.settings[ZRSetting.Damage, false].RandomValue();

            float delta = damage * k;

			
			owner.commonSettings.Change (ZRSetting.HP, -(int)delta, damageType,  ram.owner, -1, ram.id);

        }
	}
}
