/*
 * Pickup collision that, when hit, spawns its feedback effect at its own position and then
 * destroys its game object; in the editor it is drawn with an icon gizmo.
 */
using UnityEngine;

public class MoreTime : MotherOfAllCollisions {
	public GameObject pickupFeedbackEffect;
	public GameObject explosion;
	
	public override void hit () {
		// spawn effect
		GameObject pickUpEffect = Instantiate(pickupFeedbackEffect) as GameObject;
		pickUpEffect.transform.position = transform.position;
		
		Destroy(gameObject);
	}
	
	public void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "timegizz.png");
    }
}
