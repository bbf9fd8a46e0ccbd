using UnityEngine;

/// <summary>
/// Battle part of the scene: the wave managers, spawn points, tower constructor with its
/// indicators, tower panel and demo monsters; the placement types of the map's block prefabs; a
/// placeholder prefab per enemy row (Enemy and a collider; the zeppelin flies by its own tweens);
/// and the tower prefabs the cards name, each with the child objects its weapon code needs.
/// </summary>
public static partial class Scene
{
	public static WaveManager waveManager;
	public static AirWaveManager airWaveManager;
	public static TowerConstructor towerConstructor;

	static partial void BuildCombat ()
	{
		Set (housePrefab.GetComponent<House> (), "_maxHp", 100);
		CombatBlock (blockTopPrefab, CardData.PlacementType.TopBlock);
		foreach (Transform faceTF in blockSidePrefab.transform)
			CombatBlock (faceTF.gameObject, CardData.PlacementType.SideBlock);
		CombatBlock (blockPathPrefab.transform.Find ("Top").gameObject, CardData.PlacementType.Path);
		CombatBlock (blockPathCornerPrefab.transform.Find ("Top").gameObject, CardData.PlacementType.Path);

		foreach (EnemyData enemyData in DatabaseManager.GetDatas<EnemyData> ()) {
			if (enemyData.prefab == null || enemyData.prefab.GetComponent<Enemy> () != null)
				continue;
			if (enemyData.name == "Zeppelin")
				enemyData.prefab.AddComponent<ZeppelinMovement> ();
			else
				enemyData.prefab.AddComponent<Enemy> ();
			enemyData.prefab.AddComponent<SphereCollider> ().radius = 0.3f;
		}
		BuildTowerPrefabs ();

		waveManager = Add<WaveManager> ("WaveManager");
		WaveManager.SetInstance (waveManager);
		airWaveManager = Add<AirWaveManager> ("AirWaveManager");

		CombatSpawnPoint<EnemySpawnPoint> ("EnemySpawnPoint");
		CombatSpawnPoint<EnemySecondarySpawnPoint> ("EnemySecondarySpawnPoint");
		Add<AirEnemySpawnPoint> ("AirEnemySpawnPoint");

		towerConstructor = Add<TowerConstructor> ("TowerConstructor", constructor => {
			foreach (string indicator in new[] { "_topIndicatorGO", "_sideIndicatorGO", "_topBigIndicatorGO" }) {
				GameObject indicatorGO = Node (constructor.gameObject, indicator.Substring (1, indicator.Length - 3), false);
				indicatorGO.AddComponent<PreviewTower> ();
				Set (constructor, indicator, indicatorGO);
			}
		});

		Add<UITowerControl> ("UITowerControl");
		Add<DemoMonsterManager> ("DemoMonsterManager");
	}

	static void CombatBlock (GameObject blockPrefab, CardData.PlacementType placementType)
	{
		blockPrefab.AddComponent<ClickDetection> ().placementType = placementType;
	}

	static void CombatSpawnPoint<T> (string name) where T : Component
	{
		Add<T> (name, point => Set (point, "_portalGO", Node (point.gameObject, "Portal")));
	}

	/// <summary>
	/// A prefab child raised by y, clear of the block the tower stands on.
	/// </summary>
	static GameObject CombatRaised (GameObject prefab, string name, float y)
	{
		GameObject go = Node (prefab, name, true, true);
		go.transform.localPosition = Vector3.up * y;
		return go;
	}

	static SphereCollider CombatTrigger (GameObject go, float radius)
	{
		SphereCollider trigger = go.AddComponent<SphereCollider> ();
		trigger.isTrigger = true;
		trigger.radius = radius;
		return trigger;
	}

	/// <summary>
	/// The tower stands on the block's top. Its placement checker sits just above, clear of the
	/// block and of its neighbours. A path card's checker refuses only what it overlaps.
	/// </summary>
	static void CombatChecker (GameObject prefab, CardData.PlacementType placementType)
	{
		GameObject checkerGO = CombatRaised (prefab, "Checker", 0.2f);
		checkerGO.AddComponent<MeshRenderer> ();
		CombatTrigger (checkerGO, 0.15f);
		WeaponPlaceableChecker checker = placementType == CardData.PlacementType.TopBlock
			? checkerGO.AddComponent<WeaponGroundPlaceableChecker> ()
			: placementType == CardData.PlacementType.Path ? checkerGO.AddComponent<WeaponPlaceableChecker> ()
			: checkerGO.AddComponent<WeaponNonPathPlaceableChecker> ();
		Set (checker, "_enableMat", new Material ((Shader)null) { name = "Placeable" });
		Set (checker, "_disableMat", new Material ((Shader)null) { name = "NotPlaceable" });
	}

	/// <summary>
	/// A damage dealer on its own child, reaching the given radius.
	/// </summary>
	static Bullet CombatDealer (GameObject parent, string name, float radius)
	{
		GameObject go = CombatRaised (parent, name, 0.3f);
		CombatTrigger (go, radius);
		return go.AddComponent<Bullet> ();
	}

	/// <summary>
	/// Kept inactive, so a launched copy is given its damage before it is enabled.
	/// </summary>
	static T CombatProjectile<T> (string name, float radius) where T : Bullet
	{
		GameObject prefab = PrefabWith<Rigidbody> (name);
		prefab.SetActive (false);
		CombatTrigger (prefab, radius);
		return prefab.AddComponent<T> ();
	}

	/// <summary>
	/// Each card's prefab (a placeholder, shared by the rows naming it) is fitted once, by the
	/// weapon its name tells.
	/// </summary>
	static void BuildTowerPrefabs ()
	{
		Bullet arrow = CombatProjectile<Bullet> ("Arrow", 0.2f);
		Bullet boulder = CombatProjectile<Boulder> ("Boulder", 0.3f);
		foreach (CardData cardData in DatabaseManager.GetDatas<CardData> ()) {
			GameObject prefab = cardData.towerPrefab;
			if (prefab == null || prefab.GetComponent<Weapon> () != null)
				continue;
			CombatChecker (prefab, cardData.placementType);
			string name = prefab.name;
			if (name.StartsWith ("Ballista")) {
				prefab.AddComponent<Tower> ();
				GameObject aimGO = CombatRaised (prefab, "Aim", 0.3f);
				AutoAim aimer = aimGO.AddComponent<AutoAim> ();
				RocketMaker rocketMaker = prefab.AddComponent<RocketMaker> ();
				Set (rocketMaker, "_bulletPrefab", arrow);
				Set (rocketMaker, "_aimer", aimer);
				Ballista ballista = prefab.AddComponent<Ballista> ();
				Set (ballista, "_aimCollider", CombatTrigger (aimGO, 1f));
				Set (ballista, "_rangeGO", Node (prefab, "Range", true, true));
				Set (ballista, "_rocketMaker", rocketMaker);
			} else if (name.StartsWith ("Beam")) {
				prefab.AddComponent<Tower> ();
				Bullet beam = CombatDealer (prefab, "Aim", 1f);
				BeamWeapon beamWeapon = prefab.AddComponent<BeamWeapon> ();
				Set (beamWeapon, "_aimCollider", beam.GetComponent<SphereCollider> ());
				Set (beamWeapon, "_rangeGO", Node (prefab, "Range", true, true));
				Set (beamWeapon, "_beamHolderGO", Node (prefab, "BeamHolder", true, true));
			} else if (name.StartsWith ("Rockfall")) {
				prefab.AddComponent<Tower> ();
				Set (prefab.AddComponent<RocketMaker> (), "_bulletPrefab", boulder);
				prefab.AddComponent<Rockfall> ();
			} else if (name.StartsWith ("FireTrap")) {
				prefab.AddComponent<Tower> ();
				prefab.AddComponent<Weapon> ();
				Bullet fire = prefab.AddComponent<Bullet> ();
				fire.attackType = AttackType.Fire;
				Set (fire, "_damageOnContact", false);
				CombatTrigger (prefab, 1f);
				Set (prefab.AddComponent<FireTrap> (), "_fireParticleSys", Node (prefab, "Fire", true, true).AddComponent<ParticleSystem> ());
			} else if (name.StartsWith ("ProximityPumpkin")) {
				GameObject aimGO = CombatRaised (prefab, "Aim", 0.3f);
				CombatTrigger (aimGO, 1.5f);
				Set (CombatPumpkin<ProximityPumpkin> (prefab), "_aimer", aimGO.AddComponent<AutoAim> ());
			} else if (name.StartsWith ("Pumpkin")) {
				CombatPumpkin<GrowingPumpkin> (prefab);
			} else if (name.StartsWith ("Fence")) {
				prefab.AddComponent<Tower> ();
				prefab.AddComponent<Weapon> ();
				prefab.AddComponent<Fence> ();
				CombatDealer (prefab, "Spikes", 1f);
			} else if (name.StartsWith ("GoldMaker")) {
				prefab.AddComponent<GoldMaker> ();
				prefab.AddComponent<Weapon> ();
			} else {
				prefab.AddComponent<Tower> ();
				prefab.AddComponent<Weapon> ();
			}
		}
	}

	/// <summary>
	/// Built, its blast child is on: enemies touching it are hit. Its grow and explode clips end
	/// with an OnAnimEnd event.
	/// </summary>
	static T CombatPumpkin<T> (GameObject prefab) where T : GrowingPumpkin
	{
		prefab.AddComponent<Tower> ();
		Animation animation = prefab.AddComponent<Animation> ();
		animation.SetEndMessage ("GrowFromNothing", "OnAnimEnd");
		animation.SetEndMessage ("Explode", "OnAnimEnd");
		T pumpkin = prefab.AddComponent<T> ();
		Set (pumpkin, "_myAnim", animation);
		pumpkin._toggleGameObjectsOff = new GameObject[0];
		pumpkin._toggleGameObjectsOn = new[] { CombatDealer (prefab, "Blast", 1f).gameObject };
		return pumpkin;
	}
}
