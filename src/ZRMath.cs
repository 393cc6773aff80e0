/*
 * Computes the signed angle between two vectors around an axis.
 */
using UnityEngine;

public class ZRMath
{
	public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
	{
		// The result lies between -180 and 180 degrees, with its sign taken from n. For example,
		// right to forward around up gives -90.
		return Mathf.Atan2(
			Vector3.Dot(n, Vector3.Cross(v1, v2)),
			Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
	}
}
