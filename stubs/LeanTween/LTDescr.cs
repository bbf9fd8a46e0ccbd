// Stand-in for LeanTween: one tween of a GameObject's position, advanced each frame by LeanTween.
using UnityEngine;

public class LTDescr
{
	internal enum Kind { Move, MoveY, MoveLocalY }

	internal readonly GameObject target;
	readonly Kind _kind;
	Vector3 _from, _to;
	float _time, _passed, _speed;
	bool _started;
	LeanTweenType _ease = LeanTweenType.linear, _loopType = LeanTweenType.once;
	System.Action _onComplete;

	internal LTDescr(GameObject target, Kind kind, Vector3 to, float time)
	{
		this.target = target;
		_kind = kind;
		_to = to;
		_time = time;
	}

	public LTDescr setEase(LeanTweenType easeType) { _ease = easeType; return this; }
	public LTDescr setSpeed(float speed) { _speed = speed; return this; }
	public LTDescr setLoopType(LeanTweenType loopType) { _loopType = loopType; return this; }
	public LTDescr setOnComplete(System.Action onComplete) { _onComplete = onComplete; return this; }

	Vector3 current {
		get { return _kind == Kind.MoveLocalY ? target.transform.localPosition : target.transform.position; }
		set { if (_kind == Kind.MoveLocalY) target.transform.localPosition = value; else target.transform.position = value; }
	}

	// Moves the target on by dt seconds; false once the tween has ended.
	internal bool Step(float dt)
	{
		if (target == null) return false;
		if (!_started) {
			_started = true;
			_from = current;
			if (_kind != Kind.Move) _to = new Vector3(_from.x, _to.y, _from.z);
			if (_speed > 0f) _time = Vector3.Distance(_from, _to) / _speed;
		}
		_passed += dt;
		float t = _time > 0f ? Mathf.Clamp01(_passed / _time) : 1f;
		Vector3 p = Vector3.LerpUnclamped(_from, _to, Ease(t));
		Vector3 c = current;
		current = _kind == Kind.Move ? p : new Vector3(c.x, p.y, c.z);
		if (t < 1f) return true;
		if (_loopType != LeanTweenType.pingPong) { _onComplete?.Invoke(); return false; }
		Vector3 f = _from; _from = _to; _to = f;
		_passed = 0f;
		return true;
	}

	/// <summary>
	/// Only easeOutSine and easeInBack are shaped in this stub; every other type runs linear,
	/// whereas LeanTween curves each of its ease types.
	/// </summary>
	float Ease(float t)
	{
		switch (_ease) {
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case LeanTweenType.easeInBack: return 2.70158f * t * t * t - 1.70158f * t * t;
			default: return t;
		}
	}
}
