/*
 * Drives one detected plane's visuals: the anchor it mirrors, its surface renderer, and a bobbing
 * hand hint that invites a tap. ARKitManager calls Init and the show and select methods, and the
 * selection checks read the manager's static selectedPlane, so the resulting look depends on which
 * plane is selected at the time of each call.
 */
using UnityEngine;
using UnityEngine.Events;

using P31.Utils;

public class ARPlane : MonoBehaviour
{
    public UnityEngine.XR.iOS.ARPlaneAnchor planeAnchor { get; private set; }

    [SerializeField]
    private Renderer _myRenderer;
    [SerializeField]
    private GameObject _shadowRendererGO;

    [SerializeField]
    private GameObject _handGO;
    [SerializeField]
    private GameObject _handIconGO;

    private Collider _rendererCollider;
    private Transform _rendererTF;
    private Transform _handTF;

    public static event UnityAction< ARPlane > planeDisableEvent;

    public string identifier { get {
            return planeAnchor.identifier;
    } }

    public bool isRendererActive { get {
            if ( _myRenderer == null ) {
                return false;
            }

            return _myRenderer.enabled;
    } }

    /// <summary>
    /// Needs _myRenderer and _handGO assigned. The collider comes from the renderer's own
    /// GameObject and later backs IsPointInBounds.
    /// </summary>
    void Awake() {
        _rendererTF = _myRenderer.transform;
        _rendererCollider = _rendererTF.GetComponent< Collider >();

        _handTF = _handGO.transform;
    }

	public void Init( UnityEngine.XR.iOS.ARPlaneAnchor pAnchor )
    {
        planeAnchor = pAnchor;

        // && binds tighter than ||, so the plane takes the selected look when it is the manager's
        // selection, or in PreGame or Game whichever plane it is.
        if ( ARKitManager.selectedPlane != null && ARKitManager.selectedPlane == this || StateManager.Compare( State.PreGame ) || StateManager.Compare( State.Game ) ) {
            SetToSelected();
        }

        else {
            SetToUnselected();
        }
    }

    /// <summary>
    /// Recentres the renderer, then hides the surface and the hand hint.
    /// </summary>
    public void SetToSelected() {
        if ( _myRenderer == null ) {
            return;
        }

        _myRenderer.transform.localPosition = Vector3.zero;

        ToggleRenderer( false );
        ToggleShadowRenderer( true );

        ToggleHand( false );
    }

    public void SetToUnselected() {
        ToggleRenderer( true );
        ToggleShadowRenderer( false );

        ToggleHand( true );
    }

    public void Toggle( bool doShow ) {
        ToggleRenderer( doShow );

        ToggleHand( doShow );
    }

    /// <summary>
    /// Half the renderer's world-space bounds size, or a unit vector when no renderer is assigned.
    /// </summary>
    public Vector3 Extents() {
        if ( _myRenderer == null ) {
            return Vector3.one;
        }

        return _myRenderer.bounds.extents;
    }

    private void ToggleRenderer( bool enableRenderer ) {
        if ( _myRenderer != null ) {
            _myRenderer.enabled = enableRenderer;
        }
    }

    private void ToggleShadowRenderer( bool doShow ) {
    }

    private void ToggleHand( bool doShow ) {
        if ( _handGO == null ) {
            return;
        }

        // The hand follows the renderer's local position so it sits over the surface.
        _handTF.localPosition = _rendererTF.localPosition;

        // Another plane's hint stays hidden when its position, moved to the selected plane's
        // height, lies inside the selected plane's collider bounds.
        if ( ARKitManager.selectedPlane != null && ARKitManager.selectedPlane != this ) {
            Vector3 v3 = transform.position;
            v3.y = ARKitManager.selectedPlane.transform.position.y;

            bool isInBounds = ARKitManager.selectedPlane.IsPointInBounds( v3 );

            if ( isInBounds ) {
                doShow = false;
            }
        }

        // When the hand is already showing, returning here keeps the running tween from
        // restarting.
        if ( _handGO.activeInHierarchy && doShow ) {
            return;
        }

        _handGO.SetActive( doShow );

        // Any previous tween is cancelled; when showing, the icon is reset to the origin and
        // bounced 2 units up and back over 0.5 seconds in a ping-pong loop.
        LeanTween.cancel( _handIconGO );

        if ( doShow ) {
            _handIconGO.transform.localPosition = Vector3.zero;
            LeanTween.moveLocalY( _handIconGO, 2f, 0.5f ).setLoopType( LeanTweenType.pingPong );
        }
    }

    void OnDisable() {
        if ( planeDisableEvent != null ) {
            planeDisableEvent( this );
        }
    }

    /// <summary>
    /// Tests against the collider's world axis-aligned bounds, not its exact shape; returns false
    /// when there is no collider.
    /// </summary>
    public bool IsPointInBounds( Vector3 pos ) {
        if ( _rendererCollider == null ) {
            return false;
        }

        return _rendererCollider.bounds.Contains( pos );
    }
}
