using UnityEngine;

public class Projectile : MonoBehaviour {
	public PipeLevel level;
	public float t; // z of pipe
	public float speed;
	public float rot; // rotation around pipe/spline, as the ship's
	
	// Update is called once per frame
	void Update () {
		float nextT = t + speed * Time.deltaTime;
		int collisionType;
		if (level.projectileHittingSomething(t, nextT, rot, out collisionType) || t > level.pipeRiderShip.t + PipeLevel.tHorizonVisibility) {
			Destroy(gameObject);
			return;
		}
		t = nextT;
		PipePlacer.placeAndRotate(level, transform, t, rot);
	}
}
