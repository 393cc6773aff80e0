/*
 * A module type whose Use override performs no action when triggered.
 */
using UnityEngine;

public class ZRFlameGun : ZRModule {

	public override void Use(ZRCommonSettings target)
	{
	}
}
