/*
 * Builds a tube-shaped mesh for one stretch of pipe by sweeping a 2D cross-section along a list of
 * center points, and shows or hides that stretch by comparing a path parameter with its tMin..tMax
 * range plus margins from PipeLevel. generateMesh first places a rotated copy of the shape at each
 * center point. It then lays out separate vertex rows for each segment so that each segment can
 * carry its own texture rect, and finally stitches quads between those rows.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class PipePiece : MonoBehaviour {
	/// <summary>
	/// Range of the path parameter this piece covers; updateVisibility compares the current
	/// parameter against it.
	/// </summary>
	public float tMin;
	public float tMax;
	
	private Vector3[] meshCenterPoints;
	private Vector3[] meshPoints;
	public Rect[] textureRects;
	
	public void setMaterial(Material theMaterial) {
		// Using sharedMaterial changes the material asset the renderer uses instead of creating a
		// per-object copy.
		gameObject.renderer.sharedMaterial = theMaterial;
	}
	
	public void destroy() {
		Destroy(gameObject);
	}

	public void updateVisibility(float currentT) {
		// Visibility culling is skipped in the editor, so pieces keep their renderer state there.
		if(!Application.isEditor) {
			// Hidden once the parameter is more than tBehindVisibility past tMax, or still more
			// than tHorizonVisibility short of tMin.
			if((currentT > tMax + PipeLevel.tBehindVisibility) || (currentT < tMin - PipeLevel.tHorizonVisibility)) {
				gameObject.renderer.enabled = false;
			} else {
				gameObject.renderer.enabled = true;
			}		
		}
	}

	public void generateMesh (Vector3[] meshCenterPoints, Vector2[] shapeToExtrude)
	{
		int shapeVertCount= shapeToExtrude.Length;
		
		MeshFilter myFilter = GetComponent<MeshFilter>();
		Mesh myMesh = myFilter.sharedMesh;
		
		// if there is no mesh
		if (myMesh == null) {
			myFilter.mesh = new Mesh();
			myMesh = myFilter.sharedMesh;
		}
		// Clearing first lets a new, possibly smaller vertex array be assigned without old
		// triangle indices pointing past its end.
		myMesh.Clear();
		
		// create all mesh points for the mesh.
		meshPoints = new Vector3[shapeVertCount * meshCenterPoints.Length];
		{
			Vector3 previousMeshCenterPoint = meshCenterPoints[0];
			

			for (int i = 0; i< meshCenterPoints.Length; i++) 
			{
				Vector3 currentMeshCenterPoint = meshCenterPoints[i];
				Vector3 lookAtPoint = meshCenterPoints[i];
				
				// check if its not the last point
				if (i < meshCenterPoints.Length - 1) 
				{
					lookAtPoint = meshCenterPoints[i + 1];
				}
				
				// Each ring faces from the previous center toward the next one; the first ring
				// uses itself as the previous point and the last uses itself as the target, so
				// both ends still get a direction.
				Vector3 direction = lookAtPoint - previousMeshCenterPoint;
				Quaternion lookRotation = Quaternion.LookRotation(direction,Vector3.up);

				Vector3 v= Vector3.zero;
				for (int j = 0; j< shapeToExtrude.Length; j++) 
				{
					v = new Vector3(shapeToExtrude[j].x, shapeToExtrude[j].y, 0);					
					// Ring i fills meshPoints from i*shapeVertCount to
					// i*shapeVertCount+shapeVertCount-1.
					meshPoints[ j + i * shapeVertCount] = lookRotation * v + currentMeshCenterPoint;
				}
				previousMeshCenterPoint = currentMeshCenterPoint;
			}
		}
		// create the mesh triangles and vertices
		{
			// create the vertices
			Vector3[] vertices = new Vector3[(shapeVertCount+1) * (meshCenterPoints.Length-1) * 2];
			// Each segment gets two rows of shapeVertCount+1 vertices, one for its start ring and
			// one for its end ring; e.g. 4 shape points and 3 centers give 2 segments, 20 vertices
			// and 48 triangle indices.
			Vector2[] uvs = new Vector2[vertices.Length];
			
			// An empty rect list falls back to the whole texture.
			if(textureRects.Length == 0) {
				textureRects = new Rect[1];
				textureRects[0] = new Rect(0,0,1,1);
			}
			
			int textCount = 0;
			for(int i = 0; i < (meshCenterPoints.Length - 1); i++)
			{
				for(int j = 0; j <= shapeVertCount; j++)
				{
					// The extra last column repeats shape point 0, so the seam closes with its own
					// UV instead of wrapping back to the first one.
					if( j==shapeVertCount ) 
					{
						vertices[ j + 2 * i * (shapeVertCount + 1)] = meshPoints[ i * shapeVertCount];
						vertices[ j + (2 * i + 1)* (shapeVertCount + 1)] = meshPoints[ i * shapeVertCount + shapeVertCount];	
					}
					else 
					{
						vertices[ j + 2 * i * (shapeVertCount + 1)] = meshPoints[ j + i * shapeVertCount];
						vertices[ j + (2 * i + 1)* (shapeVertCount + 1)] = meshPoints[ j + i*shapeVertCount + shapeVertCount];	
					}
					// u is xMax on the start ring and xMin on the end ring; v steps from yMax down
					// to yMin, e.g. 4 shape points over a 0..1 rect give 1, 0.75, 0.5, 0.25, 0.
					uvs[ j + 2 * i * (shapeVertCount + 1)] = new Vector2(textureRects[textCount].xMax, textureRects[textCount].yMax - (textureRects[textCount].yMax - textureRects[textCount].yMin)/shapeVertCount*j);
					uvs[ j + (2 * i + 1)* (shapeVertCount + 1)] = new Vector2(textureRects[textCount].xMin, textureRects[textCount].yMax- (textureRects[textCount].yMax - textureRects[textCount].yMin)/shapeVertCount*j);

				}
				// Rects are used in turn, one per segment, and wrap around when the list runs out.
				textCount++;
				if(textCount >= textureRects.Length) {
					textCount = 0;
				}
			}
			
			// create the triangles
			// create triangles arrays, the length  is shapeVert * 2 for triangles and 3 for one trangle, multiplied with the meshPoint lngth 
			int[] triangles = new int[shapeVertCount * 2 * 3 * (meshCenterPoints.Length -1)];
			for(int i = 0; i < (meshCenterPoints.Length - 1); i++)
			{
				// sentinel value is te offset for the triangle in the array
				int sentinel = i * shapeVertCount * 2 * 3;
				for(int j = 0; j < shapeVertCount; j++)
				{
					// Each quad joins columns j and j+1 of the start row (base+j) and the end row
					// (base+j+shapeVertCount+1) with two triangles; the second triangle of each
					// quad goes in the block's second half, shapeVertCount*3 entries later.
					triangles[sentinel + j* 3 ] = 2 * i * (shapeVertCount+1) + j;
					triangles[sentinel + j * 3 + 1] = 2 * i * (shapeVertCount+1) +j + 1;
					triangles[sentinel + j * 3 + 2] = 2 * i * (shapeVertCount+1) + j + shapeVertCount + 1;
					
					triangles[sentinel + j*3 + shapeVertCount *3] =   2 * i * (shapeVertCount+1) + j + 1;
					triangles[sentinel + j*3 + 1 + shapeVertCount *3] = 2 * i * (shapeVertCount+1) + j + shapeVertCount + 2;
					triangles[sentinel + j*3 + 2 + shapeVertCount *3] =  2 * i * (shapeVertCount+1) + j + shapeVertCount + 1;
				}
			}
			// assign the generated trangles and vectors to the mesh;
			myMesh.vertices = vertices;
			myMesh.triangles = triangles;
			myMesh.uv = uvs;
		}
		// Bounds and normals are recomputed from the new vertices so that culling and lighting
		// match the fresh geometry.
		myMesh.RecalculateBounds();
		myMesh.RecalculateNormals();
		myMesh.Optimize();

		gameObject.layer = LayerMask.NameToLayer("leveldesign");
	}
	
}
