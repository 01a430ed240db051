/*
 * Ice obstacle with two states. A first projectile hit spawns an iceCrush effect at the ship's x
 * and y (at this object's z), hides theIce and shows theGas. After that, projectile and ship hits
 * report IceGas. A ship hit on intact ice spawns the effect and destroys the object. Update hides
 * the gas during PreIntro until gasState is set.
 */
using UnityEngine;

public class Ice : MotherOfAllCollisions {

	public GameObject theIce;
	public GameObject theGas;
	public GameObject iceCrush;
	private bool gasState;
	
	void Start () {
		theGas.active = false;
	}
	
	// Update is called once per frame
	new void Update () {		
		base.Update();

		if(PipeTimer.gameState == PipeTimer.GameState.PreIntro && !gasState){
			theGas.active = false;
		}
	}
	
	public override void projectileHit(){
		if(!gasState){
			gasState = true;
			GameObject ic = (GameObject) Instantiate(iceCrush);
			ic.transform.position = new Vector3(level.pipeRiderShip.theShip.transform.position.x, level.pipeRiderShip.theShip.transform.position.y, this.transform.position.z);
			theGas.active = true;
			theIce.active = false;
		}else{
			// Gas is already showing, so a second projectile hit only changes the reported type.
			collisionType = CollisionType.IceGas;
		}
	}
	
	public override void hit(){
		if(!gasState){
			GameObject ic = (GameObject) Instantiate(iceCrush);
			ic.transform.position = new Vector3(level.pipeRiderShip.theShip.transform.position.x, level.pipeRiderShip.theShip.transform.position.y, this.transform.position.z);
			Destroy(this.gameObject);
		}else{
			collisionType = CollisionType.IceGas;
			Destroy(this.gameObject);
		}
	}
	
	public void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "icegizz.png");
	} 
}
