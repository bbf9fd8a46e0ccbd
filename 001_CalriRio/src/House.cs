using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The defended house of the current map. Enemies that reach it take its hit points; its hit
/// points at the end of a battle give the stars.
/// </summary>
public class House : MonoBehaviour
{
	[SerializeField] private int _maxHp = 20;

	public static House instance { get; private set; }
	public static bool instanceExists { get { return instance != null; } }
	public static Transform instanceTF { get { return instanceExists ? instance.transform : null; } }
	public static Vector3 position { get { return instanceExists ? instance.transform.position : Vector3.zero; } }
	public static float yPosition { get { return position.y; } }

	public static event UnityAction<int, int> houseHPUpdateEvent;

	public int hp { get; private set; }
	public int maxHp { get { return _maxHp; } }

	/// <summary>
	/// A house shown again (the whale's, a static map's) takes the instance back at full hit points.
	/// </summary>
	private void OnEnable()
	{
		instance = this;
		hp = _maxHp;
	}

	private void OnDisable()
	{
		if (instance == this) {
			instance = null;
		}
	}

	public static void ResetInstance()
	{
		if (instanceExists) {
			instance.SetHp(instance._maxHp);
		}
	}

	public static void DealtDamage(int damage)
	{
		if (instanceExists && instance.hp > 0) {
			instance.SetHp(Mathf.Max(0, instance.hp - damage));
		}
	}

	/// <summary>
	/// 3 stars untouched, 2 at half its hit points or more, 1 below, 0 when destroyed.
	/// </summary>
	public static int GetStarCount()
	{
		if (!instanceExists || instance.hp <= 0) {
			return 0;
		}
		return instance.hp >= instance._maxHp ? 3 : instance.hp * 2 >= instance._maxHp ? 2 : 1;
	}

	private void SetHp(int newHp)
	{
		hp = newHp;
		Debug.LogFormat("House:SetHp - HP {0}/{1}", hp, _maxHp);
		if (houseHPUpdateEvent != null) {
			houseHPUpdateEvent(hp, _maxHp);
		}
	}
}
