/// <summary>
/// Quartic ease-out from start to end: t=0.5 gives start plus 0.9375 of the span.
/// </summary>
public static class Easing
{
	public enum EasingType
	{
		easeOutQuart
	}
	
	public static float easing(EasingType type, float start, float end, float t)
	{
		t = t - 1f;
		return start + (end - start) * (1f - t * t * t * t);
	}
}
