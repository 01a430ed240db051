/*
 * Drives the level camera from PipeTimer.gameState. During the start and intro states it eases an
 * intro camera, or itself, toward a point on the pipe path; in play it chases a point behind the
 * ship and rolls with it; on completion it hands over to a separate camera. It also switches fog
 * and ambient light between start, pipe and end settings, and toggles groups of objects once, when
 * ship.t passes set thresholds. Update switches cameras and level renderers, and LateUpdate moves
 * and aims the cameras after the frame's Update calls have run.
 */
using UnityEngine;

public class PipeRiderCamera : MonoBehaviour {
	
	public PipeLevel level;
	
	/// <summary>
	/// Smoothed roll in degrees; it follows ship.rot during play and is applied around the camera's
	/// forward axis after LookAt.
	/// </summary>
	float currentRot = 0;
	
	public PipeRiderShip ship;
	
	public Camera levelIntroCamera;
	
	public Camera mainCamera;
	
	public Camera levelCompleteCamera;
	
	public Renderer[] HideWhenCamIsOutsidePipe;
	
	public GameObject[] DeactivateWhenCamEnterPipeMesh;
	/// <summary>
	/// These flags make each threshold action run once; reset() does not clear them.
	/// </summary>
	bool deactivatedWhenCamEnterPipeMesh = false;
	
	public GameObject[] DeactivateWhenMainCameraKicksIn;
	
	public GameObject[] ActivateWhenCamExitPipeMesh;
	bool activatedWhenCamExitPipeMesh = false;
	
	private Vector3 levelStartPosition;

	private Vector3 levelCompletePosition;

	/// <summary>
	/// Thresholds on ship.t for leaving the start scenery and for switching to the end scenery.
	/// </summary>
	public float tValueForEnteringPipeMesh = 7.0f;
	public float tValueForExitPipeMesh = 7.0f;
	
	float introSpeed = 0.2f;
	
	//fog
	public Color fogColorStart;
	public Color fogColorPipe;
	public Color fogColorEnd;
	public float fogDensityStart;
	public float fogDensityPipe;
	public float fogDensityEnd;
	//ambient
	public Color ambientColorStart;
	public Color ambientColorPipe;
	public Color ambientColorEnd;

	private int updatesInGame = 0;
	
	public void reset () {
		currentRot = 0;
	}
	
	void Start () {
		
		RenderSettings.fogColor = fogColorStart;
		RenderSettings.fogDensity = fogDensityStart;
		
		RenderSettings.ambientLight = ambientColorStart;
		
		if(levelIntroCamera != null) {
			
			levelIntroCamera.camera.enabled = true;
			mainCamera.camera.enabled = false;
			
			// Without an intro camera, the position copied here is the centre of the idle sway in
			// LevelIntro.
			levelStartPosition = new Vector3(levelIntroCamera.transform.position.x, levelIntroCamera.transform.position.y, levelIntroCamera.transform.position.z);
		} else {
			levelStartPosition = new Vector3(transform.position.x,transform.position.y,transform.position.z);
			mainCamera.camera.enabled = true;
		}
		// The complete camera's starting spot is remembered as the point it eases back toward
		// after the level is completed.
		levelCompletePosition = new Vector3(levelCompleteCamera.transform.position.x, levelCompleteCamera.transform.position.y, levelCompleteCamera.transform.position.z);
		
		levelCompleteCamera.camera.enabled = false; 
		
		// End-of-pipe objects start inactive until the ship passes tValueForExitPipeMesh.
		foreach (GameObject o in ActivateWhenCamExitPipeMesh) {
			o.SetActiveRecursively(false);
		}
	}
	
	void Update () {
		if (PipeTimer.gameState == PipeTimer.GameState.LevelIntro) {
			// Level renderers are hidden during the intro and shown again once play starts.
			ship.level.setRenderersInChildren(false);
		} else if (PipeTimer.gameState == PipeTimer.GameState.Game) {
			
			ship.level.setRenderersInChildren(true);
			
			
			if(levelIntroCamera != null) {
				
				levelIntroCamera.camera.enabled = false;
				
				mainCamera.camera.enabled = true;
				
				// This runs on every frame of play, not just on the first.
				foreach(GameObject o in DeactivateWhenMainCameraKicksIn) {
					o.SetActiveRecursively(false);
				}
			}
			
		}
	}
	
	
	void LateUpdate(){
		// look a bit earlier if we are moving faster
		float t = this.ship.t - 1.0f - this.ship.speed/20.0f;
		Vector3 cameraPos = level.pointFromT(t);
		
		if(PipeTimer.gameState == PipeTimer.GameState.TapToStart || PipeTimer.gameState == PipeTimer.GameState.LevelIntro){
			cameraPos.y += 1.5f;
			cameraPos.x += 1.5f;
			cameraPos.z += 1.5f;
		
        	if(PipeTimer.gameState == PipeTimer.GameState.TapToStart)
			{
				if(levelIntroCamera != null) {
					
					// introSpeed rises by 2.5 per second and stops growing once it reaches 3.
					if(introSpeed < 3.0f) {
						introSpeed += 2.5f * Time.deltaTime;
					}
					
					// Each frame covers introSpeed*deltaTime/2 of the remaining gap in x and z and
					// a fifth of it in y, while the x target sways ±0.5 on a sine.
					levelIntroCamera.transform.position = new Vector3(levelIntroCamera.transform.position.x + introSpeed * Time.deltaTime * ((cameraPos.x + 0.5f*Mathf.Sin(Time.time/3.0f) - levelIntroCamera.transform.position.x))/2.0f, levelIntroCamera.transform.position.y + introSpeed * Time.deltaTime * ((cameraPos.y - levelIntroCamera.transform.position.y))/5.0f,  levelIntroCamera.transform.position.z + introSpeed * Time.deltaTime * ((cameraPos.z - levelIntroCamera.transform.position.z)/2.0f));
				} else {
					transform.position = new Vector3(transform.position.x + Time.deltaTime * ((cameraPos.x + 0.5f*Mathf.Sin(Time.time/3.0f) - transform.position.x))/2.0f, transform.position.y + Time.deltaTime * ((cameraPos.y - transform.position.y))/5.0f,  transform.position.z + Time.deltaTime * ((cameraPos.z - transform.position.z)/2.0f));
				}
			}
			else
			{
				if(levelIntroCamera != null) {
					
					levelIntroCamera.transform.position = new Vector3(levelIntroCamera.transform.position.x + introSpeed * Time.deltaTime * ((cameraPos.x + 2.5f*Mathf.Sin(Time.time/3.0f) - levelIntroCamera.transform.position.x))/2.0f, levelIntroCamera.transform.position.y + introSpeed * Time.deltaTime * ((cameraPos.y - levelIntroCamera.transform.position.y))/5.0f,  levelIntroCamera.transform.position.z + introSpeed * Time.deltaTime * ((cameraPos.z - levelIntroCamera.transform.position.z)/2.0f));
					
					levelIntroCamera.transform.LookAt(ship.transform);
				} else {
					// Without an intro camera, the camera bobs around its start position on three
					// sines with different periods.
					transform.position = new Vector3(levelStartPosition.x + 1.5f * Mathf.Sin(Time.time/5.0f), levelStartPosition.y + 1.8f * Mathf.Sin(Time.time/3.0f), levelStartPosition.z + 1.7f * Mathf.Sin(Time.time/4.0f));	
				}
			}
         } else if(PipeTimer.gameState == PipeTimer.GameState.Game) {
			
			// Pipe fog is reapplied each frame only until the end settings take over below.
			if (!activatedWhenCamExitPipeMesh) {
				RenderSettings.fogDensity = fogDensityPipe;
				RenderSettings.fogColor = fogColorPipe;
			
				RenderSettings.ambientLight = ambientColorPipe;
			}
			
			// Each frame closes 2*deltaTime of the gap, about 3% at 60 fps, which gives a lagging
			// follow.
			transform.position = new Vector3(transform.position.x + 2.0f * Time.deltaTime * ((cameraPos.x - transform.position.x)), transform.position.y + 2.0f * Time.deltaTime * ((cameraPos.y - transform.position.y)),  transform.position.z + 2.0f * Time.deltaTime * ((cameraPos.z - transform.position.z)));
		} else if(PipeTimer.gameState == PipeTimer.GameState.LevelCompleted) {
			
			// Keeps speeding up by 0.1 per second while the completion camera eases toward its
			// stored spot.
			introSpeed += 0.1f * Time.deltaTime;
			
			mainCamera.camera.enabled = false;
			levelCompleteCamera.camera.enabled = true;
			
			levelCompleteCamera.transform.position = new Vector3(levelCompleteCamera.transform.position.x + introSpeed * Time.deltaTime * ((levelCompletePosition.x + 2.5f*Mathf.Sin(Time.time/3.0f) - levelCompleteCamera.transform.position.x))/2.0f, levelCompleteCamera.transform.position.y + introSpeed * Time.deltaTime * ((levelCompletePosition.y - levelCompleteCamera.transform.position.y))/5.0f,  levelCompleteCamera.transform.position.z + introSpeed * Time.deltaTime * ((levelCompletePosition.z - levelCompleteCamera.transform.position.z)/2.0f));
			
			levelCompleteCamera.transform.LookAt(ship.transform);
		} else {
			
			// Other states snap both cameras to the path point and zero introSpeed, so the next
			// intro ramp starts from rest.
			levelCompleteCamera.transform.position = new Vector3(cameraPos.x + 1.5f, cameraPos.y + 3.5f, cameraPos.z + 4.5f);
			introSpeed = 0.0f;
			
			transform.position = cameraPos;
		}
		
		if(ship.t > tValueForEnteringPipeMesh && !deactivatedWhenCamEnterPipeMesh){
			foreach(GameObject o in DeactivateWhenCamEnterPipeMesh) {
				o.SetActiveRecursively(false);
			}
			deactivatedWhenCamEnterPipeMesh = true;
		}
		
		// From here on the end fog and ambient stay, because the Game branch stops applying pipe
		// settings once this flag is set.
		if(ship.t > tValueForExitPipeMesh && !activatedWhenCamExitPipeMesh){	
			RenderSettings.fogColor = fogColorEnd;
			RenderSettings.fogDensity = fogDensityEnd;
			RenderSettings.ambientLight = ambientColorEnd;
			
			foreach(GameObject o in ActivateWhenCamExitPipeMesh) {
				o.SetActiveRecursively(true);
			}
			activatedWhenCamExitPipeMesh = true;
		}
		
		if(levelIntroCamera != null) {
			levelIntroCamera.transform.LookAt(ship.transform);
		}
		// LookAt resets the orientation each frame, so the roll below is applied fresh rather than
		// added to last frame's.
		transform.LookAt(ship.transform);
		
		if(PipeTimer.gameState == PipeTimer.GameState.Game) {
			// Eases toward the ship's roll by 2*deltaTime of the difference per frame; outside
			// play the last value is held.
			currentRot += Time.deltaTime * (ship.rot - currentRot) * 2.0f;
			
		}
		
		transform.Rotate(Vector3.forward, currentRot);
	}
}
