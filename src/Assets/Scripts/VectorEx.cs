/*
 * Interpolates between two points without clamping t, so t=2 gives to plus (to - from), one span
 * past to.
 */
using UnityEngine;

public static class VectorEx
{
	public static Vector3 Vector3LerpUnclamped(Vector3 from, Vector3 to, float t)
	{
		return from + (to - from) * t;
	}
}
