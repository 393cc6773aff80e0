/*
 * Spawns the bullet prefab found by name at the current point's pose and hands it this module's
 * settings, owner and target.
 */
using UnityEngine;

public class ZRLauncer : ZRModule {


	public bool autoTarget;

	public string bullet = "bullet1";

	public override void Use(ZRCommonSettings target)
	{
		var go = (GameObject)Instantiate(ZRReferenceContainer.GetRef (bullet), points [pointCurrent].transform.position, points [pointCurrent].rotation);

		ZRShell shell = go.GetComponent<ZRShell>();
		shell.Shoot (settings, owner, target);
    }

}
