using UnityEngine;

/// <summary>
/// Continue button on an instruction screen that either advances a SnapPanelController to its next
/// page or leaves for another panel. It plays a legacy press animation forward while held and
/// backward at double speed when released. The exit path plays a sound and a release animation.
/// </summary>
public class InstructionContinueController : MonoBehaviour {
	
	public PanelTransition panel; // When clicked, this is the panel to trsnsition to.
	public SnapPanelController snapPanelController; // Select if there is a snap panel controller that controls current panel.
	PanelManager panelManager;
	public string playerPrefsKey;
	
	void OnEnable()
	{
		// Resets the button's pose each time it is shown again.
		animation.Play("button_reset");
	}
	
	void Awake()
	{
		Transform searchTransform = transform.parent;
		while (true) {
			if (searchTransform == null) {
				Debug.LogWarning ("Warning! PanelButton " + transform.name + " was unbable to find a panel manager.");
				break;
			} 
			panelManager = searchTransform.GetComponent<PanelManager> ();
			if (panelManager != null) {
				break; 
			} 
			searchTransform = searchTransform.parent;
		}
	}

	void OnClick ()
	{
		// It stays on the instruction pages only while the stored key is not 1, a snap controller
		// is assigned, and that controller is not on its final page. Otherwise, it transitions to
		// the target panel.
		if (PlayerPrefs.GetInt(playerPrefsKey, 0) != 1 && snapPanelController != null && !snapPanelController.AtFinalPanel ()) {
			snapPanelController.NextPanel ();
			if (animation.isPlaying)
			{
				animation.Stop();
			}
			// Starting at normalizedTime 1 with speed -2 plays the press clip backward at twice
			// its speed, springing the button back.
			animation["button_press"].normalizedTime = 1f;
			animation["button_press"].speed = -2f;
			animation.Play("button_press");
		} else {
			AudioController.Play ("ui_in");
			panelManager.TransitionTo (panel);
			animation.Play("button_release", PlayMode.StopSameLayer);
		}
	}
	
	void OnPress(bool isDown)
	{
		if (isDown) {
			animation["button_press"].normalizedTime = 0f;
			animation["button_press"].speed = 1f;
			animation.Play("button_press");
		} else {
			if (animation.isPlaying)
			{
				animation.Stop();
			}
			animation["button_press"].normalizedTime = 1f;
			animation["button_press"].speed = -2f;
			animation.Play("button_press");
		}
	}
	
}
