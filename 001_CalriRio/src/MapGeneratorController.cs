using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scene holder of the map: the container, with the land blocks and the props (house included)
/// in their own holders. Showing or hiding it raises toggledEvent.
/// </summary>
public class MapGeneratorController : MonoBehaviour {
    #region Properties
    [SerializeField] private Transform _containerTF;
    [SerializeField] private Transform _landHolderTF;
    [SerializeField] private Transform _propsHolderTF;

    private static MapGeneratorController _instance;

    public static Transform containerTF { get { return _instance != null ? _instance._containerTF : null; } }
    public static Transform landHolderTF { get { return _instance != null ? _instance._landHolderTF : null; } }
    public static Transform propsHolderTF { get { return _instance != null ? _instance._propsHolderTF : null; } }

    public static event UnityAction<bool> toggledEvent;
    #endregion

    #region Methods
    void Awake() {
        _instance = this;
    }

    void OnEnable() {
        if(toggledEvent != null) {
            toggledEvent(true);
        }
    }

    void OnDisable() {
        if(toggledEvent != null) {
            toggledEvent(false);
        }
    }

    /// <summary>
    /// Destroys the blocks, path tiles, props and house of the current map.
    /// </summary>
    public static void DestroyAllContainerItems() {
        if(_instance == null) {
            return;
        }
        foreach(Transform holderTF in new[] { _instance._landHolderTF, _instance._propsHolderTF }) {
            for(int i = holderTF.childCount - 1; i >= 0; i--) {
                Destroy(holderTF.GetChild(i).gameObject);
            }
        }
    }
    #endregion
}
