using UnityEngine;

// Puts its color, which StripeButton tweens, on the sprites under it.
public class SpriteColorAnimation : MonoBehaviour {
	
	public Color color = Color.white;
	
	void LateUpdate () {
		foreach (UISprite sprite in GetComponentsInChildren<UISprite>()) {
			sprite.color = color;
		}
	}
}
