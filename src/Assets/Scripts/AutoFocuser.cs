/*
 * Holds an autoFocus flag, on by default; Start and Update do nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoFocuser : MonoBehaviour
{
	
	public bool autoFocus=true;
	
	
	void Start()
	{
	
	}

	void Update()
	{
	}
}
