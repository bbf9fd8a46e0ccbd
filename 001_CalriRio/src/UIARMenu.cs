/*
 * Drives the AR controls menu, which destroys itself in Awake when AR is unsupported. It reacts to
 * AR, plane, map-generation, scale, state, world and game events by showing or hiding a fixed set
 * of buttons. The menu thus moves through stages: AR mode button, then the generate button once a
 * plane is picked, then reset, scale slider and play after cube generation, and back again around
 * a game. Click handlers forward to ARKitManager, RealityMapper, MapContainer and GameManager.
 * Update applies any held rotation to the map container each frame.
 */
using UnityEngine;
using CalriRio;
using UnityEngine.Events;



public class UIARMenu : UIBase

{

    
    [SerializeField]
    private GameObject _arModeButtonGO;

    
    [SerializeField]
    private GameObject _arButtonMaskGO;

    
    [SerializeField]
    private GameObject _lockButtonGO;

    
    [SerializeField]
    private GameObject _scalerSliderGO;

    
    [SerializeField]
    private GameObject _arInGamePanelGO;

    
    [SerializeField]
    private UILabel _arModeLabel;

    
    [SerializeField]
    private UILabel _scaleLabel;

    
    [SerializeField]
    private UISlider _scaleSlider;

    [SerializeField]
    
    private GameObject _generateARMapButtonGO;

    
    [SerializeField]
    private GameObject _resetMapButtonGO;

    
    [SerializeField]
    private GameObject _playGameButtonGO;

    [SerializeField]
    private float _rotationSpeed = 50; 

    /// <summary>
    /// Non-zero only while a rotate button is held; set by the press handlers and cleared by
    /// release or reset.
    /// </summary>
    private Vector3 _rotationDirection = Vector3.zero;


    private bool _isARModeUnlocked
    {
        // A count of 6 unlocks AR mode; 5 does not.
        get { return HometownManager.unlockedMapCount > 5;}
    }

    private void Awake()
    {
        if (!ARKitManager.arSupported)
        {
            Debug.Log("UIARMenu:Awake - AR not supported, destroying AR menu.");
            Destroy(gameObject);
            // Returning here skips every subscription. Removing them in OnDestroy is still
            // harmless, because removing an absent handler from a C# event does nothing.
            return;
        }

        ARKitManager.arToggledEvent += ToggleARMode;
        ARKitManager.planeSelectedEvent += OnPlaneSelected;

        RealityMapper.blockGenerationStartedEvent += ShowBlockGenerationMenu;
        RealityMapper.cubeGenerationCompletedEvent += OnCompletedCubeGeneration;
        RealityMapper.generationInterruptedEvent += Reset;

        MapContainer.planeScaleChangeEvent += UpdateSlider;

        StateManager.stateChangedEvent += CheckState;
        WorldManager.worldChangedEvent += CheckChangeWorld;

        GameManager.prepareGameToggledEvent += OnPrepareGameToggled;
        GameManager.postGameEndedEvent += OnPostEndGame;
    }

    void Start()
    {
        ToggleARMenu(true);
    }

    private void OnDestroy()
    {
        ARKitManager.arToggledEvent -= ToggleARMode;
        ARKitManager.planeSelectedEvent -= OnPlaneSelected;

        RealityMapper.blockGenerationStartedEvent -= ShowBlockGenerationMenu;
        RealityMapper.cubeGenerationCompletedEvent -= OnCompletedCubeGeneration;
        RealityMapper.generationInterruptedEvent -= Reset;

        MapContainer.planeScaleChangeEvent -= UpdateSlider;

        StateManager.stateChangedEvent -= CheckState;
        WorldManager.worldChangedEvent -= CheckChangeWorld;

        GameManager.prepareGameToggledEvent -= OnPrepareGameToggled;
        GameManager.postGameEndedEvent -= OnPostEndGame;
    }

    void Update()
    {
        if (_rotationDirection != Vector3.zero)
        {
            // Scaled by frame time, so with speed 50 the map turns 50 units per second about the Y
            // axis while the button is held.
            MapContainer.Rotate(_rotationDirection * Time.deltaTime * _rotationSpeed);
        }
    }

    private void Reset()
    {
        // An interrupted generation is handled as if AR had just been switched on, which hides the
        // generation-stage buttons again.
        ToggleARMode(true);
    }


    private void ToggleARMode(bool isOn)
    {
        ToggleARModeButton(true);
        ToggleLockButton(isOn);
        ToggleScaler(false);
        // The value is inverted: the label shows the localized AR text when AR is off and "X" when
        // it is on.
        ToggleARButtonText(!isOn);
        ToggleGenerateARMapButton(false);
        ToggleResetMapButton(false);
        TogglePlayARButton(false);
        ToggleARInGameButtons(false);
    }

    /// <summary>
    /// Toggle out AR button in home town
    /// </summary>
    private void ToggleARButtonMask(bool doShow)
    {
        if (_arButtonMaskGO == null)
        {
            return;
        }

        _arButtonMaskGO.SetActive(doShow);
    }

    public void ToggleARMenu(bool doShow)
    {
        ToggleARModeButton(doShow);
        ToggleLockButton(doShow && ARKitManager.isOn);
        ToggleScaler(false);
        ToggleResetMapButton(false);
        TogglePlayARButton(false);
    }

    private void ToggleARModeButton(bool isShown)
    {
        if (_arModeButtonGO != null)
        {
            _arModeButtonGO.SetActive(isShown);
        }
    }

    private void ToggleLockButton(bool isShown)
    {
        if (_lockButtonGO == null)
        {
            return;
        }
        isShown = false;
        _lockButtonGO.SetActive(isShown);
    }

    private void OnPrepareGameToggled(bool doShow)
    {
        // Everything below applies only in AR mode.
        if (!ARKitManager.isOn)
        {
            return;
        }
        
        // When the prepare screen closes because a game has started, the menu stays hidden; the
        // post-game handler restores it.
        if (!doShow && GameManager.isInGame)
        {
            return;
        }

        if (doShow)
        {
            ARKitManager.TogglePlanes(false, false);
            ToggleARMenu(false);
        }
        else
        {
            ARKitManager.TogglePlanes(true, false);
            ToggleARModeButton(true);

            // With a plane still selected, the map already exists, so the post-generation buttons
            // come back.
            if(ARKitManager.selectedPlane != null)
            {
                OnCompletedCubeGeneration();
            }
        }
    }

    private void OnCompletedCubeGeneration()
    {
        ToggleGenerateARMapButton(false);
        ToggleResetMapButton(true);
        ToggleScaler(true);
        TogglePlayARButton(true);
    }

    private void ShowBlockGenerationMenu()
    {
        if (ARKitManager.isOn)
        {
            ToggleGenerateARMapButton(true);
            ToggleResetMapButton(false);
            ToggleScaler(false);
            TogglePlayARButton(false);
        }
    }

    private void OnPostEndGame()
    {
        if (ARKitManager.isOn)
        {
            // Invoke looks the method up by name after one second, so renaming DoPostEndGame
            // silently stops the restore.
            Invoke("DoPostEndGame", 1f);
        }
    }

    private void DoPostEndGame()
    {
        ARKitManager.TogglePlanes(true, false);
        ToggleARMenu(true);
            
        if(ARKitManager.selectedPlane != null)
        {
            OnCompletedCubeGeneration();
        }
    }

    private void ToggleScaler(bool isShown)
    {
        if (_scalerSliderGO != null)
        {
            _scalerSliderGO.SetActive(isShown);
        }
    }

    private void ToggleARInGameButtons(bool isShown)
    {
        if (_arInGamePanelGO != null)
        {
            _arInGamePanelGO.SetActive(isShown);
        }
    }

    void UpdateSlider(float amount)
    {
        // Clamped first: 1.3 becomes 1 and the label reads "1.00".
        amount = Mathf.Clamp(amount, 0, 1);
        _scaleSlider.value = amount;
        OnARSliderDrag(amount);
    }

    private void ToggleARButtonText(bool isOn)
    {
        _arModeLabel.text = string.Format("{0}", (isOn ? LocalizeUtils.Localize(TermCategory.Menu, "AR") : "X"));
    }

    private void OnPlaneSelected(ARPlane arPlane)
    {
        // A null plane, meaning the selection was cleared, hides the generate button.
        ToggleGenerateARMapButton(arPlane != null);
    }

    private void ToggleGenerateARMapButton(bool isShown)
    {
        if (_generateARMapButtonGO != null)
        {
            _generateARMapButtonGO.SetActive(isShown);
        }
    }

    private void ToggleResetMapButton(bool isShown)
    {
        if (_resetMapButtonGO != null)
        {
            _resetMapButtonGO.SetActive(isShown);
        }
    }

    private void TogglePlayARButton(bool isShown)
    {
        if (_playGameButtonGO != null)
        {
            _playGameButtonGO.SetActive(isShown);
        }
    }

    private void CheckChangeWorld(WorldItem dump)
    {
        // The world argument is unused; visibility is re-checked from the current global state.
        ToggleCheckARButton();
    }

    private void CheckState(State state)
    {
        ToggleARButtonMask(!_isARModeUnlocked);
        ToggleCheckARButton();
    }

    private void ToggleCheckARButton()
    {
        // Shown only in the main menu, when not on a mission, and in an Adventure or AR world.
        Toggle(StateManager.Compare(State.MainMenu) && !MissionManager.onMission
                && (WorldManager.currentWorldType == WorldType.Adventure || WorldManager.currentWorldType == WorldType.AR));
    }

    public void OnARModeClick()
    {
        if (!_isARModeUnlocked)
        {
            // While locked, a message is shown and AR is left unchanged.
            new Message
            {
                title = LocalizeUtils.Localize("Locked"),
                content = LocalizeUtils.LocalizeFormat(TermCategory.Message, "Clear map #{0} to unlock.", 5)
            }.Show();
            return;
        }
        
        ARKitManager.ToggleAR(!ARKitManager.isOn, true);
    }

    public void OnARSliderDrag(float amount)
    {
        // The label uses two decimals, so 0.456 shows "0.46", while the unrounded amount goes to
        // MapContainer.SetScale.
        _scaleLabel.text = amount.ToString("0.00");
        MapContainer.SetScale(amount);
    }

    public void OnLockClick()
    {
    }

    public void OnRotateRightPress()
    {
        // Vector3.down gives a negative turn about Y; the left button uses up for the opposite
        // direction.
        _rotationDirection = Vector3.down;
    }

    public void OnRotateLeftPress()
    {
        _rotationDirection = Vector3.up;
    }

    public void OnResetRotationClick()
    {
        _rotationDirection = Vector3.zero;
        MapContainer.Rotate(_rotationDirection);
    }

    public void OnRotationRelease()
    {
        _rotationDirection = Vector3.zero;
    }
    
    public void OnGenerateMapClick()
    {
        RealityMapper.ToggleMap();
    }

    public void OnResetMapClick()
    {
        RealityMapper.ToggleMap(true);
    }

    public void OnPlayARGameClick()
    {
        GameManager.StartPrepareGame();
    }
}
