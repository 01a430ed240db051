/*
 * Base class for a level: subclasses supply the centre-line curve and pipe pieces (initPipe) and
 * the items (initHits). Start builds them in that order, gathers child zones and sends checkpoint
 * positions as fractions of endT. Each frame the rider's code calls updatePipes for visibility
 * culling. It also calls inZone and the hit tests, which scan zones and items in array order and
 * report the first match through an out type code, -1 when none. Edit-mode flags rebuild pipe or
 * items on demand.
 */
using UnityEngine;

public class PipeLevel : MonoBehaviour {

	public LevelPart[] levelParts;
	public float pipeCreationOffsetT;
	public float startT;
	public float endT = 700f;
	
	public CheckPoint[] checkPoints;
	public float [] checkPointsT;
	public int checkPointIndex;
	
    public Material[] materials;
	
	public PipePiece pipePiecePrefab;
	public PolyLine3D centerPoints;
	
	public int levelNumber;
	
	public bool autoFocus = true;
	
	public Ice ice90;
	public SpeedUp speedUp;
	public MoreTime moreTime;
	
	public PipePiece[] pipePieces;
	protected MotherOfAllCollisions[] allPossibleCollisions;
	protected MotherOfAllZones[] allPossibleZones;
	
	public bool shouldReCreatePipe;
	public bool shouldCreateHits;
	public PipeRiderShip pipeRiderShip;
	
	/// <summary>
	/// How far ahead of and behind the current t pipe pieces and items stay visible.
	/// </summary>
	public static float tHorizonVisibility = 40f;
	public static float tBehindVisibility = 2f;
	
	void Awake() {
		if (Application.isPlaying) {
			// The HUD scene is loaded on top of the level only in play mode.
			Application.LoadLevelAdditive("HUD");
		}
	}
	
	// Use this for initialization
	void Start() {
		
		if (materials.Length == 0) {
			Debug.LogError("PipeLevel need at least 1 Material in the materials list");
			return;
		}
		
		// THIS IS INEVITABLE. We need to handle texture changes and pipe creation at edit time
		destroyPipe();
		initPipe();
		initHits();
		// Passing true also collects zones on inactive children.
		allPossibleZones = GetComponentsInChildren<MotherOfAllZones>(true);
		
		setCheckpoint();
	}
	
	public void setRenderersInChildren(bool enabled) {
		gameObject.SetActiveRecursively(enabled);
	}
	
	public void setCheckpoint() {
		// relative Pos AFTER intro jump
		float [] checkPointsRelativePos = new float[checkPointsT.Length];
		for (uint i = 0; i < checkPointsT.Length; i++) {
			Debug.Log(checkPointsT[i] + " " + endT);
			// A checkpoint at t = 200 with endT = 400 is sent as 0.5.
			checkPointsRelativePos[i] = (checkPointsT[i]) / (endT);
			Debug.Log("cpts["+i+"] " + checkPointsRelativePos[i]);
		}
		EventDispatcher.SendEvent("GAMEPLAY_SETCHECKPOINT", checkPointsRelativePos, true);
	}
	
	// Update is called once per frame
	void Update() {
		if (Application.isEditor && !Application.isPlaying) {
			// Both flags are one-shot triggers for the inspector and are cleared once acted on.
			if (shouldReCreatePipe) {
				shouldReCreatePipe = false;
				initPipe();
			}
			if (shouldCreateHits) {
				initHits();
				shouldCreateHits = false;
			}
		}
	}
	
	public void hideLevel() {
		foreach (PipePiece pp in pipePieces) {
			pp.renderer.enabled = false;
		}
	}
	
	public void showLevel() {
		foreach (PipePiece pp in pipePieces) {
			pp.renderer.enabled = true;
		}
	}
	
	public void updatePipes(float currentT) {
		if (pipePieces != null) {
			for (int i = 0; i < pipePieces.Length; i++) {
				if (pipePieces[i] != null) {
					pipePieces[i].updateVisibility(currentT);
				}
			}
		}
		if (allPossibleCollisions != null) {
			for (int i = 0; i < allPossibleCollisions.Length; i++) {
				if (allPossibleCollisions[i] != null) {
					allPossibleCollisions[i].updateVisibility(currentT);
				}
			}
		}
	}
	
	public void destroyPipe() {
		if (pipePieces != null) {
			for(int i = 0; i < pipePieces.Length; i++) {
				if (pipePieces[i] != null) {
					// DestroyImmediate lets this work in edit mode as well as play mode.
					DestroyImmediate(pipePieces[i].gameObject);
				}
			}
		}
		pipePieces = null;
	}
	
	/// <summary>
	/// tMin and tMax give the piece's t range, which its own visibility check uses.
	/// </summary>
	public PipePiece makePipePiece(Vector3[] meshCenterPoints, Vector2[] shapeToExtrude, Material material, float tMin, float tMax, Vector3 position ) {
		
		PipePiece pp = (PipePiece)Instantiate(pipePiecePrefab);
		pp.transform.parent = transform;
		pp.tMin = tMin;
		pp.tMax = tMax;
		pp.generateMesh(meshCenterPoints, shapeToExtrude);
		pp.setMaterial(material);
		pp.transform.position = position;
		return pp;
	}
	
	/// <summary>
	/// Returns the first zone in array order that contains the position; zoneType becomes -1 when
	/// none does or no zones were gathered.
	/// </summary>
	public bool inZone(float currentT, float rot, out int zoneType) {
		if (allPossibleZones != null) {
			rot = normalizePlusMinus180(rot);
			for (int i = 0; i < allPossibleZones.Length; i++) {
				if (allPossibleZones[i] != null) {
					if (allPossibleZones[i].inZone(currentT, rot)) {
						zoneType = (int)allPossibleZones[i].zoneType;
						return true;
					}
				}
			}
		}
		zoneType = -1;
		return false;
	}
	
	public bool hittingSomething(float currentT, float nextT, float rot, out int collisionType, out float collisionValue) {
		collisionValue = 0;
		if (allPossibleCollisions != null) {
			rot = normalizePlusMinus180(rot);
			for (int i = 0; i < allPossibleCollisions.Length; i++) {
				if (allPossibleCollisions[i] != null) {
					// hitTestRot only runs when the t test passes, and a positive result already
					// calls the item's hit().
					if (allPossibleCollisions[i].hitTestT(currentT, nextT) && allPossibleCollisions[i].hitTestRot(rot)) {
						// The value is |item.rot - rot| / arcLengthAngle × 45. For an item at 30
						// with a 60 degree arc, a rider at 10 gives 15 and one at the arc edge
						// gives 22.5.
						collisionValue = allPossibleCollisions[i].rot - rot;
						collisionValue = collisionValue/allPossibleCollisions[i].arcLengthAngle * 0.5f;
						collisionValue = collisionValue * 90f;
						collisionValue = Mathf.Abs(collisionValue);
						collisionType = (int)allPossibleCollisions[i].collisionType;
						return true;
					}
				}
			}
		}
		collisionType = -1;
		return false;
	}
	
	public bool hittingSomething(float currentT, float nextT, float rot, out int collisionType) {
		if (allPossibleCollisions != null) {
			rot = normalizePlusMinus180(rot);
			for (int i = 0; i < allPossibleCollisions.Length; i++) {
				if (allPossibleCollisions[i] != null) {
					if (allPossibleCollisions[i].hitTestT(currentT, nextT) && allPossibleCollisions[i].hitTestRot(rot)) {
						collisionType = (int)allPossibleCollisions[i].collisionType;
						return true;
					}
				}
			}
		}
		collisionType = -1;
		return false;
	}
	
		/// <summary>
		/// Same scan as hittingSomething, but a match calls the item's projectileHit instead of
		/// hit.
		/// </summary>
		public bool projectileHittingSomething(float currentT, float nextT, float rot, out int collisionType) {
		if (allPossibleCollisions != null) {
			rot = normalizePlusMinus180(rot);
			for (int i = 0; i < allPossibleCollisions.Length; i++) {
				if (allPossibleCollisions[i] != null) {
					if (allPossibleCollisions[i].hitTestT(currentT, nextT) && allPossibleCollisions[i].hitTestRotProjectile(rot)) {
						collisionType = (int)allPossibleCollisions[i].collisionType;
						return true;
					}
				}
			}
		}
		collisionType = -1;
		return false;
	}
	
	public virtual void initPipe() {
	}
	
	public virtual void initHits() {
	}
	
	/// <summary>
	/// Sine with period waveLength: t = waveLength/4 with phase 0 gives 1.
	/// </summary>
	public float sineWave(float t, float waveLength, float phase) {
        return Mathf.Sin(t*2*Mathf.PI/waveLength + phase);
    }
	
	public void reset() {
		// Reloads the current scene, which rebuilds the level through Start.
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public virtual void destroyHits() {
		// Needs allPossibleCollisions to be filled by initHits first.
		for (int i = 0; i < allPossibleCollisions.Length; i++ ) {
				if (allPossibleCollisions[i] != null) {
					allPossibleCollisions[i].destroy();
				}
			}
	}
	
	/// <summary>
	/// Base curve is the origin for every z; subclasses override it to shape the centre line.
	/// </summary>
	public virtual Vector3 pointFromZ(float z) {
		return Vector3.zero;
	}
	
	public bool hasCenterPoints() {
		if (centerPoints == null) {
			return false;
		}
		return true;
	}
	
	public Vector3 pointFromT(float t) {
		// Requires centerPoints, which hasCenterPoints checks.
		return centerPoints.pointFromT(t);
	}
	
	private float normalizePlusMinus180(float r) {
		while (r > 180) r -= 360;
		while (r < -180) r += 360;
		return r;
	}
}
