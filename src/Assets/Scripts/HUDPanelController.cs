/*
 * Shows the HUD objects only while PipeTimer's game state is TapToStart, PreGame, Game or
 * LevelFailed. It also reports the game start to DataManager once, using a level number taken from
 * the loaded scene name.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDPanelController : MonoBehaviour {
	public List<GameObject> HUDObjects;
	bool state = true;
	bool gameStartSent = false;
	// Update is called once per frame
	void Update () {
		if (!gameStartSent) {
			if (PipeTimer.gameState == PipeTimer.GameState.Game)
			{
				DataManager.Instance.StartGame(GetCurrentLevel());
				gameStartSent = true;
			}
		}

		// This toggles only when visibility must change, and state starts true, so the first frame
		// in any other game state hides the objects.
		if (((PipeTimer.gameState == PipeTimer.GameState.TapToStart ||
		    PipeTimer.gameState == PipeTimer.GameState.Game ||
		    PipeTimer.gameState == PipeTimer.GameState.PreGame ||
		    PipeTimer.gameState == PipeTimer.GameState.LevelFailed
		    ) != state)) {
			state = !state;
			foreach (GameObject obj in HUDObjects) {
				obj.SetActiveRecursively(state);
			}
		}
	}

	int GetCurrentLevel()
	{
		switch (Application.loadedLevelName)
		{
		case "Level1" : return 1;
		case "Level2" : return 2;
		case "Level3" : return 3;
		case "Level4" : return 4;
		case "Level5" : return 5;
		// Any other scene name reports level 0.
		default : return 0;
		}
	}
}
