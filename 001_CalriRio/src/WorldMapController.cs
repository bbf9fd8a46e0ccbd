/*
 * Holds inspector-set map references: block, stairs and house prefabs, decoration transforms,
 * scene water, weather and habitat values, and a generator, with no logic of its own.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class WorldMapController : MonoBehaviour {
    [Required]
    [AssetsOnly]
    public GameObject blockSidePrefab;

    [Required]
    [AssetsOnly]
    public GameObject blockTopPrefab;

    [Required]
    [AssetsOnly]
    public GameObject blockPathPrefab;

    [Required]
    [AssetsOnly]
    public GameObject blockPathCornerPrefab;

    /// <summary>
    /// Must be a scene object, not a prefab asset, and unlike the prefab fields it is not marked
    /// required.
    /// </summary>
    [SceneObjectsOnly]
    public GameObject waterGO;

    public WeatherType weatherType;

    [AssetsOnly]
    [Required]
    public GameObject stairsPrefab;

    [AssetsOnly]
    [Required]
    public GameObject housePrefab;

    [AssetsOnly]
    public Transform[] decorationPrefabTFs;

    public Habitat habitat;

    [Required]
    public MapGenerator generator;
}
