/*
 * Builds a test level: a centre line sampled from a fixed curve, two extruded pipe meshes that
 * split it in half, one checkpoint at the split, and 44 items placed along it. initPipe fills
 * centerPoints, endT and checkPointsT. initHits places items through pointFromT on that line, so
 * it must run after initPipe.
 */
using UnityEngine;

public class LevelTest : PipeLevel {
	
	public override void initPipe() {
		pipePieces = new PipePiece[2];
		
		// 3200 samples at z = i/8, so z runs from 0 to 399.875 in steps of 0.125.
		Vector3[] pts = new Vector3[3200];
		for (int i = 0; i < pts.Length; i++) {
			pts[i] = pointFromZ(i / 8f);
		}
		centerPoints = new PolyLine3D(pts);
		
		endT = centerPoints.totalLength;// should be length of center point line
		
		// Each mesh takes every 16th sample, 2 z units apart; the first uses samples 0 to 1584 and
		// the second 1600 to 3184.
		Vector3[] meshCenterPoints1 = new Vector3[100];
		Vector3[] meshCenterPoints2 = new Vector3[100];
		
		for (int i = 0; i < meshCenterPoints1.Length; i++) {
				meshCenterPoints1[i] = pts[i * 16]; // every 16th point
			}
		for (int i = 0; i < meshCenterPoints2.Length; i++) {
			meshCenterPoints2[i] = pts[meshCenterPoints1.Length * 16 + i * 16];
		}
		
		// Since we dont dynamically generate the shape we cant change its pipe elevation during the level
		pipePieces[0] = makePipePiece(meshCenterPoints1, PipeShape.phantomMark2(), materials[0], 0f, centerPoints.lengthFromPointToPoint(0, meshCenterPoints1.Length*16-1), new Vector3(0, 0, 0));
		// The second piece's t range runs from the arc length at sample 1599 to the arc length at
		// sample 3199, the last sample.
		pipePieces[1] = makePipePiece(meshCenterPoints2, PipeShape.phantomMark2(), materials[1], centerPoints.lengthFromPointToPoint(0, meshCenterPoints1.Length*16-1), centerPoints.lengthFromPointToPoint(0, (meshCenterPoints1.Length+meshCenterPoints2.Length)*16-1), new Vector3(0, 0, 0));
		
		// The one checkpoint sits where the first piece's t range ends and the second begins.
		checkPointsT = new float[1];
		checkPointsT[0] = centerPoints.lengthFromPointToPoint(0, meshCenterPoints1.Length*16-1);
	}
	
	public override Vector3 pointFromZ(float z) {
		// Sideways wobble of ±0.7 and a vertical wave of ±0.5 on a steady climb of 0.1 per z unit;
		// z = 0 gives the origin.
		return new Vector3(0.7f * Mathf.Sin(z / 5f), (0.5f * Mathf.Sin(z / 3f)) + (0.1f * z), z);
	}
	
	public override void initHits() {
		// Four groups of 11 items (i from 1 to 11) fill slots 0-10, 11-21, 22-32 and 33-43.
		allPossibleCollisions = new MotherOfAllCollisions[44];
		for (int i = 1; i < 12; i++) {
			Ice h = (Ice)Instantiate(ice90);
			h.transform.parent = transform;
			h.level = this;
			// Ice every 35 units from t = 45 to t = 395; rot grows by 90 per item and
			// placeAndRotate folds it into ±180, so 990 becomes -90.
			h.t  = 10 + ((5 + 30) * i);
			h.rot = 90 * i;
			h.arcStartRot = h.rot;
			h.arcLengthAngle = 90;
			h.collisionType = MotherOfAllCollisions.CollisionType.Ice;
			h.placeAndRotate();
			
			allPossibleCollisions[i-1] = h;
		}
		for (int i = 1; i < 12; i++) {
			Ice h = (Ice)Instantiate(ice90);
			h.transform.parent = transform;
			h.level = this;
			h.t  = 5 + ((24 + 5) * i);
			h.rot = 45 * i;
			h.arcStartRot = h.rot;
			h.arcLengthAngle = 90;
			h.collisionType = MotherOfAllCollisions.CollisionType.Ice;
			h.placeAndRotate();
			
			allPossibleCollisions[i-1+11] = h;
		}
		for (int i = 1; i < 12; i++) {
			SpeedUp h = (SpeedUp)Instantiate(speedUp);
			h.transform.parent = transform;
			h.level = this;
			// Speed-ups at t = 33 to 333; the extra-time items below sit 5 units later, at t = 38
			// to 338.
			h.t  = 3 + ((24 + 6) * i);
			h.rot = 45 * i;
			h.arcStartRot = h.rot-30f;
			h.arcLengthAngle = 60;
			h.collisionType = MotherOfAllCollisions.CollisionType.SpeedUp;
			h.placeAndRotate();
			
			allPossibleCollisions[i-1+22] = h;
		}
		for (int i = 1; i < 12; i++) {
			MoreTime h = (MoreTime)Instantiate(moreTime);
			h.transform.parent = transform;
			h.level = this;
			h.t  = 8 + ((24 + 6) * i);
			h.rot = 25 * i;
			h.arcStartRot = h.rot-30f;
			h.arcLengthAngle = 60;
			h.collisionType = MotherOfAllCollisions.CollisionType.MoreTime;
			h.placeAndRotate();
			
			allPossibleCollisions[i-1+33] = h;
		}
	}
}
