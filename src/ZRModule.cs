/*
 * Base class for vehicle modules. Start scales the settings, adds a buff point on the first point
 * and, for the Main slot, an aiming line. Subscribe binds the module to its owner: action input
 * comes from local input or from network sync, and it also hooks buff changes and starts an aiming
 * coroutine that runs every half second. OnActionReaction checks a press against Cage, action type
 * and cooldown, picks points, spends Cage, syncs and calls the subclass's Use. FixedUpdate ticks
 * the cooldown, refills Cage and turns the guidance system.
 */
using UnityEngine;
using System.Collections;

public abstract class ZRModule : ZRPickItem
{

	public int id;

	public Sprite icon;
    public ZRAction action =  ZRAction.Shoot;
    public ZRSettings settings = new ZRSettings();
	public PointsMode pointsMode;
	public Transform[] points;
    public ZRGuidanceSystem guidanceSystem;
    public ZRCommonSettings target;
	public ZRBattleSlot slot;
	public int useEffect;
	public int hitEffect;
	public ZRDamageType damageType;

	public string useSound = "Rifle";
	public string hitSound = "Ricochet";
	public int buffId = -1;

	/// <summary>
	/// Cooldown between uses, counted down in FixedUpdate; it keeps its default when RPM is not
	/// positive.
	/// </summary>
	protected ZRValue rate = new ZRValue();
	/// <summary>
	/// The owner's current buffed settings, which subclasses use as damage multipliers.
	/// </summary>
	protected ZRSettings koefs = new ZRSettings();

    public ZRVehicle owner;
	ZRBuffPoint buffPoint;
	/// <summary>
	/// -1 means every point at once (Together mode).
	/// </summary>
	protected int pointCurrent = 0;

	bool net = false;
	ZRNetworkSync sync;


	protected AudioSource audioSourceUse;
    
	LineRenderer lineRenderer;

	public override void Start() {

		if (slot == ZRBattleSlot.Main || slot == ZRBattleSlot.Unique) {
			if (ZRStaff.instance != null) {
				// Main and Unique slots are scaled by the per-id module settings when that data
				// is present.
				ZRSettings setts = ZRStaff.GetModules () [id].GetSettings ();
				setts.Init ();
				settings.Multyply (setts);
			}		
		}

		// Needs at least one point; points[0] also hosts the buff point and the aiming line.
		buffPoint = points [0].gameObject.AddComponent<ZRBuffPoint>();
		buffPoint.buffIds.Add (2);
		buffPoint.buffIds.Add (3);
		buffPoint.buffIds.Add (5);
		buffPoint.Init ();
		if (slot == ZRBattleSlot.Main && lineRenderer == null) {
			lineRenderer = gameObject.AddComponent<LineRenderer>();
			lineRenderer.SetVertexCount (2);
			lineRenderer.useWorldSpace = true;
			lineRenderer.material = ZRGameController.instance.laserMaterial;
			lineRenderer.SetColors(ZRGameController.instance.laserStartColor, ZRGameController.instance.laserEndColor);
			lineRenderer.SetWidth(ZRGameController.instance.laserStartWidth, ZRGameController.instance.laserEndWidth);
		}
		UpdateRate ();
		base.Start ();
	}


	void UpdateRate() {
		
		float rpm = settings [ZRSetting.RPM, false].max;
		if (rpm > 0) {
			// Seconds per use from rounds per minute, for example 120 RPM gives 0.5 s.
			rate = new ZRValue (60.0f / rpm);
		}
		settings.Init ();
		
	}
				
	void OnDestroy() {
        UnSubscribe();
	}

    bool subscribed;

	public void Subscribe(ZRVehicle owner, ZRNetworkSync sync) {
        
		// A second subscription would attach every event handler twice.
		if (subscribed) return;
        subscribed = true;
        
        
		if (slot == ZRBattleSlot.Main) settings [ZRSetting.Cage, false].Refresh ();
		if (slot == ZRBattleSlot.Unique) settings [ZRSetting.Cage, false].Reset ();
       
        

		this.owner = owner;
		this.sync = sync;

		audioSourceUse = owner.GetComponent<AudioSource> ();
		
		if (guidanceSystem != null) {
            
            guidanceSystem.Init(owner.team);
		}

		// Local or unsynced vehicles listen to input, and remote copies listen to sync events; net
		// records which one UnSubscribe must detach from.
		if (sync == null || (sync != null && sync.photonView.isMine)) {
			
			ZRInput.OnActionEvent += OnActionReaction;
			net = false;
		} else {
			sync.OnActionEvent += OnActionReaction;
			net = true;
		}

		owner.commonSettings.OnBuffStatusChangedEvent += OnBuffStatusChangedReaction;

		// Called once now so koefs are set before the first use.
		OnBuffStatusChangedReaction ();

		// Restarting the coroutine keeps a single aiming loop if Subscribe runs again after
		// UnSubscribe.
		StopAllCoroutines ();
		StartCoroutine (Aiming (0.5f));

	}

	void OnBuffStatusChangedReaction() {
		
			if (owner == null) return;
			owner.commonSettings.UpdateCurrentSettings (false);
			koefs = owner.commonSettings.currentSettings;
			koefs.Init ();
	}

	public virtual void UnSubscribe() {
		subscribed = false;
		if (!net) {
			ZRInput.OnActionEvent -= OnActionReaction;
		} else {
			sync.OnActionEvent -= OnActionReaction;
		}
		if (owner != null) owner.commonSettings.OnBuffStatusChangedEvent -= OnBuffStatusChangedReaction;
		OnBuffStatusChangedReaction ();
	
	}

	public void FixedUpdate() {
		// The aiming line updates only when the owner is the vehicle that GetController returns.
		if (owner == ZRGameController.GetController ()) {
			Laser ();
		}
		Rotate ();

		UpdateSettings ();
	}

	public override void GetIt(ZRVehicle vehicle) {

		vehicle.InstallModule (this);
	}

	void UpdateSettings() {
		
		if (rate.current > 0) {
			rate.current -= Time.fixedDeltaTime;
		}

		if (settings [ZRSetting.Reduction, false].current > 0) {

			ZRValue value = settings [ZRSetting.Cage, false];

			// The refill per tick is Reduction percent of max per second, for example Reduction
			// 10, max 50 and a step of 0.02 s adds 0.1.
			if(!value.peaked) value.current += settings [ZRSetting.Reduction, false].current * value.max * 0.01f * Time.fixedDeltaTime;

			if (value.peaked) {
				value.Refresh ();
			}

		}
	}

	IEnumerator Aiming(float t) {
		
		while (true) {
			
			yield return new WaitForSeconds (t);
			if (guidanceSystem == null)
				continue;
			
			ZRCommonSettings nTarget = guidanceSystem.Aiming ();

			// HP bars are toggled only on the owning side, while target is updated on every copy.
			if (sync == null || (sync != null && sync.photonView.isMine)) {
				
				if (target != nTarget && target != null) target.ShowHP (false);
						
				if (nTarget != null) nTarget.ShowHP (true);
			}
			target = nTarget;
		}
	}
	
	void Laser() {

		if (lineRenderer == null) return;
		if (target != null) {
			lineRenderer.enabled = true;
			lineRenderer.SetPosition (0, points [0].transform.position);
			lineRenderer.SetPosition (1, points[0].transform.position + points[0].transform.forward*15);
		} else {
			lineRenderer.enabled = false;
		}

	}

	void Rotate() {
		if (guidanceSystem == null)
			return;

		if (target == null) {
				
			if (owner != null) guidanceSystem.LookDirection (owner.transform.forward);

		} else {
				
			guidanceSystem.LookAt (target.transform.position + Vector3.up *2);

		}
	}


	public void OnActionReaction(ZRAction action, ZRActionMode mode) {

		// When a use costs Cage, it is refused if Cage is at its minimum or would go negative, for
		// example Cage 3 with Spending 5.
		if (settings[ZRSetting.Spending, false].current != 0) {
			if (settings [ZRSetting.Cage, false].minimum) {
				return;
			}
			if (settings [ZRSetting.Cage, false].current - settings[ZRSetting.Spending, false].current < 0) {
				return;
			}
		}

		// Presses in other modes, other actions and a running cooldown are ignored.
		if (mode != ZRActionMode.Down)
			return;

		if (this.action != action)
			return;

		if ((float)rate > 0)
			return;




		switch (pointsMode) {
		case PointsMode.Random:
			pointCurrent = Random.Range (0, points.Length);
			break;

		case PointsMode.Alternately:
			pointCurrent++;
			// Alternately cycles through 0, 1, ..., last and then wraps back to 0.
			if (pointCurrent > points.Length - 1) {
				pointCurrent = 0;
			}
			break;

		case PointsMode.Together:
			pointCurrent = -1;
			break;

		}

		rate.Refresh ();

		// Forwards the accepted action to the sync component.
		if(sync != null)
			 sync.OnActionReaction (action, mode);

		if (settings [ZRSetting.Spending, false].current != 0) {
			settings [ZRSetting.Cage, false].current -= settings [ZRSetting.Spending, false].current;	
		}

		Perform();

	}

	public void ChangeSettings(ZRSettings setts, ZRSetMode mode) {
		setts.Init ();
		settings.Koef (setts);

		// The rate is rebuilt only when the change includes RPM.
		if (setts.Contains (ZRSetting.RPM))
			UpdateRate ();
		
	}

	void Perform() {
		ZRSounds.PlayForce (audioSourceUse, useSound);

		Use (target);
	}

	public void OnTargetReaction(ZRCommonSettings target) {
		this.target = target;
	}

    public abstract void Use(ZRCommonSettings target);
}
