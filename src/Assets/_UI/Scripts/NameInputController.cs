/*
 * Shows the saved player name, or a default, whenever the input is enabled. On submit it keeps
 * only digits, ASCII letters, spaces, hyphens and æøåÆØÅ, uses the default if nothing remains, and
 * saves the result.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class NameInputController : MonoBehaviour {

	UIInput input;

	string prefsKey = "player_name";
	string defaultName = "Pipe Rider";

	void Awake()
	{
		input = gameObject.GetComponent<UIInput>();
	}

	void OnEnable()
	{
		input.text = PlayerPrefs.GetString(prefsKey, defaultName);
	}

	void OnSubmit()
	{
		input.text = Regex.Replace (input.text, "[^0-9a-zA-Z æøåÆØÅ-]+", string.Empty);
		if (string.IsNullOrEmpty(input.text)) {
			input.text = defaultName;
		}
		PlayerPrefs.SetString(prefsKey, input.text);
	}
}
