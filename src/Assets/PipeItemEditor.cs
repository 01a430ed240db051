/*
 * Lays out MotherOfAllCollisions children in the editor for whatever PipeLevel sits among its
 * ancestors. addItem spawns a new child from itemFab. updateToPrefabbed swaps existing children
 * for fresh instances while keeping their placement values. layoutAlongSpline and
 * rotateAlongSpline spread the children's t and rot evenly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PipeItemEditor : MonoBehaviour {
	
	public PipeLevel level;
	public MotherOfAllCollisions itemFab;
	public float startT;
	public float endT;
	
	public float rotationAroundSplineForLayoutFactor = 2; // cycles of 360 degrees around spline
	// Use this for initialization
	private void Start () {	
	}
	
	// Update is called once per frame
	void Update ()	{
		if(Application.isEditor && !Application.isPlaying) {
			Transform t = transform.parent;
			// Up to 10 ancestors are checked and the last match, the farthest one, wins.
			for(int i = 0; i < 10 && t != null; t = t.parent, i++){
				PipeLevel levelTest = t.GetComponent<PipeLevel>();
				if(levelTest) {
					level = levelTest;
				}
			}
		}
	}
	
	public void addItem() {
		MotherOfAllCollisions go = Instantiate(itemFab) as MotherOfAllCollisions;
		go.level = level;
		go.transform.parent = transform;
	}
	
	public void updateToPrefabbed() {
		// Children are collected before any new instances exist, so the replacements made in this
		// loop are not visited again.
		MotherOfAllCollisions[] items = GetComponentsInChildren<MotherOfAllCollisions>();
		foreach (MotherOfAllCollisions i in items) {
			if (i != null) {
				// save old ones values
				MotherOfAllCollisions go = Instantiate(itemFab) as MotherOfAllCollisions;
				go.level = level;
				go.transform.parent = transform;
				go.transform.position = i.transform.position;
				go.transform.rotation = i.transform.rotation;
				go.t = i.t;
				go.rot = i.rot;
				go.arcEndRot = i.arcEndRot;
				go.arcLengthAngle = i.arcLengthAngle;
				// DestroyImmediate removes the old child at once, since this runs in the editor.
				DestroyImmediate(i.gameObject);
			}
		}
	}
	
	public void layoutAlongSpline() {
		MotherOfAllCollisions[] items = GetComponentsInChildren<MotherOfAllCollisions>();
		if (items.Length >= 1) {
			// Items get startT + k·dt in hierarchy order. With startT 0, endT 100 and 4 items they
			// get 0, 25, 50 and 75, so the last item stops one step short of endT.
			float dt = (endT - startT) / (float)items.Length;
			float nextStartT = startT;
			foreach (MotherOfAllCollisions i in items) {
				i.t = nextStartT;
				nextStartT += dt;
			}
		}
	}
	
	public void rotateAlongSpline() {
		MotherOfAllCollisions[] items = GetComponentsInChildren<MotherOfAllCollisions>();
		if (items.Length >= 1) {
			// With factor 2 and 4 items, dr is 180, giving 0, 180, 360 and 540; placeAndRotate
			// later folds these into ±180.
			float dr = (360f / (float)items.Length) * rotationAroundSplineForLayoutFactor;
			float nextStartR = 0;
			foreach (MotherOfAllCollisions i in items) {
				i.rot = nextStartR;
				nextStartR += dr;
			}
		}
	}
}
