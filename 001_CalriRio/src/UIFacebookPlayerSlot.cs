using System.Collections;
using UnityEngine;

public class UIFacebookPlayerSlot : UISelectableSlot
{
    [SerializeField]
    private float _mySlotScale = 1f;

    [SerializeField]
    private UILabel _nameLabel;
    [SerializeField]
    private UITexture _profileImageTexture;

    [SerializeField]
    private GameObject[] _mySlotBackgroundGOs;

    [HideInInspector]
    public CalriRio.GameFacebookPlayer player;

    private IEnumerator _waitAndSetProfileImageCoroutine;

    #region Monobehaviors
    void OnEnable ()
    {
        // Set cannot start the coroutine while the object is inactive, so a missing image is
        // picked up here.
        if (_profileImageTexture.mainTexture == null) {
            StartWaitAndSetProfileImageCoroutine ();
        }
    }

    void OnDisable ()
    {
        // Deactivating the object stops the poll, so the next Set or OnEnable may start another.
        _waitAndSetProfileImageCoroutine = null;
    }
    #endregion

    #region Public functions
    public void Set (UIScrollSelectableSlots slots, CalriRio.GameFacebookPlayer player)
    {
        // Set slots
        _scrollSelectableSlots = slots;

        // Set friend player
        Set (player);
    }

    public void Set (CalriRio.GameFacebookPlayer player)
    {
        this.player = player;
        // A null player is stored, but labels and image are left as they were.
        if (player == null) {
            return;
        }

        if (_nameLabel != null) {
            _nameLabel.text = player.name;
        }

        if (_profileImageTexture != null) {
            if (player.profileImage == null) {
                StartWaitAndSetProfileImageCoroutine ();
            } else {
                _profileImageTexture.mainTexture = player.profileImage;
            }
        }

        // Reapplied on every Set, since slots are reused across rebuilds and may last have shown
        // my player.
        ToggleMySlot (player.id == GameFacebookState.myId);
    }

    void StartWaitAndSetProfileImageCoroutine ()
    {
        // StartCoroutine needs an active object; the field keeps at most one poll running.
        if (gameObject.activeInHierarchy && _waitAndSetProfileImageCoroutine == null) {
            _waitAndSetProfileImageCoroutine = WaitAndSetProfileImageCoroutine ();
            StartCoroutine (_waitAndSetProfileImageCoroutine);
        }
    }

    /// <summary>
    /// Polls once a second with one reused WaitForSeconds and reads player on each tick, so a later
    /// Set changes what it waits for. It never times out; once the image is set the field is freed
    /// for the next poll.
    /// </summary>
    IEnumerator WaitAndSetProfileImageCoroutine ()
    {
        var wait = new WaitForSeconds (1f);
        while (true) {
            if (player.profileImage != null) {
                _profileImageTexture.mainTexture = player.profileImage;
                _waitAndSetProfileImageCoroutine = null;
                yield break;
            }

            yield return wait;
        }
    }

    public void ToggleMySlot (bool isMySlot)
    {
        // Toggle extra check icon
        if (_mySlotBackgroundGOs.Length > 0) {
            foreach (GameObject go in _mySlotBackgroundGOs) {
                go.SetActive (isMySlot);
            }
        }

        // Toggle scale
        transform.localScale = Vector3.one * (isMySlot ? _mySlotScale : 1);
    }
    #endregion
}
