using UnityEngine;

/// <summary>
/// Pans the camera rig over the map with two fingers; ResetPanPosition puts it back where it
/// started.
/// </summary>
public class TwoTouchPan : MonoBehaviour {
    #region Variables
    [SerializeField] private float _panUnitsPerPixel = 0.05f;

    private static TwoTouchPan _instance;
    private Vector3 _startPosition;
    #endregion //Variables

    #region Constructors
    private void Awake() {
        _instance = this;
        _startPosition = transform.position;
    }
    #endregion //Constructors

    #region Methods
    public static void ResetPanPosition() {
        if (_instance != null) _instance.transform.position = _instance._startPosition;
    }

    private void Update() {
        if (Input.touchCount != 2) return;

        Vector2 delta = (Input.GetTouch(0).deltaPosition + Input.GetTouch(1).deltaPosition) * 0.5f;
        transform.position -= new Vector3(delta.x, 0f, delta.y) * _panUnitsPerPixel;
    }
    #endregion //Methods
} //TwoTouchPan
