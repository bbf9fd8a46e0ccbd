using UnityEngine;

/// <summary>
/// The main menu's energy: the count over the maximum, and the time to the next point.
/// </summary>
public class UIEnergy : MonoBehaviour
{
	[SerializeField]
	private UILabel _energyLabel;

	[SerializeField]
	private UILabel _timerLabel;

	void Awake()
	{
		EnergyManager.energyChangedEvent += OnEnergyChanged;
	}

	void OnDestroy()
	{
		EnergyManager.energyChangedEvent -= OnEnergyChanged;
	}

	void Start()
	{
		EnergyManager.Init();
	}

	void OnEnable()
	{
		// Runs at once and then every second while shown. Reading regenTimeSpan is what grants a
		// point that has come due while the game runs.
		InvokeRepeating("UpdateTimer", 0, 1);
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	private void OnEnergyChanged(int energyCount, int maxEnergy)
	{
		_energyLabel.text = string.Format("{0}/{1}", energyCount, maxEnergy);
		Debug.LogFormat("UIEnergy:OnEnergyChanged - {0}", _energyLabel.text);
	}

	private void UpdateTimer()
	{
		_timerLabel.text = DateTimeUtils.TimeSpanToString(EnergyManager.regenTimeSpan);
	}
}
