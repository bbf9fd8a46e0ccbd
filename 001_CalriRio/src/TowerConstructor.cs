/*
 * Static, singleton-backed controller for placing towers on the last clicked block. SetConstructor
 * shows the indicator that matches the placement. PreBuildTower spawns a preview tower under the
 * block, and ConfirmBuildTower either refuses that preview or hands it to the block and counts it.
 * _previewTowerGO holds the current preview; ClearPreview despawns it and reparents the indicator
 * to the constructor. The built count is reset when a game starts and reported as an achievement
 * when it ends.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using CalriRio;

public class TowerConstructor : Singleton<TowerConstructor>
{
	/// <summary>
	/// Indicator chosen by the last SetConstructor call; PreBuildTower compares it with the side
	/// indicator to choose a rotation.
	/// </summary>
	private static GameObject _currentIndecatorGO;
	private static GameObject _previewTowerGO;

	[SerializeField] private GameObject _topIndicatorGO;
	[SerializeField] private GameObject _sideIndicatorGO;
	[SerializeField] private GameObject _topBigIndicatorGO;

	public static event UnityEngine.Events.UnityAction<Tower> towerCompletedEvent;

	private static Transform s_InstanceTF;

	public static int builtTowerCount { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		s_InstanceTF = transform;

		GameManager.gameStartedEvent += OnGameStarted;
		GameManager.gameEndedEvent += OnGameEnded;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		GameManager.gameStartedEvent -= OnGameStarted;
		GameManager.gameEndedEvent -= OnGameEnded;
	}

	public static void SetConstructor(RaycastHit hit, Placing place)
	{
		if (Singleton<TowerConstructor>.s_Instance == null)
			return;
			
		_currentIndecatorGO = null;
		// Placing.Both has no case, so it activates no indicator and sets no build position.
		switch (place) {
			case Placing.Top:
				      _currentIndecatorGO = s_Instance._topIndicatorGO;
				break;
			case Placing.Side:
				      _currentIndecatorGO = s_Instance._sideIndicatorGO;
					break;
			case Placing.TopBig :
				    _currentIndecatorGO = s_Instance._topBigIndicatorGO;
				break;
		}
		
		if(_currentIndecatorGO != null){
			_currentIndecatorGO.SetActive(true);
			var previewTower = _currentIndecatorGO.GetComponent<PreviewTower>();
			previewTower.SetBuildPosition(hit);
		}

		if (!TutorialManager.isRunningATutorial)
		{
			GameAnalyticsManager.FirstInteraction();
		}
	}

	public static bool CheckTowerBuild(Transform towerPrefabTF)
	{
		bool isPlaceable = false;
		// Builds a preview only to read its buildAvailable flag, then despawns it through
		// ClearPreview.
		var buildingTowerGO = PreBuildTower(towerPrefabTF);

		var weapon = buildingTowerGO.GetComponent<Weapon>();
		if (weapon != null && weapon.buildAvailable) {
			isPlaceable = true;
		}

		ClearPreview();
		return isPlaceable;
	}

	public static void PreviewTower(Transform towerPrefabTF)
	{
		ClearPreview();
		PreBuildTower(towerPrefabTF);
		HideIndicator();
	}

	public static GameObject PreBuildTower(Transform towerPrefabTF)
	{
		// The tower is spawned far away at (1000, 1000, 1000), then moved under the clicked block,
		// 0.5 units above the block's origin.
		var newTowerTF = TowerGenerator.SpawnTower(towerPrefabTF, Vector3.one * 1000);

		var towerScript = newTowerTF.GetComponent<Tower>();
		if(towerScript != null) {
			towerScript.ToggleHitCollider(false);
		}
		
		if(ClickDetection.lastHitClickDetection != null){
			newTowerTF.transform.SetParent(ClickDetection.lastHitClickDetection.transform);
		}
		newTowerTF.localPosition = Vector3.up * 0.5f;

		CardData cData = CardSlot.selectedCardSlot.cardItem.data;
		// A Block card on the side indicator is turned 90 degrees about X; anything else is
		// aligned with its parent.
		if(cData.name.Contains("Block") && _currentIndecatorGO == s_Instance._sideIndicatorGO){
			newTowerTF.localEulerAngles = Vector3.right * 90;
		} else {
			newTowerTF.localRotation = Quaternion.identity;
		}

		if (newTowerTF.gameObject.layer != 12)
			newTowerTF.gameObject.layer = 14;

		_previewTowerGO = newTowerTF.gameObject;
		var weapon = _previewTowerGO.GetComponent<Weapon>();
		if(weapon != null) {
			weapon.SetRange(cData.range);
			// ShowPreview starts the placement checkers, and DisableFire keeps the preview from
			// dealing damage.
			weapon.ShowPreview();
			weapon.DisableFire();
		}
		
		var giantBlade = _previewTowerGO.GetComponent<GiantBladeRotationHelper>();
		if(giantBlade != null) {
			giantBlade.SetMeshAngle();
		}

		return _previewTowerGO;
	}

	public static bool ConfirmBuildTower()
	{
		if(_previewTowerGO == null) {
			return false;
		}

		var weapon = _previewTowerGO.GetComponent<Weapon>();
		// On a blocked spot the preview stays in place and a localized message shows for 1.5
		// seconds.
		if(weapon != null && !weapon.buildAvailable) {
			FloatingText fText = new FloatingText();
			fText.text = LocalizeUtils.Localize(TermCategory.Game, "Cannot build here");
			fText.position = FloatingTextPosition.Middle;
			fText.duration = 1.5f;
			fText.Show();
			return false;
		}
		
		if(ClickDetection.lastHitClickDetection != null){
			ClickDetection.lastHitClickDetection.SetTower(_previewTowerGO);
		}
		if(weapon != null) {
			weapon.ShowTower();

			// Card data is optional here; without it the tower is initialized with null and no
			// damage is set.
			CardData cData = null;
			if (CardSlot.selectedCardSlot != null && CardSlot.selectedCardSlot.cardItem != null) {
				cData = CardSlot.selectedCardSlot.cardItem.data;
			}
			
			var tower = weapon.GetComponent<Tower>();
			if(tower != null) {
				tower.Init(cData, ClickDetection.lastHitClickDetection);
				
				if(towerCompletedEvent != null) {
					towerCompletedEvent(tower);
				}

				builtTowerCount++;
			}

			if (cData != null) {
				// Damage goes to every IWeaponDamage<int> under the weapon, inactive children
				// included.
				var weaponDamages = weapon.GetComponentsInChildren<IWeaponDamage<int>>(true);
				foreach (var weaponDamage in weaponDamages) {
					weaponDamage.SetDamage(cData.damage);
				}
			}
		}

		// The reference is dropped without despawning, so a later ClearPreview leaves the built
		// tower alone.
		_previewTowerGO = null;
		if (_currentIndecatorGO != null) {
			_currentIndecatorGO.transform.SetParent(s_InstanceTF);
		}
		
		InGameNoActionChecker.OnBuildTower();

		return true;
	}

	public static void Reset()
	{
		HideIndicator();
		ClearPreview();
	}

	public static void DestroyCurrentTower()
	{
		HideIndicator();

		if(ClickDetection.lastHitClickDetection != null){
			ClickDetection.lastHitClickDetection.SetTower(null);
		}
	}

	private static void HideIndicator()
	{
		s_Instance._topIndicatorGO.SetActive(false);
		s_Instance._sideIndicatorGO.SetActive(false);
		s_Instance._topBigIndicatorGO.SetActive(false);
	}

	public static void ClearPreview()
	{
		// Only an active preview is despawned; the field is cleared either way.
		if(_previewTowerGO != null && _previewTowerGO.activeSelf) {
			TowerGenerator.Despawn(_previewTowerGO.transform);
		}
		_previewTowerGO = null;

		if(_currentIndecatorGO != null) {
			_currentIndecatorGO.transform.SetParent(s_InstanceTF);
		}
	}
	
	private static void OnGameStarted()
	{
		builtTowerCount = 0;
	}

	private static void OnGameEnded()
	{
		AchievementManager.Report(Achievement.Towers, builtTowerCount);
	}

	public enum Placing
	{
		Top,
		Side,
		Both,
		TopBig
	}
}
