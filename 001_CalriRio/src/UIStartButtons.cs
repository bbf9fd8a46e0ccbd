using UnityEngine;

/// <summary>
/// The main menu's start button: shown for an unlocked map, and a click starts the game.
/// </summary>
public class UIStartButtons : MonoBehaviour
{
	private static UIStartButtons _instance;

	[SerializeField]
	private GameObject _startButtonGO;

	[SerializeField]
	private GameObject _lockedGO;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		UpdateStartButton();
	}

	/// <summary>
	/// Refreshes the buttons for the current world's current map.
	/// </summary>
	public static void UpdateStartButton()
	{
		if (_instance == null)
		{
			return;
		}

		WorldController controller = WorldManager.currentWorldController;
		bool isUnlocked = controller != null && controller.IsMapUnlocked(controller.mapId);

		_instance._startButtonGO.SetActive(isUnlocked);
		_instance._lockedGO.SetActive(!isUnlocked);
	}

	public void OnStartClick()
	{
		GameManager.StartGame(true);
	}
}
