using UnityEngine;

/// <summary>
/// Puts the scene into a WorldMapController's look (its water and weather) and makes its
/// generator the one that builds the maps.
/// </summary>
public class EnvironmentManager : MonoBehaviour {
    #region Variables
    /// <summary>
    /// One effect object per WeatherType, in the enum's order (None may stay empty).
    /// </summary>
    [SerializeField]
    private GameObject[] _weatherGOs;

    private static EnvironmentManager _instance;

    public static WorldMapController currentMapController { get; private set; }
    #endregion //Variables

    #region Constructors
    private void Awake() {
        _instance = this;
    }
    #endregion //Constructors

    #region Methods
    public static void SetEnvironment(WorldMapController worldMapController) {
        if (currentMapController != null && currentMapController != worldMapController
                && currentMapController.waterGO != null)
            currentMapController.waterGO.SetActive(false);

        currentMapController = worldMapController;
        if (worldMapController.waterGO != null) worldMapController.waterGO.SetActive(true);

        if (_instance != null && _instance._weatherGOs != null) {
            for (int i = 0, imax = _instance._weatherGOs.Length; i < imax; ++i) {
                if (_instance._weatherGOs[i] != null)
                    _instance._weatherGOs[i].SetActive(i == (int)worldMapController.weatherType);
            }
        }

        MapGenerator.Init(worldMapController);
    }
    #endregion //Methods
} //EnvironmentManager
