/*
 * Plays a demo game as the intro. DoIntro fades in, loads the demo world, starts a game and
 * subscribes to house HP and wave changes. Either check then calls EndGame, which unsubscribes,
 * stops wave generation and sea spawning, resets speed and hides the deck. PostEndGame then fades
 * out, clears enemies and schedules the logo load and the return to the main menu. SkipIntro
 * aborts any running tutorial, then runs EndGame and PostEndGame in that order and resumes time.
 */
using UnityEngine.Events;
using UnityEngine;

public static class IntroManager {
	private const bool DEMO_SKIP = true;
	private const int LAST_WAVE = 12;
	private const string PREF_INTRO = "IntroMap";

	#region PUBLIC
	public static bool isIntroCompleted {
		get { return true; }
		set { 
			value = true;
			PlayerPrefs.SetInt(PREF_INTRO, value ? 1 : 0);
		}
	}

	public static bool CheckAndDoIntro() {
		if ( !isIntroCompleted ) {
			DoIntro();
		}
		return isIntroCompleted;
	}

	#region DO INTRO
	private static void DoIntro() {
		_isDoingIntro = true;
		Fader.FadeInFromBlack(5f);
		WorldManager.GoToDemo();
		GameManager.StartGame(false);

		House.houseHPUpdateEvent += CheckHP;
		WaveManager.waveChangedEvent += CheckWave;
	}

	private static void CheckHP(int hp, int maxHp) {
		// Integer division sets the limit: with maxHp 25, half is 12, so the intro ends once hp is
		// 11 or lower.
		if ( hp < maxHp / 2 ) {
			EndGame();
		}
	}

	private static void CheckWave(int wave, int dump) {
		if ( wave == LAST_WAVE ) {
			EndGame();
		}
	}
	#endregion

	#region END GAME
	public static void EndGame() {
		// Unsubscribing first keeps a later HP or wave event from calling EndGame a second time.
		House.houseHPUpdateEvent -= CheckHP;
		WaveManager.waveChangedEvent -= CheckWave;

		GameSpeedManager.ResetGameSpeed();

		isIntroCompleted = true;
		GameManager.isInGame = false;

		// The wave manager instance can be absent, so StopGenerating is only called when one
		// exists.
		if ( WaveManager.instance != null ) {
			WaveManager.instance.StopGenerating();
		}
		EnemyCounter.ResetKillCount();
		SeaWaveManager.StopSpawning();

		GameSpeedManager.ResetGameSpeed();

		CardManager.HideInGameDeck(true);

		OnIntroCompleted();
	}

	public static void PostEndGame() {
		Fader.FadeOutToBlack(1f);
		FloatingTextManager.Hide(FloatingTextPosition.Top);
		EnemyGenerator.DespawnAll();
		// The fade-in and the logo load are both scheduled with 1f, the length of the fade-out
		// just started.
		TimeManager.Invoke(Fader.FadeInFromBlack, 1f);
		TimeManager.Invoke(LoadLogo, 1f);
	}

	private static void LoadLogo() {
		CurrencyManager.ToggleUI(false);
		UIMainMenu.DoToggle(false);
		NGUITools.AddChild(
            UICamera.mainCamera.transform.Find("Holder").gameObject, 
            Resources.Load<GameObject>("Logo")
        );
		UIInGame.DoToggle(false);
		// The demo left map 0 as current; the menu comes back on the player's latest map.
		HometownManager.SetCurrentMapIdToLatest();
		GameManager.BackToMainMenu();
	}
	#endregion

	public static void SkipIntro() {
	

		if ( TutorialManager.isRunningATutorial ) {
			TutorialManager.AbortCurrentTutorial();
		}

		EndGame();
		PostEndGame();
		TimeManager.ResumeGame();
		OnIntroCompleted();
	}
	#endregion

	#region PRIVATE
	private static bool _isDoingIntro = false;

	private static void OnIntroCompleted() {
		_isDoingIntro = false;
	}
	#endregion
}
