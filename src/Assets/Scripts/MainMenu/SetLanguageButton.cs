/*
 * On click, applies the configured language and flags a language as chosen.
 */
using UnityEngine;

public class SetLanguageButton : MonoBehaviour {
	public string setLanguageTo;
	
	void OnClick()
	{
		Localization.instance.currentLanguage = setLanguageTo;
		LanguageScreenSkipper.languageSet = true;
	}
}
