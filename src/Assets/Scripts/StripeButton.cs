/*
 * Animates a button on NGUI-style OnPress and OnClick messages. It plays or reverses a press
 * animation and tweens the tint of a SpriteColorAnimation on tweenTarget toward pressedColor or
 * normalColor, keeping the current alpha.
 */
using UnityEngine;
using System.Collections;

public class StripeButton : MonoBehaviour {

	public Color normalColor;
	public Color pressedColor;
	public GameObject tweenTarget;
	public float tweenLength = 0.3f;
	
	SpriteColorAnimation colorAnimator;
	
	void Awake(){
		colorAnimator = tweenTarget.GetComponent<SpriteColorAnimation>();
	}
	
	void OnEnable(){
		animation.Play("button_reset");
	}

	void OnPress(bool isDown){
		if(isDown){			
			// Pressed animation
			animation["button_press"].normalizedTime = 0;
			animation["button_press"].speed = 1;
			animation.Play("button_press");
			
			// Stopping the running tween first means only one tween writes the colour. The new
			// tween starts from whatever colour the previous one reached.
			StopAllCoroutines();
			StartCoroutine(TweenLabelColor(pressedColor, tweenLength));
		}else{
			// reverse pressed animation
			if(animation.isPlaying) animation.Stop();
			animation["button_press"].normalizedTime = 1;
			// Playing from the end at speed -2 runs the press animation backwards at twice the
			// speed.
			animation["button_press"].speed = -2;
			animation.Play("button_press");
			
			StopAllCoroutines();
			StartCoroutine(TweenLabelColor(normalColor, tweenLength));
		}
	
	}
	
	void OnClick(){
		animation.Play("button_release");
	}
	
	IEnumerator TweenLabelColor(Color toColor, float length){
		var oldColor = colorAnimator.color;
		var t = 0.0f;
	
		while(t <= length){		
			var lerp = Mathf.InverseLerp( 0, length, t );			
			var newColor = Color.Lerp(oldColor, toColor, lerp);
			colorAnimator.color = new Color(newColor.r, newColor.g, newColor.b, colorAnimator.color.a);
			yield return null;			
			t += Time.deltaTime;		
		}		
		
		// The loop can exit before lerp reaches 1, so the exact target colour is set here.
		colorAnimator.color = new Color(toColor.r, toColor.g, toColor.b, colorAnimator.color.a);
	}
	
}
