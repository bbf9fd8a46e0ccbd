/*
 * Shows a score leaderboard of the local player and stored friends while logged in, or a connect
 * hint otherwise. It rebuilds when enabled, when the login status changes and when the friend list
 * changes. Orbit camera rotation is paused while the list is being dragged.
 */
using Prime31;
using Sirenix.OdinInspector;
using UnityEngine;

public class UIFacebookLeaderboard : UIScrollSlots
{
    [SerializeField, SceneObjectsOnly, Required]
    private GameObject _facebookConnectHintGO;

    #region Unity Functions

    #region Awake, OnDestroy, Start
    /// <summary>
    /// The new keyword hides the base Awake, which is not called from here.
    /// </summary>
    new void Awake ()
    {
        _scrollView.onDragStarted += DisableCameraRotation;
        _scrollView.onDragFinished += EnableCameraRotation;

        CalriRio.GameFacebookManager.loginStatusUpdatedEvent += RefreshSlots;
        GameFacebookState.friendPlayersUpdatedEvent += RefreshSlots;
    }

    void OnEnable ()
    {
        Show ();
    }

    void OnDestroy ()
    {
        _scrollView.onDragStarted -= DisableCameraRotation;
        _scrollView.onDragFinished -= EnableCameraRotation;

        CalriRio.GameFacebookManager.loginStatusUpdatedEvent -= RefreshSlots;
        GameFacebookState.friendPlayersUpdatedEvent -= RefreshSlots;
    }
    #endregion
    #endregion

    #region Private Functions
    private void DisableCameraRotation ()
    {
        GE_OrbitCamera.SetEnabled (false);
    }

    private void EnableCameraRotation ()
    {
        GE_OrbitCamera.SetEnabled (true);
    }

    private void RefreshSlots ()
    {
        // Skips rebuilding while inactive, because OnEnable rebuilds on the next activation
        // anyway.
        if (gameObject.activeInHierarchy) {
            Show ();
        }
    }
    #endregion

    #region Protected Functions
    protected override void Toggle (bool doShow)
    {
        if (doShow) {
            bool isLoggedIn = CalriRio.GameFacebookManager.isLoggedIn;

            // When logged out, the slot list is hidden and the hint shown; slots are only filled
            // when logged in.
            base.Toggle (isLoggedIn);
            _facebookConnectHintGO.SetActive (!isLoggedIn);

            if (isLoggedIn) {
                Reset ();
            }
        }
        else {
            base.Toggle (doShow);
        }
    }

    private void Reset ()
    {
        // The list is sorted by score, highest first. Because the sort is stable, ties keep the
        // local player ahead of friends.
        var meAndFriendPlayers = GameFacebookState.meAndFriendPlayers;
        for (int i = 0, l = meAndFriendPlayers.Count; i < l; i++) {
            var player = meAndFriendPlayers [i];
            var slot = (UIFacebookLeaderboardSlot)GetSlot (i);
            // Ranks are one-based, so index 0 gets rank 1.
            slot.Set (i + 1, player);
            if (player.id == GameFacebookState.myId) {
                WaitAndCenterSlot (slot);
            }
        }

        // Remove unused slots
        RemoveUnusedSlots (meAndFriendPlayers.Count);
        ResetPosition (true);
    }
    #endregion
}
