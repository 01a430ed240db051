/*
 * Builds level 4 from a centre line of 4810 samples, z 0 to 601.125, taken from pointFromZ. Three
 * main pipe pieces are parented under levelParts, and four two-point pieces are made at their
 * joins. Checkpoints sit at the first two boundaries. Collisions are not spawned here but gathered
 * from existing children.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Level4 : PipeLevel
{
	
	public Level4 ()
	{
	}
	
	public override void initPipe(){
		levelNumber = 4;
		pipePieces = new PipePiece[7];
		
		// 1600 + 3200 + 10 samples, so index 4800 used by vSpeedable stays in range.
		Vector3[] vs = new Vector3[50*32 + 100*32 + 10];
		Vector3[] vsPerfectWide = new Vector3[98];
		Vector3[] vsPerfectWide2 = new Vector3[99];
		Vector3[] vSpeedable = new Vector3[99];
		Vector3[] vsSafe = new Vector3[2];
		Vector3[] vsSafe2 = new Vector3[2];
		Vector3[] vsSlide1 = new Vector3[2];
		Vector3[] vsSlide2 = new Vector3[2];
		for(int i = 0; i < vs.Length; i++){
			vs[i] = pointFromZ(i / 8f);
		}
		centerPoints = new PolyLine3D(vs);
		endT = centerPoints.totalLength;
		
		// i from 3 to 100 takes indices 48 to 1600 in steps of 16, which gives 98 points.
		for(int i = 3; i < vsPerfectWide.Length+3; i++){
			vsPerfectWide[i-3] = vs[i * 16];
		}
		// Indices 1632 to 3200, leaving a gap from 1600 to 1632 after the first piece.
		for(int i = 2; i < vsPerfectWide2.Length+2; i++){
			vsPerfectWide2[i-2] = vs[50*32+i * 16];
		}
		// Indices 3232 to 4800, leaving a gap from 3200 to 3232.
		for(int i = 2; i < vSpeedable.Length+2; i++){
			vSpeedable[i-2] = vs[(50+50)*32+i * 16];
		}

		// vsSafe and vsSafe2 take indices 1600/1616 and 1616/1632, covering the first gap.
		// vsSlide1 and vsSlide2 take 3200/3216 and 3216/3232, covering the second gap.
		for(int i = 0; i < vsSafe.Length; i++){
			vsSafe[i] = vs[(100+i) * 16];
			vsSafe2[i] = vs[(100+1+i) * 16];
			vsSlide1[i] = vs[(200+i) * 16];
			vsSlide2[i] = vs[(200+1+i) * 16];
		}

		pipePieces[0] = makePipePiece(vsPerfectWide, 
				PipeShape.phantomMark2(),
				materials[0], 0, centerPoints.lengthFromPointToPoint(0,1599), Vector3.zero);
		pipePieces[1] = makePipePiece(vsPerfectWide2, 
				PipeShape.phantomMark2(),
				materials[1], centerPoints.lengthFromPointToPoint(0,1599), centerPoints.lengthFromPointToPoint(0,3199), Vector3.zero);
		pipePieces[2] = makePipePiece(vSpeedable, 
				PipeShape.phantomMark2(),
				materials[0], centerPoints.lengthFromPointToPoint(0,3199), centerPoints.lengthFromPointToPoint(0,4799), Vector3.zero);
		// Unlike the main pieces, these all pass 0 as the start of their range.
		pipePieces[3] = makePipePiece(vsSafe, 
				PipeShape.phantomMark2(),
				materials[3], 0, centerPoints.lengthFromPointToPoint(0,3199), Vector3.zero);
		pipePieces[4] = makePipePiece(vsSafe2, 
				PipeShape.phantomMark2(),
				materials[4], 0, centerPoints.lengthFromPointToPoint(0,3199), Vector3.zero);
		pipePieces[5] = makePipePiece(vsSlide1, 
				PipeShape.phantomMark2(),
				materials[3], 0, centerPoints.lengthFromPointToPoint(0,4799), Vector3.zero);
		pipePieces[6] = makePipePiece(vsSlide2, 
				PipeShape.phantomMark2(),
				materials[4], 0, centerPoints.lengthFromPointToPoint(0,4799), Vector3.zero);
		
	
		// Only the three main pieces are moved under levelParts; the gap pieces stay where
		// makePipePiece left them.
		pipePieces[0].transform.parent = this.levelParts[0].transform;
		pipePieces[1].transform.parent = this.levelParts[1].transform;
		pipePieces[2].transform.parent = this.levelParts[2].transform;

		
		checkPointsT = new float[2];
		checkPointsT[0] = centerPoints.lengthFromPointToPoint(0,1599);
		checkPointsT[1] = centerPoints.lengthFromPointToPoint(0,3199);
	}
	
	public override Vector3 pointFromZ(float z){
		// autobahn
		if(z < 50){
			return new Vector3(0, 0, z);
		}
		// From z 50 to 350, y follows a large sine dip. Smaller x wobbles are added for 100 to 175
		// and 225 to 275.
		if(z < 350){
			if(z < 100){
				return new Vector3(0, 100 * sineWave(z-50, 600, Mathf.PI / 2) - 100, z);
			}
			if(z < 175){
				return new Vector3(0.5f * sineWave(z, 25, Mathf.PI / 2) - 0.5f, 100 * sineWave(z-50, 600, Mathf.PI / 2) - 100, z);
			}
			if(z < 225){
				return new Vector3(0, 100 * sineWave(z-50, 600, Mathf.PI / 2) - 100, z);
			}
			if(z < 275){
				return new Vector3(0.5f * sineWave(z, 25, Mathf.PI / 2) - 0.5f, 100 * sineWave(z-50, 600, Mathf.PI / 2) - 100, z);
			}
			return new Vector3(0, 100 * sineWave(z-50, 600, Mathf.PI / 2) - 100, z);
		}
		// After z 350 the line stays at y -200, with a small sine in y for 425 to 550.
		if(z < 425){
			return new Vector3(0, -200, z);
		}
		if(z < 550){
			return new Vector3(0, -200 + 0.5f * sineWave(z, 25, Mathf.PI / 2) - 0.5f, z);
		}
		return new Vector3(0, -200, z);
	}
	
	public override void initHits(){
		
		// Passing true also collects components on inactive children.
		allPossibleCollisions = GetComponentsInChildren<MotherOfAllCollisions>(true);

	}
};
