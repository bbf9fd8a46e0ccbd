// Stand-in for LeanTween: ease and loop types.
public enum LeanTweenType
{
	notUsed, linear, easeOutSine, easeInBack, once, clamp, pingPong
}
