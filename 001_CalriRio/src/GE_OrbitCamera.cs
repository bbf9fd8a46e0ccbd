using UnityEngine;

/// <summary>
/// Keeps the camera on an orbit around the map centre: view.x is the turn around the map, view.y
/// the angle above it. Dragging turns it while the component is enabled.
/// </summary>
public class GE_OrbitCamera : MonoBehaviour {
    #region Variables
    [SerializeField] private Vector3 _targetPosition = Vector3.zero;
    [SerializeField] private float _dragDegreesPerPixel = 0.2f;
    [SerializeField] private Vector2 _pitchRange = new Vector2(10f, 80f);
    [Tooltip("Camera distance per block of map width plus length, for AutoZoom")]
    [SerializeField] private float _distancePerBlock = 3f;
    [SerializeField] private float _minDistance = 30f;

    private static GE_OrbitCamera _instance;
    private Vector2 _view = new Vector2(402f, 34f);
    private float _distance = 70f;
    private Vector3 _lastMousePosition;
    #endregion //Variables

    #region Constructors
    private void Awake() {
        _instance = this;
        Apply();
    }
    #endregion //Constructors

    #region Methods
    public static void SetOrbit(Vector2 view, float distance) {
        if (_instance == null) return;

        _instance._view = view;
        _instance._distance = distance;
        _instance.Apply();
    }

    /// <summary>
    /// Moves back far enough to show the whole current map.
    /// </summary>
    public static void AutoZoom() {
        if (_instance == null) return;

        _instance._distance = Mathf.Max(_instance._minDistance,
                (MapGenerator.currentWidth + MapGenerator.currentLength) * _instance._distancePerBlock);
        _instance.Apply();
    }

    public static void SetEnabled(bool isEnabled) {
        if (_instance != null) _instance.enabled = isEnabled;
    }

    private void LateUpdate() {
        if (Input.GetMouseButton(0)) {
            Vector3 delta = Input.mousePosition - _lastMousePosition;
            _view.x += delta.x * _dragDegreesPerPixel;
            _view.y = Mathf.Clamp(_view.y - delta.y * _dragDegreesPerPixel, _pitchRange.x, _pitchRange.y);
            Apply();
        }
        _lastMousePosition = Input.mousePosition;
    }

    private void Apply() {
        Quaternion rotation = Quaternion.Euler(_view.y, _view.x, 0f);
        transform.rotation = rotation;
        transform.position = _targetPosition - rotation * Vector3.forward * _distance;
    }
    #endregion //Methods
} //GE_OrbitCamera
