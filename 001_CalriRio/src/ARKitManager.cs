/*
 * Keeps a static registry of AR plane objects keyed by anchor identifier, filled from the native
 * session's anchor added, updated and removed events, and lets the player pick one plane by
 * tapping it. AddAnchor caps the registry at _maxPlane entries, UpdateAnchor repositions known
 * planes or adds unknown ones, and RemoveAnchor destroys them. A tap in Update raycasts to a
 * plane's child collider and hands that plane to a coroutine that swaps the selection. ToggleAR,
 * TogglePlanes and ToggleLockPlane share the static isOn, isPlaneLocked and selection state, and
 * they announce changes through static events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.XR.iOS;
using CalriRio;

using P31.Utils;

public class ARKitManager : Singleton<ARKitManager>
{
    /// <summary>
    /// Scanning progress reported through stateChangedEvent; None is used while AR is off.
    /// </summary>
    public enum ARState
    {
        LookingForPlane,
        NotEnoughLight,
        CannotFindPlane,
        FirstPlaneFound,

        None
    }

    private static UnityEngine.XR.iOS.UnityARSessionNativeInterface _sessionAR;
    private static UnityEngine.XR.iOS.ARKitWorldTrackingSessionConfiguration _configAR;

    private static UnityEngine.XR.iOS.UnityARAnchorManager _anchorARManager;

    private static UnityEngine.XR.iOS.UnityARVideo _arVideo;
    private static UnityARCameraNearFar _arCamNearFar;
    [SerializeField]
    private Camera _arCamera;

    [SerializeField]
    private int _maxPlane = 3;

    [SerializeField]
    private GameObject _arPlanePrefab;
    [SerializeField]
    private GameObject _holderGO;
    [SerializeField]
    private ARPlane _testARPlane;

    /// <summary>
    /// Static, so every manager instance shares it; values may be Unity-null after a plane's
    /// GameObject is destroyed elsewhere, which UpdateAnchor and TogglePlanes check for.
    /// </summary>
    private static Dictionary< string, ARPlane > _planeDict = new Dictionary< string, ARPlane >();
    private static ARPlane _selectedPlane = null;
    public static ARPlane selectedPlane { get { return _selectedPlane; } }

    [SerializeField]
    private float _noPlaneDetectedTime = 7f;
    private IEnumerator _waitAndCheckPlaneNotFoundRoutine;

    private static ARState state = ARState.LookingForPlane;

    public const float AMBIENT_INTENSITY_THRESHOLD = 200f;

    public static bool arSupported { get { return false; } }
    public static bool isOn { get; private set; }
    public static bool isPlaneLocked { get; private set; }

    public static event UnityAction< bool > arToggledEvent;
    public static event UnityAction< bool > lockPlaneToggledEvent;
    public static event UnityAction< ARPlane > planeSelectedEvent;
    public static event UnityAction< ARPlane > planeUpdatedEvent;
    public static event UnityAction< ARPlane > planeDestroyedEvent;
    public static event UnityAction< ARState > stateChangedEvent;

    /// <summary>
    /// Falls back to Camera.main when no instance exists or no AR camera is assigned.
    /// </summary>
    public static Camera camera { get {
            if ( !s_InstanceExists || s_Instance._arCamera == null ) {
                return Camera.main;
            }

            return s_Instance._arCamera;
    } }

    /// <summary>
    /// Removes the scene's test plane first. When arSupported reports false, the manager destroys
    /// its own GameObject and attaches no handlers; otherwise it subscribes to the anchor and game
    /// start events, which OnDisable removes.
    /// </summary>
    void OnEnable() {
        if ( _testARPlane != null ) {
            Destroy( _testARPlane.gameObject );
        }

        if ( !arSupported ) {
            Debug.Log( "ARKitManager:Awake - AR not supported, destroying manager." );
            Destroy( gameObject );
            return;
        }

        UnityARSessionNativeInterface.ARAnchorAddedEvent += AddAnchor;
        UnityARSessionNativeInterface.ARAnchorUpdatedEvent += UpdateAnchor;
        UnityARSessionNativeInterface.ARAnchorRemovedEvent += RemoveAnchor;

        GameManager.gameStartedEvent += HideAllPlanes;
    }

    /// <summary>
    /// Starts with AR off without raising arToggledEvent; ToggleAR still raises stateChangedEvent
    /// with None and locks selection through ToggleLockPlane.
    /// </summary>
    void Start() {
        isPlaneLocked = false;

        isOn = false;
        ToggleAR( false, false );
    }

    /// <summary>
    /// While AR is on, copies the session's camera pose and projection onto the AR camera. Then, if
    /// selection is unlocked, at least one plane exists and the pointer is not over UI, it turns a
    /// tap or mouse release into a plane selection.
    /// </summary>
    void Update() {
        if ( !isOn ) {
            return;
        }

        if ( _sessionAR != null && _arCamera != null ) {
            Matrix4x4 matrix = _sessionAR.GetCameraPose();

            _arCamera.transform.localPosition = UnityARMatrixOps.GetPosition( matrix );
            _arCamera.transform.localRotation = UnityARMatrixOps.GetRotation( matrix );
            _arCamera.projectionMatrix = _sessionAR.GetCameraProjection();
        }

        if ( isPlaneLocked || _planeDict.Count <= 0 || UICamera.isOverUI ) {
            return;
        }

        // A touch takes precedence over the mouse; the mouse path fires on button release.
        bool isMobile = Input.touchCount > 0;
        bool isEditor = Input.GetKeyUp( KeyCode.Mouse0 );

        if ( isMobile || isEditor ) {
            Vector2 v2 = Vector2.zero;

            if ( isMobile ) {
                Touch t = Input.GetTouch( 0 );

                // Only the first frame of a touch counts, so a held finger does not reselect every
                // frame; other phases leave v2 at zero and skip the raycast.
                if ( t.phase == TouchPhase.Began ) {
                    v2 = t.position;
                }
            }

            else {
                v2 = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
            }

            // Vector2.zero stands for no input here, so a press exactly at the screen's
            // bottom-left corner does not raycast.
            if ( v2 != Vector2.zero ) {
                RaycastHit hitInfo;

                if ( Physics.Raycast( _arCamera.ScreenPointToRay( v2 ), out hitInfo ) ) {
                    Transform meshTF = hitInfo.transform;
                    // The collider sits on a child mesh, so the ARPlane is looked up on the hit
                    // object's parent; hits on anything else are ignored.
                    ARPlane ap = meshTF.parent != null ? meshTF.parent.GetComponent< ARPlane >() : null;

                    if ( ap == null ) {
                        return;
                    }

                    // Disables the tapped collider so later raycasts pass through the selected
                    // plane; the next selection call re-enables it.
                    hitInfo.collider.enabled = false;

                    SetSelectedPlane( ap );
                }
            }
        }
    }

    void OnDisable() {
        UnityARSessionNativeInterface.ARAnchorAddedEvent -= AddAnchor;
        UnityARSessionNativeInterface.ARAnchorUpdatedEvent -= UpdateAnchor;
        UnityARSessionNativeInterface.ARAnchorRemovedEvent -= RemoveAnchor;

        GameManager.gameStartedEvent -= HideAllPlanes;
    }

    private static void EnableAR() {
        ToggleAR( true );
    }

    /// <summary>
    /// Clears the selection, sets LookingForPlane or None, and locks selection when turning off or
    /// unlocks it when turning on; fireEvent only gates arToggledEvent.
    /// </summary>
    public static void ToggleAR( bool on, bool fireEvent = true ) {
        isOn = on;

        _selectedPlane = null;

        SetState( isOn ? ARState.LookingForPlane : ARState.None );
        ToggleLockPlane( !on );

        if ( fireEvent && arToggledEvent != null ) {
            arToggledEvent( isOn );
        }
    }

    /// <summary>
    /// Stops any running countdown first, so only one not-found timer is active at a time.
    /// </summary>
    private void WaitAndCheckPlaneNotFound() {
        StopWaitAndCheckPlaneNotFound();

        _waitAndCheckPlaneNotFoundRoutine = WaitAndCheckPlaneNotFoundCoroutine();
        StartCoroutine( _waitAndCheckPlaneNotFoundRoutine );
    }

    private void StopWaitAndCheckPlaneNotFound() {
        if ( _waitAndCheckPlaneNotFoundRoutine != null ) {
            StopCoroutine( _waitAndCheckPlaneNotFoundRoutine );
        }
    }

    /// <summary>
    /// After _noPlaneDetectedTime seconds (7 by default) with no added anchor to stop it, reports
    /// CannotFindPlane.
    /// </summary>
    private IEnumerator WaitAndCheckPlaneNotFoundCoroutine() {
        yield return new WaitForSeconds( _noPlaneDetectedTime );

        SetState( ARState.CannotFindPlane );
    }

    /// <summary>
    /// Ignores anchors once the registry is full, and registers nothing if the prefab lacks an
    /// ARPlane. Dictionary.Add throws if the identifier is already a key.
    /// </summary>
    public void AddAnchor( ARPlaneAnchor arPlaneAnchor ) {
        if ( _planeDict.Count >= _maxPlane ) {
            return;
        }

        GameObject go = Instantiate( _arPlanePrefab );

        ARPlane arPlane = go.GetComponent< ARPlane >();

        if ( arPlane == null ) {
            return;
        }

        arPlane.Init( arPlaneAnchor );
        _planeDict.Add( arPlaneAnchor.identifier, arPlane );

        // Holds after any successful add, so each new plane stops the not-found timer and raises
        // FirstPlaneFound again.
        if ( _planeDict.Count >= 1 ) {
            StopWaitAndCheckPlaneNotFound();

            SetState( ARState.FirstPlaneFound );
        }
    }

    /// <summary>
    /// Unknown identifiers are ignored. The selection is cleared before destruction, and
    /// planeDestroyedEvent still receives the plane; Destroy takes effect at the end of the frame,
    /// so listeners can read it.
    /// </summary>
    public void RemoveAnchor( ARPlaneAnchor arPlaneAnchor ) {
        if ( _planeDict.ContainsKey( arPlaneAnchor.identifier ) ) {
            ARPlane arPlane = _planeDict[ arPlaneAnchor.identifier ];

            if ( _selectedPlane == arPlane ) {
                _selectedPlane = null;
            }

            if ( arPlane != null ) {
                Destroy( arPlane.gameObject );
            }

            _planeDict.Remove( arPlaneAnchor.identifier );

            if ( planeDestroyedEvent != null ) {
                planeDestroyedEvent( arPlane );
            }
        }
    }

    /// <summary>
    /// For a known identifier, refreshes the transform and anchor data, and Init reapplies the
    /// selected or unselected look. An entry whose GameObject was destroyed is dropped instead, and
    /// an unknown identifier is added as a new anchor.
    /// </summary>
    public void UpdateAnchor( ARPlaneAnchor arPlaneAnchor ) {
        if ( _planeDict.ContainsKey( arPlaneAnchor.identifier ) ) {
            ARPlane arPlane = _planeDict[ arPlaneAnchor.identifier ];

            if ( arPlane == null ) {
                RemoveAnchor( arPlaneAnchor );
                return;
            }

            UnityARUtility.UpdatePlaneWithAnchorTransform( arPlane.gameObject, arPlaneAnchor );

            arPlane.Init( arPlaneAnchor );
            _planeDict[ arPlaneAnchor.identifier ] = arPlane;

            if ( planeUpdatedEvent != null ) {
                planeUpdatedEvent( arPlane );
            }
        }

        else {
            AddAnchor( arPlaneAnchor );
        }
    }

    /// <summary>
    /// The selection change is handed to TimeManager.Start as a coroutine, because this static
    /// method cannot call the instance StartCoroutine.
    /// </summary>
    private static void SetSelectedPlane( ARPlane arPlane ) {
        TimeManager.Start( SetSelectedPlaneCoroutine( arPlane ) );
    }

    /// <summary>
    /// Raises lockPlaneToggledEvent on every call, even when the value is unchanged.
    /// </summary>
    public static void ToggleLockPlane( bool toLock ) {
        isPlaneLocked = toLock;

        if ( lockPlaneToggledEvent != null ) {
            lockPlaneToggledEvent( isPlaneLocked );
        }
    }

    /// <summary>
    /// Re-enables the previous selection's collider so it can be tapped again, then waits one
    /// frame. It stops if AR was turned off in the meantime or the same plane was tapped. Otherwise
    /// the new plane takes the selected look, planeSelectedEvent fires, and TogglePlanes(true,
    /// false) shows the other planes and unlocks selection. Example: tapping B while A is selected
    /// makes A tappable and visible again.
    /// </summary>
    private static IEnumerator SetSelectedPlaneCoroutine( ARPlane arPlane ) {
        if ( _selectedPlane != null ) {
            Collider col = _selectedPlane.GetComponentInChildren< Collider >();

            if ( col != null ) {
                col.enabled = true;
            }
        }

        yield return null;

        if ( !isOn || ( _selectedPlane != null && arPlane != null && _selectedPlane == arPlane ) ) {
            yield break;
        }

        _selectedPlane = arPlane;

        if ( _selectedPlane != null ) {
            _selectedPlane.SetToSelected();
        }

        if ( planeSelectedEvent != null ) {
            planeSelectedEvent( arPlane );
        }

        TogglePlanes( true, false );
    }

    /// <summary>
    /// Destroys every registered plane that still exists and empties the registry.
    /// </summary>
    private static void ClearPlanes() {
        foreach ( ARPlane ap in _planeDict.Values ) {
            if ( ap != null ) {
                Destroy( ap.gameObject );
            }
        }

        _planeDict.Clear();
    }

    /// <summary>
    /// Runs on GameManager.gameStartedEvent: hides the non-selected planes and, while AR is on,
    /// locks selection.
    /// </summary>
    private static void HideAllPlanes() {
        TogglePlanes( false, true );
    }

    /// <summary>
    /// With AR off, hiding is forced and selection stays unlocked; with AR on, showing unlocks and
    /// hiding locks. Example: TogglePlanes(false) with AR on sets isPlaneLocked to true and hides
    /// every plane except the selected one, which the loop leaves untouched.
    /// </summary>
    public static void TogglePlanes( bool doShow, bool includeSelectedPlane = true ) {
        if ( !isOn ) {
            doShow = false;
        }

        ToggleLockPlane( !doShow && isOn );

        foreach ( var arPlane in _planeDict ) {
            if ( arPlane.Value != null) {
                if ( selectedPlane == null || arPlane.Value != selectedPlane ) {
                    arPlane.Value.Toggle( doShow );
                }
            }
        }
    }

    /// <summary>
    /// Stores the state and raises stateChangedEvent on every call, including repeats of the same
    /// value.
    /// </summary>
    private static void SetState( ARState newState ) {
        state = newState;

        if ( stateChangedEvent != null ) {
            stateChangedEvent( state );
        }
    }
}
