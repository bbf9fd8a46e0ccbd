using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A built tower: the card it was built from and the block it stands on. The built towers can be
/// saved under a PlayerPrefs key, as "cardId,x,y,z" entries split by ';', and rebuilt from it.
/// </summary>
public class Tower : MonoBehaviour
{
	private const string ENTRY_SEPARATOR = ";";
	private const char VALUE_SEPARATOR = ',';
	private const int BLOCK_LAYER_MASK = 1 << 12;

	private static List<Tower> _builtTowers = new List<Tower>();

	public static event UnityAction<Tower> towerDespawnedEvent;

	[SerializeField] private Collider _hitCollider;

	public int cardId { get; private set; }
	public ClickDetection block { get; private set; }
	public Weapon weapon { get { return GetComponent<Weapon>(); } }

	public void Init(CardData cardData, ClickDetection clickDetection)
	{
		cardId = cardData != null ? cardData.id : 0;
		block = clickDetection;
		ToggleHitCollider(true);
		if (!_builtTowers.Contains(this)) {
			_builtTowers.Add(this);
		}
	}

	/// <summary>
	/// Off for a preview, which also stops the tower working (a gold maker pays nothing) until built.
	/// </summary>
	public void ToggleHitCollider(bool isEnabled)
	{
		if (_hitCollider != null) {
			_hitCollider.enabled = isEnabled;
		}
		enabled = isEnabled;
	}

	private void OnDisable()
	{
		_builtTowers.Remove(this);
		if (block != null && block.currentTowerGO == gameObject) {
			block.SetTower(null);
		}
		block = null;
	}

	/// <summary>
	/// The event is raised while the tower is still active, so its own parts still hear it.
	/// </summary>
	public void Despawn(bool raiseEvent = true)
	{
		if (raiseEvent && _builtTowers.Contains(this) && towerDespawnedEvent != null) {
			towerDespawnedEvent(this);
		}
		TowerGenerator.Despawn(transform);
	}

	public static void DespawnAll(bool raiseEvents)
	{
		foreach (Tower tower in _builtTowers.ToArray()) {
			tower.Despawn(raiseEvents);
		}
	}

	public static void SaveAllTowers(string prefKey)
	{
		List<string> entries = new List<string>();
		foreach (Tower tower in _builtTowers) {
			Vector3 pos = tower.transform.position;
			entries.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", tower.cardId, pos.x, pos.y, pos.z));
		}
		PlayerPrefs.SetString(prefKey, string.Join(ENTRY_SEPARATOR, entries.ToArray()));
	}

	/// <summary>
	/// Replaces the built towers with the saved ones.
	/// </summary>
	public static void LoadAllTowers(string prefKey, UnityAction onLoaded)
	{
		DespawnAll(false);
		string[] entries = PlayerPrefs.GetString(prefKey, string.Empty).Split(new[] { ENTRY_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string entry in entries) {
			string[] values = entry.Split(VALUE_SEPARATOR);
			CardData cardData = CardDatabase.GetData(int.Parse(values[0], CultureInfo.InvariantCulture));
			if (cardData != null && cardData.towerPrefab != null) {
				Build(cardData, new Vector3(float.Parse(values[1], CultureInfo.InvariantCulture),
						float.Parse(values[2], CultureInfo.InvariantCulture), float.Parse(values[3], CultureInfo.InvariantCulture)));
			}
		}

		if (onLoaded != null) {
			onLoaded();
		}
	}

	/// <summary>
	/// Builds as TowerConstructor does, on the block found just under the position, if any.
	/// </summary>
	private static void Build(CardData cardData, Vector3 position)
	{
		Transform towerTF = TowerGenerator.SpawnTower(cardData.towerPrefab.transform, position);
		ClickDetection clickDetection = null;
		RaycastHit hit;
		if (Physics.Raycast(new Ray(position + Vector3.up * 0.1f, Vector3.down), out hit, 1f, BLOCK_LAYER_MASK)) {
			clickDetection = hit.transform.GetComponent<ClickDetection>();
			if (clickDetection != null) {
				towerTF.SetParent(clickDetection.transform);
				clickDetection.SetTower(towerTF.gameObject);
			}
		}

		Weapon towerWeapon = towerTF.GetComponent<Weapon>();
		if (towerWeapon != null) {
			towerWeapon.SetRange(cardData.range);
			towerWeapon.ShowTower();
		}
		Tower tower = towerTF.GetComponent<Tower>();
		if (tower != null) {
			tower.Init(cardData, clickDetection);
		}
		foreach (IWeaponDamage<int> weaponDamage in towerTF.GetComponentsInChildren<IWeaponDamage<int>>(true)) {
			weaponDamage.SetDamage(cardData.damage);
		}
	}
}
