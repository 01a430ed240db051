/*
 * Places a transform on the level's path at t, faces it along the path, then rolls it about that
 * heading.
 */
using UnityEngine;

public class PipePlacer {
	public static void placeAndRotate(PipeLevel level, Transform transform, float t, float rot){
		rot = normalizePlusMinus180(rot);
		
		transform.position = level.pointFromT(t);
		
		// Points sampled at t±0.1 give an approximate path direction.
		transform.rotation = Quaternion.LookRotation(
			level.pointFromT(t+0.1f) - level.pointFromT(t-0.1f)
			, Vector3.up);
		
		transform.Rotate(Vector3.forward, rot);
	}
	
	private static float normalizePlusMinus180(float r) {
		while(r > 180.0f) {
			r -= 360;
		}
		while(r < -180.0f) {
			r += 360;
		}		
		return r;
	}
}
