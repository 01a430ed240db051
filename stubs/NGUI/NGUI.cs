// Replacement for the NGUI 2 widgets the game uses, written from the game's calls.
// Nothing is drawn: each widget keeps what the game sets; UIGrid lays out its children.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	// Sizes a widget to its image; there are no images to size to.
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIInput : MonoBehaviour
{
	public string text;
}

// On its next Update after repositionNow, lays its children out in one column in name order.
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform) children.Add(child);
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(0, -i * cellHeight, children[i].localPosition.z);
	}
}

// Scrolls back to where the panel started.
public class UIDraggablePanel : MonoBehaviour
{
	Vector3 startPosition;

	void Awake() { startPosition = transform.localPosition; }

	public void ResetPosition() { transform.localPosition = startPosition; }
}

public class UIAnchor : MonoBehaviour { }

public class UICamera : MonoBehaviour { }

// Scales the UI so that manualHeight of its units fill the screen's height.
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	void Update()
	{
		float size = 2f / manualHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

// The language texts are Resources text files, one a language, lines "key = value".
public class Localization
{
	static Localization current;
	readonly Dictionary<string, string> texts = new Dictionary<string, string>();
	string language;

	public static Localization instance
	{
		get
		{
			if (current == null) {
				current = new Localization();
				current.currentLanguage = "English";
			}
			return current;
		}
	}

	public string currentLanguage
	{
		get { return language; }
		set
		{
			TextAsset asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
			if (asset == null) {
				Debug.LogError("Localization: no language file '" + value + "'");
				return;
			}
			language = value;
			texts.Clear();
			foreach (string line in asset.text.Split('\n')) {
				int split = line.IndexOf('=');
				if (split > 0) texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
			}
		}
	}

	public string Get(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
