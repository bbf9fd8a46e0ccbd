/*
 * Lists pending game requests as selectable slots and acts on the confirmed selection. It rebuilds
 * from the shared request list on start and whenever the request event fires. On later enables it
 * asks the manager to refresh requests, and it pauses orbit camera rotation while the list is
 * dragged.
 */
using Prime31;
using System.Collections.Generic;
using UnityEngine;

public class UIFacebookRequests : UIScrollSelectableSlots
{
    /// <summary>
    /// OnEnable runs before Start on first activation, so this flag limits the refresh to
    /// re-enables; Start builds the list itself.
    /// </summary>
    private bool _isStarted;

    #region Unity Functions
    void Awake ()
    {
        _scrollView.onDragStarted += DisableCameraRotation;
        _scrollView.onDragFinished += EnableCameraRotation;

        GameFacebookState.requestUpdatedEvent += Reset;
    }

    void Start ()
    {
        Reset ();
        _isStarted = true;
    }

    void OnEnable ()
    {
        if (_isStarted) {
            CalriRio.GameFacebookManager.RefreshRequests ();
        }
    }

    void OnDestroy ()
    {
        _scrollView.onDragStarted -= DisableCameraRotation;
        _scrollView.onDragFinished -= EnableCameraRotation;

        GameFacebookState.requestUpdatedEvent -= Reset;
    }
    #endregion

    #region Private Functions
    private void DisableCameraRotation()
    {
        GE_OrbitCamera.SetEnabled (false);
    }

    private void EnableCameraRotation()
    {
        GE_OrbitCamera.SetEnabled (true);
    }

    private void Reset ()
    {
        // Fills slot i for request i; slots past the request count are removed afterwards.
        for (int i = 0, l = GameFacebookState.requests.Count; i < l; i++) {
            var request = GameFacebookState.requests [i];
            var slot = (UIFacebookRequestSlot)GetSlot (i);
            slot.Set (this, request);
        }

        // Remove unused slots
        RemoveUnusedSlots (GameFacebookState.requests.Count);
        ResetPosition (false);
    }
    #endregion

    #region Methods

    public override void OnConfirmClick ()
    {
        var usedSlots = new List<UISlot> ();
        var fromIds = new List<string> ();
        foreach (UISlot slot in _slots) {
            var requestSlot = (UIFacebookRequestSlot)slot;
            if (requestSlot.isSelected) {
                usedSlots.Add (requestSlot);

                // Each accepted playlife adds one energy; askforlife senders are collected so that
                // a single request sends energy back to all of them (a sender not stored as a
                // friend has no fromInfo and gets none).
                switch (requestSlot.request.requestActionType) {
                    case FacebookGameRequestActionType.playlife:
                        EnergyManager.DoAddEnergy (1);
                        break;
                    case FacebookGameRequestActionType.askforlife:
                        if (requestSlot.request.fromInfo != null) {
                            fromIds.Add (requestSlot.request.fromInfo.id);
                        }
                        break;
                }

                // Each selected request is deleted through the manager, whatever its type.
                CalriRio.GameFacebookManager.DeleteGameRequest (requestSlot.request);
            }
        }

        // Send utils slots
        if (fromIds.Count > 0) {
            // All collected askforlife senders get one playlife request together, so accepting
            // three asks sends a single request to three friends.
            CalriRio.GameFacebookManager.SendGameRequest (LocalizeUtils.Localize (TermCategory.Social, "Send Energies"), LocalizeUtils.Localize (TermCategory.Social, "Hey! Here's a energy!"), fromIds, FacebookGameRequestActionType.playlife);
        }

        // Remove used slots
        bool removedUsedSlots = usedSlots.Count > 0;
        // Slots are collected during the loop and removed afterwards, so _slots is not changed
        // while it is being enumerated.
        foreach (UISlot slot in usedSlots) {
            RemoveSlot (slot);
        }


        if (removedUsedSlots) {
            // Raising the event also reaches this panel's Reset through its Awake subscription, as
            // well as any other listeners; the direct Reset call rebuilds the list here too.
            GameFacebookState.OnRequestsUpdated ();
            Reset ();
        }
    }
    #endregion
}
