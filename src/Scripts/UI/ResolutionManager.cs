/*
 * Picks SD or HD NGUI atlas prefabs at startup from the screen size and points each listed
 * reference atlas at the loaded prefab's UIAtlas. Awake chooses the size and the UIRoot manual
 * height, ApplyResolution passes that size to every ResolutionAtlas, and each entry loads its
 * prefab from Resources by path.
 */
using System;
using UnityEngine;

/// <summary>
/// This script manages replacing alternate resolution UIAtlas prefabs
/// </summary>
public class ResolutionManager : MonoBehaviour
{
	
	[System.Serializable]
	public class ResolutionAtlas
	{
		public enum AtlasSize
		{
			SD,
			HD
		}
		
		public string name;
		public UIAtlas referenceAtlas;
		public string SDAtlasPath;
		public string HDAtlasPath;
		
		private GameObject replacement;
		
		public void SetResolution( AtlasSize size )
		{
			switch( size )
			{
			case AtlasSize.SD:
				replacement = Resources.Load( SDAtlasPath, typeof(GameObject) ) as GameObject;
				if( replacement == null )
				{
					Debug.LogError( "ERROR! Unable to find any atlas." );
					return;
				}
				referenceAtlas.replacement = replacement.GetComponent<UIAtlas>();
				break;
				
			case AtlasSize.HD:
				replacement = Resources.Load( HDAtlasPath, typeof(GameObject) ) as GameObject;
				// A missing HD prefab falls back to the SD path; if neither loads, the reference
				// atlas keeps its current replacement.
				if( replacement == null )
				{
					replacement = Resources.Load( SDAtlasPath, typeof(GameObject) ) as GameObject;
					Debug.LogWarning( "WARNING! Unable to find HD atlas, falling back to SD" );
				}
				
				if( replacement == null )
				{
					Debug.LogError( "ERROR! Unable to find any atlas." );
					return;
				}				
				referenceAtlas.replacement = replacement.GetComponent<UIAtlas>();
				break;
				
			default:
				Resources.UnloadUnusedAssets();
				break;
			}
		}
	}
	
	
	public ResolutionAtlas[] atlasList;
	
	public bool disableInEditor = true;
	
	private void Awake()
	{
		// In the editor with this flag set, nothing is changed and assets are not unloaded.
		if( disableInEditor && Application.isEditor )
			return;
		
		UIRoot root = gameObject.GetComponent<UIRoot>();
		switch( Application.platform )
		{
		// Editors and Android devices
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.Android:
			
			// For example, 480x320 gives SD with manual height 640; 800x480 gives HD with
			// round(480*1.33)=638; 1280x800 gives HD with height 800.
			if( Screen.width <= 480 || Screen.height <= 320 )
			{
				// SD
				ApplyResolution( ResolutionAtlas.AtlasSize.SD );
				root.manualHeight = Screen.height * 2;
			}
			else if( Screen.width <= 800 || Screen.height <= 500 ){
				// HD
				ApplyResolution( ResolutionAtlas.AtlasSize.HD );
				root.manualHeight = Mathf.RoundToInt(Screen.height * 1.33f);
			}
			else 
			{
				// Nexus 7 Size; tablet
				ApplyResolution( ResolutionAtlas.AtlasSize.HD );
				root.manualHeight = Screen.height;
			}
			break;
		// On other platforms the atlases and root height stay unchanged.
		default:
			Debug.LogWarning( "Warning! Unable to detect platform" );
			break;
			
		}
		
		Resources.UnloadUnusedAssets();
	} // End Awake
	
	private void ApplyResolution( ResolutionAtlas.AtlasSize atlasSize )
	{
		foreach( ResolutionAtlas curAtlas in atlasList )
		{
			curAtlas.SetResolution( atlasSize );
		}
	}
}
