/*
 * Defines an item placed at a distance t along a level's centre line and an angle around the pipe.
 * In the editor it keeps itself positioned every frame. At play time it is shown or hidden by the
 * level's current t. Physics trigger and collision callbacks set isHitting. PipeLevel then asks
 * hitTestT and hitTestRot (or hitTestRotProjectile), and the latter calls the overridable hit or
 * projectileHit.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MotherOfAllCollisions : MonoBehaviour {

	public CollisionType collisionType; 
	
	public enum CollisionType {
		Ice = 0,
		SpeedUp = 1,
		MoreTime = 2,
		IceGas = 3,
		PipeObstacle = 4
	}
	
	public PipeLevel level;
	
	public float t; // z of pipe
	public float rot; // rotation around pipe/spline, clockwise, 0 degree at top of pipe
	public float arcStartRot;
	public float arcEndRot; 
	public float arcLengthAngle;
	
	private Transform previousActiveTransform;
	public bool shouldFocus;
	public bool isHitting;
	
	// Use this for initialization
	public void Start() {
		isHitting = false;
	}
	
	public void updateVisibility(float currentT){
		MeshRenderer[] r = gameObject.GetComponentsInChildren<MeshRenderer>();
		// Visible only for currentT in [t - tHorizonVisibility, t + tBehindVisibility]; with the
		// defaults and t = 45, that is 5 to 47.
		if (currentT > t + PipeLevel.tBehindVisibility || currentT < t - PipeLevel.tHorizonVisibility) {
			for (int i = 0; i < r.Length; i++) {
				r[i].enabled = false;
			}
		}
		else {
			for (int i = 0; i < r.Length; i++) {
				r[i].enabled = true;
			}
		}
	}
	
	public void placeAndRotate() {
		// 0 is straight angle, - 90 is pointing left, 90 pointing right 
			rot = normalizePlusMinus180(rot);
			// Arc edges are rot ± half the arc, folded into ±180; rot 170 with a 60 degree arc
			// gives 140 and -160, so the arc may wrap across ±180.
			float arcStartAngle = normalizePlusMinus180(rot - (arcLengthAngle * 0.5f));
			float arcEndAngle = normalizePlusMinus180(rot + (arcLengthAngle * 0.5f));
			arcStartRot = arcStartAngle;
			arcEndRot = arcEndAngle;
			
			// level must already have centre points, because pointFromT reads centerPoints.
			transform.position = level.pointFromT(t);
			// Faces along the tangent, estimated from points 0.1 either side of t, then rolls by
			// rot about that direction.
			transform.rotation = Quaternion.LookRotation(level.pointFromT(t+0.1f) - level.pointFromT(t-0.1f), Vector3.up);
			transform.Rotate(Vector3.forward, rot);
			
			if (arcLengthAngle == 180f) {
				float arcRot = rot - 90f;
				arcRot = normalizePlusMinus180(arcRot);
				arcStartRot = arcRot;
				arcEndRot = arcLengthAngle + arcRot;
				arcEndRot = normalizePlusMinus180(arcEndRot);
			}
	}
	
	/// <summary>
	/// Repeated steps of 360 bring any finite angle into [-180, 180]; 990 goes to 630, then 270,
	/// then -90.
	/// </summary>
	private float normalizePlusMinus180(float r) {
		while (r > 180) r -= 360;
		while (r < -180) r += 360;
		return r;
	}
	
	public virtual void hit() {
	}
	
	public virtual void projectileHit() {
		hit();
	}
	
	public bool hitTestT(float currentT, float nextT) {
		// The range is open at currentT and closed at nextT, so consecutive steps that reuse the
		// last nextT as currentT count an item only once.
		if (t > currentT && t <= nextT) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// hitRot is not used; the answer comes from isHitting, and a positive answer also runs hit().
	/// </summary>
	public bool hitTestRot(float hitRot) {
		if (isHitting){
			hit();
			return true;
		}
		return false;
	}
	
	public bool hitTestRotProjectile(float hitRot) {
		if (isHitting){
			projectileHit();
			return true;
		}
		return false;
	}
	
	public void destroy() {
		Destroy(gameObject);
	}
	
	public void focus() {
		shouldFocus = true;
	}
	
	// Update is called once per frame
	public void Update() {
		// Only in the editor outside play mode, so that edits to t or rot show at once; the white
		// line marks the item's local up after the roll.
		if (Application.isEditor && !Application.isPlaying && level != null && level.hasCenterPoints()) {
			placeAndRotate();
			Debug.DrawLine(transform.position, transform.position + transform.rotation * Vector3.up * 8, Color.white);
		}
	}
	
	private void OnTriggerEnter (Collider other) {
		// Only objects tagged Player or Projectile count as hits.
		if (other.tag == "Player" || other.tag == "Projectile") {
			isHitting = true;
		}
	}
	
	private void OnTriggerStay (Collider other) {
		if (other.tag == "Player" || other.tag == "Projectile") {
			isHitting = true;
		}
	}
	
	private void OnCollisionEnter(Collision col) {
		if (col.collider.tag == "Player" || col.collider.tag == "Projectile") {
			isHitting = true;
		}
	}
}
