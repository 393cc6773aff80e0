/*
 * A projectile. Shoot pushes it forward with the Speed setting and stores the settings, the owner
 * and optionally the target. Any trigger contact other than the owner's collider makes it explode
 * with area damage, an effect and a sound, and then it is destroyed.
 */
using UnityEngine;

public class ZRShell : MonoBehaviour {

	
	public ZRSettings settings;
	public ZRCommonSettings target;
	public ZRVehicle owner;
	public new Rigidbody rigidbody;

	public int effect = -1;
	public string sound = "Explosion";
	public int buffId = -1;

	public virtual void Shoot(ZRSettings settings, ZRVehicle owner) {
		
		
		// The speed is read from the incoming settings before they are cloned.
		rigidbody.AddForce (settings[ZRSetting.Speed, false] * transform.forward);
		this.owner = owner;
		this.settings = settings.Clone ();
			
	}

	public virtual void Shoot(ZRSettings settings, ZRVehicle owner, ZRCommonSettings target) {
		
		
		rigidbody.AddForce (settings[ZRSetting.Speed, false] * transform.forward);
		this.owner = owner;
		this.settings = settings.Clone ();
		this.target = target;
	}

	void Awake() {
		rigidbody = GetComponent<Rigidbody>();
	}

	public virtual void Update () {
	
	}

	void OnTriggerEnter(Collider coll) {

		DeathHandler (coll);

	}

	public virtual void DeathHandler(Collider coll) {

		// Only the collider found on the owner's own object is ignored; other colliders on the
		// owner still set it off.
		if (coll == owner.GetComponent<Collider>()) return;

		Death ();
	}

	public void Death() {
		
		ZRGameController.Explosion (transform.position, settings, owner, buffId);
		ZREffects.Play (effect, 0, transform.position, transform.rotation);
		ZRSounds.PlayForce (GetComponent<AudioSource> (), sound);
		Destroy (gameObject);
		
	}

}
