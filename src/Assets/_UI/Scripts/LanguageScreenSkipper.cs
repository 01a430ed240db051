/*
 * Once languageSet is true, this swaps the PanelManager's start panel in Awake, before
 * PanelManager.Start transitions to it.
 */
using UnityEngine;

public class LanguageScreenSkipper : MonoBehaviour {

	public PanelTransition startPanelIfLanguageSet;

	public static bool languageSet = false;

	void Awake()
	{
		if (languageSet) {
			gameObject.GetComponent<PanelManager>().startPanel = startPanelIfLanguageSet;
		}
	}
}
