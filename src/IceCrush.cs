/*
 * Plays an ice-crush particle effect and destroys its object after 3 seconds of unpaused time;
 * while the game is paused or before the intro, the particles and the countdown both stop.
 */
using UnityEngine;

public class IceCrush : MonoBehaviour {

	public ParticleSystem particles;
	private float startTime;
	private float lifeTime;
	private float totalLifeTime = 3.0f;
	
	
	// Use this for initialization
	void Start () {
		lifeTime = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(PipeTimer.gameState == PipeTimer.GameState.Paused || PipeTimer.gameState == PipeTimer.GameState.PreIntro){
			particles.Pause();
		}else{
			particles.Play();
			
			lifeTime += Time.deltaTime;
			if(lifeTime > totalLifeTime){
				Destroy(this.gameObject);
			}
		}
	}
}
