/*
 * An obstacle on the pipe that shrugs off projectile hits; on a ship hit it spawns the ice-crush
 * effect and destroys itself.
 */
using UnityEngine;

public class PipeObstacle : MotherOfAllCollisions {

	public GameObject iceCrush;
	
	public GameObject hinderHit;
	
	void Start () {
	
	}
	
	public override void projectileHit ()
	{
		Debug.Log ("Hit - i feel nothing!");
		this.isHitting = false;
		
	}
	
	public override void hit ()
	{	
		
		GameObject iceCrushGO =  (GameObject) Instantiate(iceCrush);
		// Uses the ship's x and y but the obstacle's own z.
		iceCrushGO.transform.position =
			new Vector3(
			level.pipeRiderShip.theShip.transform.position.x,
			level.pipeRiderShip.theShip.transform.position.y,
			transform.position.z
			);

		Destroy(this.gameObject);
		
	}	

	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon( transform.position, "pipegizz.png" );
	}
}
