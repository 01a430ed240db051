/*
 * Builds level 1 from a centre line sampled out of pointFromZ, and splits it into two pipe pieces
 * with one checkpoint at their boundary. It then fills allPossibleCollisions with 44 spawned
 * pickups and obstacles. Each pickup is placed by its t and rot values through placeAndRotate.
 */
using UnityEngine;

public class Level1 : PipeLevel
{
	
	public Level1 ()
	{
	}
	
	public override void initPipe(){
		levelNumber = 1;
		pipePieces = new PipePiece[2];
		
		// 3200 samples at a z step of 1/8 cover z 0 to 399.875.
		Vector3[] vs = new Vector3[100*32];
		Vector3[] vs2 = new Vector3[100];
		Vector3[] vs3 = new Vector3[100];
		for(int i = 0; i < vs.Length; i++){
			vs[i] = pointFromZ(i / 8f);
		}
		centerPoints = new PolyLine3D(vs);
		endT = centerPoints.totalLength;
		
		for(int i = 0; i < vs2.Length; i++){
			// Every 16th sample, indices 0 to 1584, is the first piece's outline, z 0 to 198.
			vs2[i] = vs[i * 16];
		}
		for(int i = 0; i < vs3.Length; i++){
			// Starts at index 1600 (z 200) and runs to index 3184, so the two pieces share no
			// vertex.
			vs3[i] = vs[vs2.Length*16 + i * 16];
		}
		// The piece spans centre-line length from sample 0 to 1599, and the second piece continues
		// from there to 3199.
		pipePieces[0] = makePipePiece(vs2, 
				PipeShape.phantomMark2(),
				materials[0], 0, centerPoints.lengthFromPointToPoint(0,1599), Vector3.zero);
		pipePieces[1] = makePipePiece(vs3, 
				PipeShape.phantomMark2(),
				materials[1], centerPoints.lengthFromPointToPoint(0,1599), centerPoints.lengthFromPointToPoint(0,3199), Vector3.zero);
		
		checkPointsT = new float[1];
		checkPointsT[0] = centerPoints.lengthFromPointToPoint(0,1599);

	}
	
	public override Vector3 pointFromZ(float z){
		// autobahn
		if(z < 50){
			return new Vector3(0, 0, z);
		}
		if(z < 100){
			return new Vector3(0, 0.5f * sineWave(z, 25, Mathf.PI / 2) - 0.5f, z);
		}
		if(z < 150){
			return new Vector3(0, 0, z);
		}
		if(z < 200){
			return new Vector3(0.5f * sineWave(z, 25, Mathf.PI / 2) - 0.5f, 0, z);
		}
		return new Vector3(0, 0, z);
	}
	
	public override void initHits(){
		// Four groups of 11, each filled by one loop below with an offset of 0, 11, 22 or 33.
		allPossibleCollisions = new MotherOfAllCollisions[11 + 11 + 11 + 11];	
		
		for(int i = 1; i < 12; i++){
			Ice ic = (Ice) GameObject.Instantiate(ice90);
			ic.transform.parent = this.transform;
			ic.level = this;
			// For i 1 to 11 this gives t 45, 80 and on up to 395, with rot stepping 90 degrees.
			ic.t = 10 + 35 * i;
			ic.rot = 90 * i;
			ic.arcStartRot = ic.rot;
			ic.arcLengthAngle = 90;
			ic.collisionType = MotherOfAllCollisions.CollisionType.Ice;
			ic.placeAndRotate();
			allPossibleCollisions[i-1] = ic;
			
		}
		for(int i = 1; i < 12; i++){
			Ice ic = (Ice) GameObject.Instantiate(ice90);
			ic.transform.parent = this.transform;
			ic.level = this;
			// t runs 34 to 324 and rot in 45-degree steps, so these interleave with the first ice
			// group.
			ic.t = 5 + 29 * i;
			ic.rot = 45 * i;
			ic.arcStartRot = ic.rot;
			ic.arcLengthAngle = 90;
			ic.collisionType = MotherOfAllCollisions.CollisionType.Ice;
			ic.placeAndRotate();
			allPossibleCollisions[i-1+11] = ic;
		}
		
		for(int i = 1; i < 12; i++){
			SpeedUp to = (SpeedUp) GameObject.Instantiate(speedUp);
			to.transform.parent = this.transform;
			to.level = this;
			// Speed-ups at t 33 to 333, each with an arc of 60 degrees centred on rot.
			to.t = 3 + 30 * i;
			to.rot = 45 * i;
			to.arcStartRot = to.rot - 30;
			to.arcLengthAngle = 60;
			to.collisionType = MotherOfAllCollisions.CollisionType.SpeedUp;
			to.placeAndRotate();
			allPossibleCollisions[i-1+(11+11)] = to;
		}
		
		for(int i = 1; i < 12; i++){
			MoreTime to = (MoreTime) GameObject.Instantiate(moreTime);
			to.transform.parent = this.transform;
			to.level = this;
			// More-time pickups at t 38 to 338, with rot stepping 25 degrees.
			to.t = 8 + 30 * i;
			to.rot = 25 * i;
			to.arcStartRot = to.rot - 30;
			to.arcLengthAngle = 60;
			to.collisionType = MotherOfAllCollisions.CollisionType.MoreTime;
			to.placeAndRotate();
			allPossibleCollisions[i-1+(11+11+11)] = to;
		}
	}
};
