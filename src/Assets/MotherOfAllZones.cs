/*
 * Defines a stretch of pipe, from tMin over tLength and within an arc around rot, that
 * PipeLevel.inZone checks each position against. In edit mode, with makeDuringEditMode set, it
 * finds its level among its ancestors every frame. It then deletes all its child objects and
 * rebuilds evenly spaced zone graphics, plus debug markers at the arc edges. In play mode it
 * removes those markers by their shared name.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MotherOfAllZones : MonoBehaviour {
	
	/* Controls stuff like jetstreams that either speed up or down every frame a pipe rider is in it */
	
	public bool makeDuringEditMode = false;
	public enum ZoneType {
		SpeedDown = 0,
		SpeedUp = 1
	};
	
	public GameObject startProjSystem;
	public GameObject zoneGraphic;
	public GameObject zoneAngleDebug;
	private string debugDeleteKey = "delete_me_debug";
	public GameObject zoneAngle1;
	public GameObject zoneAngle2;
	
	public ZoneType zoneType = ZoneType.SpeedDown; // no other types of zones for now
	public PipeLevel level;
	
	public float tMin;
	public float tLength;
	public float rot = 0; // rotation around pipe/spline, clockwise, 0 degree at top of pipe
	public float arcLengthAngle;
	public float stepsZFactor;
	public int stepsZ = 1;
	
	/// <summary>
	/// Walks up to 10 ancestors starting at the parent; the loop does not stop at a match, so the
	/// farthest PipeLevel found is kept.
	/// </summary>
	public void lookForLevel() {
		Transform t = transform.parent;
		for(int i = 0; i < 10 && t != null; t = t.parent, i++){
			PipeLevel levelTest = t.GetComponent<PipeLevel>();
			if(levelTest) {
				level = levelTest;
			}
		}
	}
	
	public void initialize() {
		rot = normalizePlusMinus180(rot);
	}
	private float normalizePlusMinus180(float r) {
		while (r > 180) r -= 360;
		while (r < -180) r += 360;
		return r;
	}
	
	/// <summary>
	/// The t test includes both ends: tMin = 20, tLength = 10 accepts 20 to 30.
	/// </summary>
	public bool inZone(float currentT, float hitRot) {
		float tMax = tMin + tLength;
		// is within time range
		if (currentT >= tMin && currentT <=  tMax) {
			// now do exact hit text, as time hit is not accurate enough
			hitRot = normalizePlusMinus180(hitRot);
			float start = rot - (arcLengthAngle * 0.5f);
			float end = rot + (arcLengthAngle * 0.5f);
			start = normalizePlusMinus180(start);
			end = normalizePlusMinus180(end);
			// When folding puts end below start, the arc crosses ±180. For rot 170 with a 40
			// degree arc, start is 150 and end is -170, so -175 passes through the second clause.
			if ((hitRot >= start && hitRot <= end) || (end < start && (hitRot >= start || hitRot <= end))) {
				return true;
			}
		}
		return false;
	}
	
	private void deleteZoneGraphics() {
		// The array holds this object and all descendants. Destroying a parent also destroys its
		// children that are still listed, so the null check, which Unity answers true for
		// destroyed objects, skips them.
		Transform[] transforms = GetComponentsInChildren<Transform>();
		foreach (Transform t in transforms) {
			if (t != transform && t != null) {
				// DestroyImmediate is used because this runs in edit mode.
				DestroyImmediate(t.gameObject);
			}
		}
	}
	
	private void deleteDebugGraphics() {
		Transform[] transforms = GetComponentsInChildren<Transform>();
		foreach (Transform t in transforms) {
			// Only the arc-edge markers carry this name, so other generated children survive.
			if (t != transform && t != null && t.name == debugDeleteKey) {
				DestroyImmediate(t.gameObject);
			}
		}
	}
	
	private void generateZoneGraphics() {
		
		if (zoneGraphic == null) {
			return;
		}
		
		float startT = tMin;
		
		// stepsZ is tLength * stepsZFactor + 1, truncated. For tLength 10 and factor 0.5 it is 6,
		// and the inclusive loop makes 7 graphics at tMin + 0, 1.67, ... 10.
		float nextZ = (tLength * stepsZFactor) + 1f;
		stepsZ = (int)nextZ;
		for (int i = 0; i <= stepsZ; i++) {
			float z = (float)i / (float)stepsZ;
			float t = startT + (tLength * z);
			
			GameObject s = Instantiate(zoneGraphic) as GameObject;
			PipePlacer.placeAndRotate(level, s.transform, t, rot);
			
			s.transform.parent = transform;
			s.layer = LayerMask.NameToLayer("leveldesign");
			
			// The start particle system and the debug markers are created once, at the first step,
			// at tMin.
			if (i == 0 && startProjSystem != null) {
				GameObject p = (GameObject)Instantiate(startProjSystem);
				PipePlacer.placeAndRotate(level, p.transform, startT, rot);
				p.transform.parent = transform;
				p.layer = LayerMask.NameToLayer("leveldesign");
				
				if (Application.isPlaying == false) {
					// The markers sit at the two arc edges and take the debug name so that
					// deleteDebugGraphics can find them once play starts.
					zoneAngle1 = (GameObject)Instantiate(zoneAngleDebug);
					zoneAngle1.name = debugDeleteKey;
					PipePlacer.placeAndRotate(level, zoneAngle1.transform, startT, rot - (arcLengthAngle*0.5f));
					zoneAngle1.transform.parent = transform;
					
					zoneAngle2 = (GameObject)Instantiate(zoneAngleDebug);
					zoneAngle2.name = debugDeleteKey;
					PipePlacer.placeAndRotate(level, zoneAngle2.transform, startT, rot + (arcLengthAngle*0.5f));
					zoneAngle2.transform.parent = transform;
					
					
				}
			}
		}
	}
	
	
	// Update is called once per frame
	public void Update() {
		// Rebuilds from scratch every edit-mode frame, so the graphics follow inspector changes to
		// t, rot or length.
		if (Application.isEditor && !Application.isPlaying && makeDuringEditMode == true) {
			lookForLevel();
			if (level != null && level.hasCenterPoints()) {
				deleteZoneGraphics();
				generateZoneGraphics();
			}
		}
		if (Application.isPlaying) {
			deleteDebugGraphics();
		}
	}
}
