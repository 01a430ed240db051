using UnityEngine;

public class AudioScene : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		AudioController.PlayMusic("Theme");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
