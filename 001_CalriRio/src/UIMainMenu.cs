using UnityEngine;

/// <summary>
/// The main menu: shown in the menu states (main menu, lobby, preparing a game), hidden behind
/// every other screen.
/// </summary>
public class UIMainMenu : UIBase
{
	private static UIMainMenu _instance;

	[SerializeField]
	private GameObject _sidePanelGO;

	void Awake()
	{
		_instance = this;
		StateManager.stateChangedEvent += OnStateChanged;
	}

	void OnDestroy()
	{
		StateManager.stateChangedEvent -= OnStateChanged;
	}

	public static void DoToggle(bool doShow)
	{
		if (_instance != null)
		{
			_instance.Toggle(doShow);
		}
	}

	public static void HideSidePanel()
	{
		if (_instance != null)
		{
			_instance._sidePanelGO.SetActive(false);
		}
	}

	private void OnStateChanged(State state)
	{
		bool isMainMenu = state == State.MainMenu || state == State.Lobby || state == State.PreGame;

		Toggle(isMainMenu);
		_sidePanelGO.SetActive(isMainMenu);
	}
}
