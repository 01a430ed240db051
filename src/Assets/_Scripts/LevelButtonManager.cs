using UnityEngine;

public class LevelButtonManager : MonoBehaviour {


	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
