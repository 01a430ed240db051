/*
 * When hit, spawns the pickup feedback effect at this object's position and then destroys this
 * object.
 */
using UnityEngine;

public class SpeedUp : MotherOfAllCollisions {
	public GameObject pickupFeedbackEffect;
	
	public override void hit () {
		GameObject effect = Instantiate(pickupFeedbackEffect) as GameObject;
		effect.transform.position = transform.position;
		Destroy(gameObject);
	}
}
