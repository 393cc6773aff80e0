/*
 * Draws a two-layer beam with line renderers every frame. Shoot refills activeTime, and Update
 * drains it and deactivates the object once it drops below zero. While activated, both beam widths
 * swing back and forth between their min and max, the end point comes from a forward raycast or
 * the target's position, and the texture scrolls. Otherwise the beam collapses to its start point.
 * The raycast also sets target, which ZRLaser reads to apply damage.
 */
using UnityEngine;

public class ZRLaserEffect : MonoBehaviour {

	public Transform shootPoint;

	public Transform target;

    public bool activated;

	/// <summary>
	/// Only the start widths are checked against min and max; the end widths change by the same
	/// step.
	/// </summary>
	public ZRValue innerLaserStartWidth = new ZRValue(1);
	public ZRValue innerLaserEndWidth = new ZRValue(1);

	public ZRValue outerLaserStartWidth = new ZRValue(1);
	public ZRValue outerLaserEndWidth = new ZRValue(1);

	public ZRValue activeTime = new ZRValue(1);

	public LineRenderer InnerLaserLineRender;
	public LineRenderer OuterLaserLineRender;
	public Color LaserBeamColor;

	public float thicknessSpeed = 1;

	public bool offsetTexture = true;
	public float offsetSpeed = 5;

	public bool lineSight = true;

	Vector3 laserStartPoint;
	Vector3 laserEndPoint;

	Ray shootRay;
	RaycastHit hit;
	/// <summary>
	/// Width direction: 1 grows and -1 shrinks, flipped when the start width reaches a bound.
	/// </summary>
	int dirInner = 1;
	int dirOuter = 1;
	public Vector3 targetHitPosition;
    void Update()
    {
        UpdateLaserBeam();

    }

	public void Shoot() {
		activeTime.Refresh ();
	}
    void UpdateLaserBeam( ) {
		

		activeTime.current -= Time.deltaTime;
		// Deactivating stops Update, which is why ZRLaser reactivates the object after each Shoot.
		if (activeTime.current < 0) gameObject.SetActive (false);
		laserStartPoint =  shootPoint.position;

        if (activated)
        {
			InnerLaserLineRender.SetColors(LaserBeamColor, LaserBeamColor);
            OuterLaserLineRender.SetColors(LaserBeamColor, LaserBeamColor);


			if (dirInner > 0) {
				if (innerLaserStartWidth.current >= innerLaserStartWidth.max) dirInner = -1;
			} else {
				if (innerLaserStartWidth.current <= innerLaserStartWidth.min) dirInner = 1;
			}

			if (dirOuter > 0) {
				if (outerLaserStartWidth.current >= outerLaserStartWidth.max) dirOuter = -1;
			} else {
				if (outerLaserStartWidth.current <= outerLaserStartWidth.min) dirOuter = 1;
			}

			// The step per frame is thicknessSpeed times deltaTime, for example 1 × 0.02 = 0.02
			// width units, so a width can pass its bound by one step before it reverses.
			innerLaserStartWidth += (dirInner * thicknessSpeed * Time.deltaTime);
			innerLaserEndWidth += (dirInner * thicknessSpeed * Time.deltaTime);
			outerLaserStartWidth += (dirOuter * thicknessSpeed * Time.deltaTime);
			outerLaserEndWidth += (dirOuter * thicknessSpeed * Time.deltaTime);

			InnerLaserLineRender.SetWidth(innerLaserStartWidth, innerLaserEndWidth);
			OuterLaserLineRender.SetWidth(outerLaserStartWidth, outerLaserEndWidth);


            if (!InnerLaserLineRender.enabled)
            {
                InnerLaserLineRender.enabled = true;
            }

            if (!OuterLaserLineRender.enabled)
            {
                OuterLaserLineRender.enabled = true;
            }

			// Without line of sight and with no target, the end stays at the muzzle, giving a
			// zero-length beam.
			targetHitPosition = shootPoint.position;

			if (lineSight) { 
	        	targetHitPosition = CheckLOSOnTarget ();
			} else {
				if (target != null) targetHitPosition = target.position;
			}
			

			laserEndPoint = targetHitPosition;
        
        }
		else
        {
            if (InnerLaserLineRender.enabled)
            {
                InnerLaserLineRender.enabled = false;
            }
            if (OuterLaserLineRender.enabled)
            {
                OuterLaserLineRender.enabled = false;
            }

            laserEndPoint = laserStartPoint;
        }

		if (offsetTexture) {
			
			// Only the inner material scrolls; the offset grows with time, so offsetSpeed 5 moves
			// the texture 5 units per second.
			float x = Time.time * offsetSpeed;
			InnerLaserLineRender.material.SetTextureOffset("_MainTex", new Vector2(-x, 0));
		}
        
		if (InnerLaserLineRender != null)
        {
            InnerLaserLineRender.SetPosition(0, laserStartPoint);
            InnerLaserLineRender.SetPosition(1, laserEndPoint);
        }

		if (OuterLaserLineRender != null)
        {
            OuterLaserLineRender.SetPosition(0 , laserStartPoint);
            OuterLaserLineRender.SetPosition(1, laserEndPoint);
		}

    }

	Vector3 CheckLOSOnTarget() {
		// With no hit, the beam ends 100 units ahead and target is cleared.
		Vector3 targetPosition = shootPoint.position + shootPoint.forward*100;
		Vector3 direction = shootPoint.forward;
			
		shootRay = new Ray (shootPoint.position, direction);
			

				
		if(Physics.Raycast(shootRay, out hit, 100)){
						
			targetPosition = hit.point;
			target = hit.transform;

		} else {
			
			target = null;

		}


		return targetPosition;
	}
}
