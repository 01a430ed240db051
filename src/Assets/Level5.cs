/*
 * Samples pointFromZ into a dense polyline, then cuts it into three main pipe segments and four
 * two-point pieces at the joins between them, each given start and end arc lengths along that
 * polyline. The main segments are parented under levelParts, and the two checkpoints sit at the
 * arc lengths of the joins. initHits gathers every collision component under this object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Level5 : PipeLevel {

	public override void initPipe() {
		levelNumber = 5;
		pipePieces = new PipePiece[7];
		
		// 4810 points, one every 1/8 in z, so z runs from 0 to 601.125; the segments use indices
		// only up to 4512.
		Vector3[] pts = new Vector3[100*16*3 + 10];
		for (int i = 0; i < pts.Length; i++) {
			pts[i] = pointFromZ(i / 8f);
		}
		centerPoints = new PolyLine3D(pts);
		
		endT = centerPoints.totalLength;// should be length of center point line
		
		Vector3[] meshCenterPoints1 = new Vector3[98];
		Vector3[] meshCenterPoints2 = new Vector3[99];
		Vector3[] meshCenterPoints3 = new Vector3[81];
		
		// Every 16th point, i.e. every 2 units of z, from index 48 to index 1600, where segment
		// two's points begin.
		for (int i = 3; i < meshCenterPoints1.Length+3; i++) {
				meshCenterPoints1[i-3] = pts[i * 16]; // every 16th point
			}
		for (int i = 2; i < meshCenterPoints2.Length+2; i++) {
			meshCenterPoints2[i-2] = pts[100*16 + i * 16];
		}
		// Indices 3232 to 4512, so the third segment stops at z = 564.
		for (int i = 2; i < meshCenterPoints3.Length+2; i++) {
			meshCenterPoints3[i-2] = pts[200*16 + i * 16];
		}
		
		// Since we dont dynamically generate the shape we cant change its pipe elevation during the level
		pipePieces[0] = makePipePiece(meshCenterPoints1, PipeShape.phantomMark2(), materials[0], 0f, centerPoints.lengthFromPointToPoint(0, 100*16-1), new Vector3(0, 0, 0));
		pipePieces[1] = makePipePiece(meshCenterPoints2, PipeShape.phantomMark2(), materials[1], centerPoints.lengthFromPointToPoint(0, 100*16-1), centerPoints.lengthFromPointToPoint(0, 200*16-1), new Vector3(0, 0, 0));
		pipePieces[2] = makePipePiece(meshCenterPoints3, PipeShape.phantomMark2(), materials[0], centerPoints.lengthFromPointToPoint(0, 200*16-1), centerPoints.lengthFromPointToPoint(0, 300*16-1), new Vector3(0, 0, 0));
		
		// Two overlapping pieces at each join, indices 1600 to 1616 and 1616 to 1632, then the
		// same from 3200, alternating materials 3 and 4.
		Vector3[] pi1 = new Vector3[2];
		Vector3[] pi2 = new Vector3[2];
		for (int i = 0; i < pi1.Length; i++) {
			pi1[i] = pts[(100+i)*16];
			pi2[i] = pts[(101+i)*16];
		}
		Vector3[] pi3 = new Vector3[2];
		Vector3[] pi4 = new Vector3[2];
		for (int i = 0; i < pi3.Length; i++) {
			pi3[i] = pts[(200+i)*16];
			pi4[i] = pts[(201+i)*16];
		}
		
		pipePieces[3] = makePipePiece(pi1, PipeShape.phantomMark2(), materials[3], 0f, centerPoints.lengthFromPointToPoint(0, 200*16-1), new Vector3(0, 0, 0));
		pipePieces[4] = makePipePiece(pi2, PipeShape.phantomMark2(), materials[4], 0f, centerPoints.lengthFromPointToPoint(0, 200*16-1), new Vector3(0, 0, 0));
		pipePieces[5] = makePipePiece(pi3, PipeShape.phantomMark2(), materials[3], 0f, centerPoints.lengthFromPointToPoint(0, 300*16-1), new Vector3(0, 0, 0));
		pipePieces[6] = makePipePiece(pi4, PipeShape.phantomMark2(), materials[4], 0f, centerPoints.lengthFromPointToPoint(0, 300*16-1), new Vector3(0, 0, 0));
		
		// Only the three main segments are reparented; the join pieces are not.
		pipePieces[0].transform.parent = levelParts[0].transform;
		pipePieces[1].transform.parent = levelParts[1].transform;
		pipePieces[2].transform.parent = levelParts[2].transform;
		
		// Each checkpoint is the arc length up to point 1599 or 3199, just before a join.
		checkPointsT = new float[2];
		checkPointsT[0] = centerPoints.lengthFromPointToPoint(0, 100*16-1);
		checkPointsT[1] = centerPoints.lengthFromPointToPoint(0, 200*16-1);
	}
	
	public override Vector3 pointFromZ(float z) {
		
		// Straight for z under 50, then the same wiggle on x and y up to 175, then straight again
		// up to 250.
		if (z < 250f) {
			if (z < 50f) {
				return new Vector3(0, 0, z);
			}
			else if (z < 175f) {
				
				
				return new Vector3((.5f * sineWave(z, 25f, Mathf.PI * 0.5f)) - 0.5f, (.5f * sineWave(z, 25f, Mathf.PI * 0.5f)) - 0.5f, z);
			}
			else {
				return new Vector3(0, 0, z);
			}
		}
		else if (z < 550f) {
			if (z < 375f) {
				// From z = 250, y follows a large sine term offset by 100, while x keeps the small
				// wiggle.
				return new Vector3((.5f*sineWave(z, 25f, Mathf.PI*0.5f)) - .5f, (100f * sineWave(z - 250f, 600f, -Mathf.PI * 0.5f)) + 100f, z);
			}
			else if (z < 425f) {
				return new Vector3(0, (100f * sineWave(z - 250f, 600f, -Mathf.PI * 0.5f)) + 100f, z);
			}
			else {
				// Past 425, the sideways wiggle doubles in amplitude and offset.
				return new Vector3((1f*sineWave(z, 25f, Mathf.PI*0.5f)) - 1f, (100f * sineWave(z - 250f, 600f, -Mathf.PI * 0.5f)) + 100f, z);
			}
		}
		else if (z < 575f) {
			// From 550 on, the path is straight at height 200, and both remaining branches return
			// the same point.
			return new Vector3(0, 200f, z);
		}
		return new Vector3(0, 200f, z);
	}
	
	public override void initHits() {
		allPossibleCollisions = GetComponentsInChildren<MotherOfAllCollisions>(true);
	}

}
