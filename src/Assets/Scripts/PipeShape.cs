/*
 * Builds 13-point outlines in unit coordinates. Points 0–4 and 9–12 lie on the unit circle, and
 * points 5–8 are fixed points that form a notch dipping to y = -0.8 between (1, 0) and (-1, 0).
 */
using UnityEngine;

public class PipeShape {
	public PipeShape () {
	}
	
	public static Vector2[] phantomMark() {
		Vector2[] mark = new Vector2[13];
		for (int i=0;i<13;i++) {
			if (i<5) {
				// Angles step by 22.5° from +y toward +x, since x uses sine: i = 2 gives (0.707,
				// 0.707) and i = 4 gives (1, 0).
				float angle = (float) i * 2 * Mathf.PI / 16f;
				mark[i] = new Vector2(1 * Mathf.Sin(angle), 1 * Mathf.Cos(angle));
			} else if(i>8) {
				// The +3 skips 112.5° to 247.5°, so i = 9 is 270°, giving (-1, 0).
				float angle = (float) (i+3) * 2 * Mathf.PI / 16f;
				mark[i] = new Vector2(1 * Mathf.Sin(angle), 1 * Mathf.Cos(angle));
			} else if(i==5) {
				mark[i] = new Vector2(0.8f, -0.6f);
			} else if(i==6) {
				mark[i] = new Vector2(0.32f, -0.8f);
			} else if(i==7) {
				mark[i] = new Vector2(-0.32f, -0.8f);
			} else if (i==8) {
				mark[i] = new Vector2(-0.8f, -0.6f);
			}
		}	
		return mark;
	}
	public static Vector2[] phantomMark2() {
		Vector2[] mark = new Vector2[13];
		for (int i=0;i<13;i++) {
			if (i<5) {
				float angle = (float) i * 2 * Mathf.PI / 16f;
				mark[i] = new Vector2(1 * Mathf.Sin(angle), 1 * Mathf.Cos(angle));
			} else if(i>8) {
				float angle = (float) (i+3) * 2 * Mathf.PI / 16f;
				mark[i] = new Vector2(1 * Mathf.Sin(angle), 1 * Mathf.Cos(angle));
			} else if(i==5) {
				mark[i] = new Vector2(0.8f, -0.6f);
			} else if(i==6) {
				mark[i] = new Vector2(0.32f, -0.8f);
			} else if(i==7) {
				mark[i] = new Vector2(-0.32f, -0.8f);
			} else if (i==8) {
				mark[i] = new Vector2(-0.8f, -0.6f);
			}
		}
		
		// Point 0 keeps x = 0 but takes point 1's height, cos 22.5° ≈ 0.924, instead of 1.
		mark[0] = new Vector2(mark[0].x, mark[1].y);	
		return mark;
	}
}
