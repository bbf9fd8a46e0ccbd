using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game's start and the course of a game: main menu, preparing, the battle (waves run by the
/// WaveManager) and its end, where the current world records its stars.
/// </summary>
public class GameManager : MonoBehaviour {
    #region Variables
    public static bool isInGame { get; set; }
    #endregion //Variables

    #region Events
    public static event UnityAction gameStartedEvent;
    public static event UnityAction gameEndedEvent;
    public static event UnityAction postGameEndedEvent;
    public static event UnityAction<bool> prepareGameToggledEvent;
    #endregion //Events

    #region Constructors
    private void Awake() {
        isInGame = false;
    }

    /// <summary>
    /// The scene's first frame: sign-in, then the main menu in the home world with its current map
    /// built.
    /// </summary>
    private void Start() {
        PlayGameCenterManager.Authenticate();
        AdsManager.CheckRewardedVideoResetDateTime();
        BackToMainMenu();
    }

    /// <summary>
    /// Going to the background is when the reminders are scheduled.
    /// </summary>
    private void OnApplicationPause(bool isPaused) {
        if (isPaused) CalriRio.NotificationLocalManager.ScheduleNotifications();
    }
    #endregion //Constructors

    #region Methods
    public static void BackToMainMenu() {
        isInGame = false;
        UIInGame.DoToggle(false);
        StateManager.Set(State.MainMenu);
        WorldManager.GoHome();
    }

    public static void StartPrepareGame() {
        StateManager.Set(State.PreGame);
        if (prepareGameToggledEvent != null) prepareGameToggledEvent(true);
    }

    public static void CancelPrepareGame() {
        StateManager.Set(State.MainMenu);
        if (prepareGameToggledEvent != null) prepareGameToggledEvent(false);
    }

    /// <summary>
    /// Starts a battle on the current world's map. A game that costs energy is refused, with the
    /// energy shop shown, when there is not enough.
    /// </summary>
    public static void StartGame(bool doConsumeEnergy) {
        if (isInGame) return;

        if (doConsumeEnergy && !EnergyManager.ConsumeEnergy()) {
            EnergyManager.ToggleShopUI(true);
            return;
        }

        isInGame = true;
        StateManager.Set(State.Game);
        CoinSystem.ResetCoin();
        if (WorldManager.currentWorldController != null) WorldManager.currentWorldController.OnStartGame();
        Debug.Log("GameManager:StartGame");

        if (gameStartedEvent != null) gameStartedEvent();
        if (WaveManager.instance != null) WaveManager.instance.StartGenerating();
    }

    /// <summary>
    /// Called when the battle is over (the world's stars are already set): the world records the
    /// result, then moves on (its next map, or back home), and the main menu returns.
    /// </summary>
    public static void EndGame() {
        if (!isInGame) return;

        isInGame = false;
        WorldController worldController = WorldManager.currentWorldController;
        Debug.LogFormat("GameManager:EndGame - stars={0}", worldController != null ? (int)worldController.starCount : 0);
        if (worldController != null) worldController.OnPreEndGame();
        if (gameEndedEvent != null) gameEndedEvent();

        if (worldController != null) worldController.OnPostEndGame();
        if (postGameEndedEvent != null) postGameEndedEvent();

        UIInGame.DoToggle(false);
        StateManager.Set(State.MainMenu);
        AdsManager.ShowInterstitial();
    }
    #endregion //Methods
} //GameManager
