/*
 * Places a checkpoint at distance t on a level's centre line, facing along the path and rolled by
 * rot, with its arc angles kept within -180 to 180; outside play mode it re-places itself every
 * frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CheckPoint : MonoBehaviour
{
	public PipeLevel level;
	public float t;
	public float rot;
	public float arcStartRot;
	public float arcEndRot;
	public float arcLengthAngle;
	
	void Start ()
	{
		
	}
	
	public void placeAndRotate(){
		rot = normalizePlusMinus180(rot);
		arcStartRot = normalizePlusMinus180(arcStartRot);
		arcEndRot = arcLengthAngle + arcStartRot;
		arcEndRot = normalizePlusMinus180(arcEndRot);
		
		transform.position = level.pointFromT(t);
		// Looks along the chord from t-0.1 to t+0.1, so the facing follows the path's direction at
		// t.
		transform.rotation = Quaternion.LookRotation(level.pointFromT(t+0.1f) - level.pointFromT(t-0.1f), Vector3.up);
		transform.Rotate(Vector3.forward, rot);
		
		// A half-circle arc is recentred on rot: rot 30 gives arcStartRot -60 and arcEndRot 120.
		if(arcLengthAngle == 180){
			float arcRot = rot - 90;
			arcRot = normalizePlusMinus180(arcRot);
			arcStartRot = arcRot;
			arcEndRot = arcLengthAngle + arcRot;
			arcEndRot = normalizePlusMinus180(arcEndRot);
		}
	}
	
	float normalizePlusMinus180(float r){
		while(r > 180){
			r -= 360;
		}
		while(r < -180){
			r += 360;
		}
		return r;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(Application.isEditor && !Application.isPlaying && level != null && level.hasCenterPoints()){
			placeAndRotate();
		}
	}
}
