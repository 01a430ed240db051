/*
 * In Awake, sets this object's UILabel text to the levelTextString entry for the loaded scene,
 * Level1 through Level5, or to a placeholder for any other scene.
 */
using UnityEngine;

public class LevelTextController : MonoBehaviour {

	/// <summary>
	/// The array is indexed by level number minus one, so Level3 reads index 2.
	/// </summary>
	string[] levelTextString = {"LEVEL 1 - ORMEN LANGE", "LEVEL 2 - STOREGGA", "LEVEL 3 - NYHAMNA", "LEVEL 4 - LANGELED", "LEVEL 5 - EASINGTON"};

	void Awake()
	{
		UILabel endNodeTextLabel = gameObject.GetComponent<UILabel>();
		switch (Application.loadedLevelName)
		{
		case "Level1" : 
			endNodeTextLabel.text = levelTextString[0];
			break;
		case "Level2" : 
			endNodeTextLabel.text = levelTextString[1];
			break;
		case "Level3" : 
			endNodeTextLabel.text = levelTextString[2];
			break;
		case "Level4" : 
			endNodeTextLabel.text = levelTextString[3];
			break;
		case "Level5" : 
			endNodeTextLabel.text = levelTextString[4];
			break;
		default : 
			endNodeTextLabel.text = "LEVEL NAME";
			break;
		}
	}
}
