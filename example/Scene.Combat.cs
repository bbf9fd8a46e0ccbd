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
		CombatBlock (blockSidePrefab, CardData.PlacementType.SideBlock);
		CombatBlock (blockPathPrefab, CardData.PlacementType.Path);
		CombatBlock (blockPathCornerPrefab, CardData.PlacementType.Path);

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

		waveManager = new GameObject ("WaveManager").AddComponent<WaveManager> ();
		WaveManager.SetInstance (waveManager);
		airWaveManager = new GameObject ("AirWaveManager").AddComponent<AirWaveManager> ();

		CombatSpawnPoint<EnemySpawnPoint> ("EnemySpawnPoint");
		CombatSpawnPoint<EnemySecondarySpawnPoint> ("EnemySecondarySpawnPoint");
		new GameObject ("AirEnemySpawnPoint").AddComponent<AirEnemySpawnPoint> ();

		GameObject constructorGO = new GameObject ("TowerConstructor");
		constructorGO.SetActive (false);
		towerConstructor = constructorGO.AddComponent<TowerConstructor> ();
		foreach (string indicator in new[] { "_topIndicatorGO", "_sideIndicatorGO", "_topBigIndicatorGO" }) {
			GameObject indicatorGO = CombatNode (constructorGO, indicator.Substring (1, indicator.Length - 3), false);
			indicatorGO.SetActive (false);
			indicatorGO.AddComponent<PreviewTower> ();
			Set (towerConstructor, indicator, indicatorGO);
		}
		constructorGO.SetActive (true);

		new GameObject ("UITowerControl").AddComponent<UITowerControl> ();
		new GameObject ("DemoMonsterManager").AddComponent<DemoMonsterManager> ();
	}

	static void CombatBlock (GameObject blockPrefab, CardData.PlacementType placementType)
	{
		blockPrefab.AddComponent<ClickDetection> ().placementType = placementType;
	}

	static void CombatSpawnPoint<T> (string name) where T : Component
	{
		GameObject go = new GameObject (name);
		go.SetActive (false);
		Set (go.AddComponent<T> (), "_portalGO", CombatNode (go, "Portal", false));
		go.SetActive (true);
	}

	/// <summary>
	/// A child object; under a prefab it is a prefab too, so it stays out of the scene.
	/// </summary>
	static GameObject CombatNode (GameObject parent, string name, bool isPrefab, float y = 0f)
	{
		GameObject go = isPrefab ? Prefab.Create (name) : new GameObject (name);
		go.transform.SetParent (parent.transform, false);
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
	/// block and of its neighbours.
	/// </summary>
	static void CombatChecker (GameObject prefab, bool onTopBlock)
	{
		GameObject checkerGO = CombatNode (prefab, "Checker", true, 0.2f);
		checkerGO.AddComponent<MeshRenderer> ();
		CombatTrigger (checkerGO, 0.15f);
		WeaponPlaceableChecker checker = onTopBlock
			? (WeaponPlaceableChecker)checkerGO.AddComponent<WeaponGroundPlaceableChecker> ()
			: checkerGO.AddComponent<WeaponNonPathPlaceableChecker> ();
		Set (checker, "_enableMat", new Material ((Shader)null) { name = "Placeable" });
		Set (checker, "_disableMat", new Material ((Shader)null) { name = "NotPlaceable" });
	}

	/// <summary>
	/// A damage dealer on its own child, reaching the given radius.
	/// </summary>
	static Bullet CombatDealer (GameObject parent, string name, float radius)
	{
		GameObject go = CombatNode (parent, name, true, 0.3f);
		CombatTrigger (go, radius);
		return go.AddComponent<Bullet> ();
	}

	static T CombatProjectile<T> (string name, float radius) where T : Bullet
	{
		GameObject prefab = Prefab.Create (name);
		prefab.AddComponent<Rigidbody> ();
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
			CombatChecker (prefab, cardData.placementType == CardData.PlacementType.TopBlock);
			string name = prefab.name;
			if (name.StartsWith ("Ballista")) {
				prefab.AddComponent<Tower> ();
				GameObject aimGO = CombatNode (prefab, "Aim", true, 0.3f);
				AutoAim aimer = aimGO.AddComponent<AutoAim> ();
				RocketMaker rocketMaker = prefab.AddComponent<RocketMaker> ();
				Set (rocketMaker, "_bulletPrefab", arrow);
				Set (rocketMaker, "_aimer", aimer);
				Ballista ballista = prefab.AddComponent<Ballista> ();
				Set (ballista, "_aimCollider", CombatTrigger (aimGO, 1f));
				Set (ballista, "_rangeGO", CombatNode (prefab, "Range", true));
				Set (ballista, "_rocketMaker", rocketMaker);
			} else if (name.StartsWith ("Beam")) {
				prefab.AddComponent<Tower> ();
				Bullet beam = CombatDealer (prefab, "Aim", 1f);
				BeamWeapon beamWeapon = prefab.AddComponent<BeamWeapon> ();
				Set (beamWeapon, "_aimCollider", beam.GetComponent<SphereCollider> ());
				Set (beamWeapon, "_rangeGO", CombatNode (prefab, "Range", true));
				Set (beamWeapon, "_beamHolderGO", CombatNode (prefab, "BeamHolder", true));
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
				Set (prefab.AddComponent<FireTrap> (), "_fireParticleSys", CombatNode (prefab, "Fire", true).AddComponent<ParticleSystem> ());
			} else if (name.StartsWith ("ProximityPumpkin")) {
				GameObject aimGO = CombatNode (prefab, "Aim", true, 0.3f);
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
	/// Built, its blast child is on: enemies touching it are hit.
	/// </summary>
	static T CombatPumpkin<T> (GameObject prefab) where T : GrowingPumpkin
	{
		prefab.AddComponent<Tower> ();
		Animation animation = prefab.AddComponent<Animation> ();
		T pumpkin = prefab.AddComponent<T> ();
		Set (pumpkin, "_myAnim", animation);
		pumpkin._toggleGameObjectsOff = new GameObject[0];
		pumpkin._toggleGameObjectsOn = new[] { CombatDealer (prefab, "Blast", 1f).gameObject };
		return pumpkin;
	}
}
