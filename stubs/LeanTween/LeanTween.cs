// Stand-in for LeanTween: position tweens of GameObjects, run inside EngineLoop frames.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	static readonly List<LTDescr> _tweens = new List<LTDescr>();

	/// <summary>
	/// Tweens advance here only on SdkFrameHook frames, not from a LeanTween scene object as in
	/// LeanTween.
	/// </summary>
	static LeanTween()
	{
		SdkFrameHook.frame += Update;
		SdkFrameHook.restarted += _tweens.Clear;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Add(new LTDescr(gameObject, LTDescr.Kind.Move, to, time));
	public static LTDescr moveY(GameObject gameObject, float to, float time) => Add(new LTDescr(gameObject, LTDescr.Kind.MoveY, new Vector3(0f, to, 0f), time));
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(0f, to, 0f), time));

	public static void cancel(GameObject gameObject) => _tweens.RemoveAll(t => t.target == gameObject);
	public static bool isTweening(GameObject gameObject) => _tweens.Exists(t => t.target == gameObject);

	static LTDescr Add(LTDescr tween)
	{
		SdkFrameHook.Ensure();
		_tweens.Add(tween);
		return tween;
	}

	static void Update()
	{
		foreach (LTDescr tween in _tweens.ToArray())
			if (!tween.Step(Time.deltaTime)) _tweens.Remove(tween);
	}
}
