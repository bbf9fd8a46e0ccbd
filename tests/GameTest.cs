using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of every test class: xunit makes one instance per test, so each test starts as a new
/// install of the game: no scene, empty PlayerPrefs (memory and file), fresh stand-ins, fixed
/// random seeds, and the game's static managers read anew from the empty save.
/// </summary>
public abstract class GameTest
{
	const BindingFlags STATIC = BindingFlags.NonPublic | BindingFlags.Static;

	protected GameTest ()
	{
		EngineLoop.Reset ();
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
		Store.AppStore.Reset ();
		Prime31.Facebook.Reset ();
		// The plugin's events still hold the Facebook manager of the previous scene.
		Scene.Set (typeof (Prime31.FacebookManager), "sessionOpenedEvent", null);
		Scene.Set (typeof (Prime31.FacebookManager), "loginFailedEvent", null);
		Heyzap.HZIncentivizedAd.watchToEnd = true;
		I2.Loc.LocalizationManager.CurrentLanguage = "English";
		Random.InitState (1);
		RandomUtils.InitState (1);
		ReloadStatics ();
	}

	/// <summary>
	/// The game closed with its PlayerPrefs saved and started again: a new scene after its first frame.
	/// </summary>
	protected static void Restart ()
	{
		PlayerPrefs.Save ();
		EngineLoop.Reset ();
		ReloadStatics ();
		Scene.Build ();
		EngineLoop.RunFrame (0.05f);
	}

	/// <summary>
	/// The statics the game loads once per launch, loaded again from the current PlayerPrefs, as
	/// on a new start of the game.
	/// </summary>
	protected static void ReloadStatics ()
	{
		// What the static constructors read (they run once per process): home map 1, no batch pending.
		HometownManager.ResetCurrentMapId ();
		typeof (HometownManager).GetMethod ("LoadWorldItem", STATIC).Invoke (null, null);
		HometownManager.UnlockUnlockingMap ();
		GameFacebookState.Reset ();
		GameFacebookState.myPlayer = new CalriRio.GameFacebookPlayer (PlayerPrefs.GetString (GameFacebookState.PREF_MY_PLAYER));
		Scene.Set (typeof (EnemyAlmanacManager), "_enemySeenId", CalriRio.PlayerPrefsX.GetIntList ("SeenMonsterIds"));
		foreach (AlmanacEntry entry in ((IDictionary)typeof (EnemyAlmanacManager).GetField ("_almanacDict", STATIC).GetValue (null)).Values)
			entry.ToggleUnlocked (EnemyAlmanacManager.IsEnemySeen (entry.data.id));
		DifficultyController.SetEasy ();
		((IDictionary)typeof (ResourceManager).GetField ("_counts", STATIC).GetValue (null)).Clear ();
		Scene.Set (typeof (MissionManager), "selectedMission", null);
		UIClickDetection.isEnabled = true;
		SettingManager.SetMusic ();
		// Game-time stamps: Time starts again at 0.
		Scene.Set (typeof (AdsManager), "_lastInterstitialAdShownTime", 0f);
		Scene.Set (typeof (AdsManager), "_lastAdShownTime", -100f);
		// A new launch holds the daily cap until the start reads the saved count back.
		Scene.Set (typeof (AdsManager), "_availableRewardedVideoCount", 15);
	}
}
