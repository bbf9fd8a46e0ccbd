/// <summary>
/// The weather EnvironmentManager shows for a WorldMapController.
/// </summary>
public enum WeatherType {
    None,
    Rain,
    Snow,
}
