/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class LevelPart : MonoBehaviour {
	
	void Start() {
	}
	
	void Update() {
	}
}
