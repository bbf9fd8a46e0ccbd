using UnityEngine;

/// <summary>
/// The world screen's Go button, shown once the world is ready and hidden when a game starts or
/// the world changes.
/// </summary>
public class UIWorld : MonoBehaviour
{
	public static UIWorld instance;

	[SerializeField]
	private GameObject _goButtonGO;

	void Awake()
	{
		instance = this;
		GameManager.gameStartedEvent += HideGoButton;
		WorldManager.worldChangedEvent += OnWorldChanged;
	}

	void OnDestroy()
	{
		GameManager.gameStartedEvent -= HideGoButton;
		WorldManager.worldChangedEvent -= OnWorldChanged;
	}

	public void ShowGoButton()
	{
		_goButtonGO.SetActive(true);
	}

	private void OnWorldChanged(WorldItem worldItem)
	{
		HideGoButton();
	}

	private void HideGoButton()
	{
		_goButtonGO.SetActive(false);
	}
}
