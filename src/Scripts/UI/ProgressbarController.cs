/*
 * Draws a segmented progress bar driven by two events: GAMEPLAY_SETCHECKPOINT lays out background
 * pieces split at each checkpoint, and GAMEPLAY_SETPROGRESS stretches the fill and moves the
 * marker. Handlers are bound only while the component is enabled. Checkpoint positions are
 * fractions of WIDTH local units and must rise in order, or piece widths turn negative.
 */
using UnityEngine;

public class ProgressbarController : MonoBehaviour
{
	const float MAX_SIZE 	= 737f;
	const float MIN_SIZE	= 16f; 
	
	const float WIDTH		= 740f;
	const float SPACING		= 6f;
	
	public Transform progressTransform;
	
	public Transform backgroundLeft;
	public Transform backgroundRigth;
	public Transform progressPoint;
	
	public GameObject backgrounbMiddlePrefab;
	
	public Material maskMaterial;
	
	private bool setUp = false;
	
	private void OnEnable()
	{
		EventDispatcher.AddHandler( "GAMEPLAY_SETCHECKPOINT", HandleEvent );
		EventDispatcher.AddHandler( "GAMEPLAY_SETPROGRESS", HandleEvent );
	}
	
	private void OnDisable()
	{
		EventDispatcher.RemoveHandler( "GAMEPLAY_SETCHECKPOINT", HandleEvent );
		EventDispatcher.RemoveHandler( "GAMEPLAY_SETPROGRESS", HandleEvent );
	}
	
	private void HandleEvent( string eventName, object param )
	{
		if( eventName == "GAMEPLAY_SETCHECKPOINT" )
		{
			SetCheckpoints( (float[])param );
		}
		else if ( eventName == "GAMEPLAY_SETPROGRESS" )
		{
			SetProgress( (float)param );
		}
	}
	
	/// <summary>
	/// The left piece spans from 0 to the first checkpoint, one middle prefab fills each gap
	/// between neighbours, and the right piece covers the rest, each starting SPACING after its
	/// checkpoint. For [0.25, 0.75]: left width 185, middle at 191 with width 364, right at 561
	/// with width 179. An empty array throws at index 0.
	/// </summary>
	private void SetCheckpoints( float[] checkpointPos )
	{
		backgroundLeft.localPosition = Vector3.zero;
		backgroundLeft.localScale = new Vector3( checkpointPos[0] * WIDTH, 18f, 1f );
		Debug.Log( "ProgressbarController.checkpointPoscheckpointPos[0] " + checkpointPos[0] );
		for( int i = 0; i < checkpointPos.Length; i++ )
		{
			if( i < checkpointPos.Length - 1 )
			{
				GameObject backgroundMiddle = (GameObject)Instantiate( backgrounbMiddlePrefab );
				backgroundMiddle.transform.parent = transform;
				backgroundMiddle.transform.localPosition = new Vector3( checkpointPos[i] * WIDTH + SPACING, 0f, 0f );
				backgroundMiddle.transform.localScale = new Vector3( (checkpointPos[i+1] - checkpointPos[i]) * WIDTH - SPACING, 18f, 1f );
			}
			
			// A mask quad SPACING wide sits at every checkpoint, the last included; the quad spans
			// y 0 to -1, so scale 18 at y 9 covers -9 to 9, and z -0.1 sets it apart from the
			// background pieces.
			GameObject mask = CreateQuad();
			mask.renderer.material = maskMaterial;
			mask.transform.parent = transform;
			mask.transform.localPosition = new Vector3( checkpointPos[i] * WIDTH, 9f, -0.1f );
			mask.transform.localScale = new Vector3( SPACING, 18f, 1f );
			
			mask.layer = gameObject.layer;
		}
		
		backgroundRigth.localPosition = new Vector3( checkpointPos[checkpointPos.Length-1] * WIDTH+SPACING, 0f, 0f );
		backgroundRigth.localScale = new Vector3( (1f-checkpointPos[checkpointPos.Length-1]) * WIDTH-SPACING, 18f, 1f );
	}
	
	/// <summary>
	/// Progress is clamped to 0..1, then the fill width and the marker x are lerped over ranges of
	/// equal length, 721; progress 0.5 gives width 376.5 and x 377.5.
	/// </summary>
	private void SetProgress( float progress )
	{
		progress = Mathf.Clamp01( progress );
		
		float size = Mathf.Lerp( MIN_SIZE, MAX_SIZE, progress );
		
		progressTransform.localScale = new Vector3( size, progressTransform.localScale.y, 0f ); // Hack
		
		float posX 				= Mathf.Lerp( 17f, 738f, progress );
		
		progressPoint.localPosition = new Vector3( posX, 0, 0 );
	}
	
	/// <summary>
	/// Builds a unit quad with one corner at the origin, extending along +x and -y, from two
	/// triangles that share the 0-3 diagonal; UVs put 0,0 at the top-left corner.
	/// </summary>
	private static GameObject CreateQuad()
	{
		GameObject quad = new GameObject( "Quad" );
		
		Mesh quadMesh = new Mesh();
		
		Vector3[] verts = new Vector3[4];
		verts[0] = new Vector3( 0, 0, 0 );
		verts[1] = new Vector3( 1, 0, 0 );
		verts[2] = new Vector3( 0, -1, 0 );
		verts[3] = new Vector3( 1, -1, 0 );
		
		
		int[] indices = new int[6] { 0, 1, 3, 0, 3, 2 };
		
		
		Vector2[] uvs = new Vector2[4];
		uvs[0] = new Vector2( 0, 0 );
		uvs[1] = new Vector2( 1, 0 );
		uvs[2] = new Vector2( 0, 1 );
		uvs[3] = new Vector2( 1, 1 );
		
		
		quadMesh.vertices = verts;
		quadMesh.triangles = indices;
		quadMesh.uv = uvs;
		
		quadMesh.RecalculateBounds();
		quadMesh.Optimize();
		
		MeshFilter filter = quad.AddComponent<MeshFilter>();
		MeshRenderer renderer = quad.AddComponent<MeshRenderer>();
		
		filter.mesh = quadMesh;
		
		return quad;
	}
}
