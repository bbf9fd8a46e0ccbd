/*
 * Turns screen clicks into game actions and uses static events to tell the card slot and tower UI
 * what to show. A click either completes a pending consumable by passing the ground hit point to
 * the registered callback, or goes through TriggerClick. TriggerClick tries rotate triggers first,
 * then resets the constructor and card selection. From the block it hits, it then selects a tower,
 * interacts with an object, or opens placement. The GameObject is shown during a game, and outside
 * one it stays visible only in the GoldRush world.
 */
using UnityEngine;
using CalriRio;

public class UIClickDetection : MonoBehaviour
{
    private const float RAYCAST_RANGE = 1000f;

    public static event UnityEngine.Events.UnityAction<bool, CardData.PlacementType> cardSlotsToggleEvent;
    public static event UnityEngine.Events.UnityAction<Tower> towerSelectedEvent;

    private static UnityEngine.Events.UnityAction<Vector3> _clickAction;

    public static bool isDoingConsumable { get; private set; }

    private static UIClickDetection _instance;
    private GameObject _myGO;

    public static bool isEnabled = true;

    void Awake()
    {
        _instance = this;
        _myGO = gameObject;

        WorldManager.worldChangedEvent += OnWorldChange;
        GameManager.gameStartedEvent += Show;
        GameManager.gameEndedEvent += Hide;
    }
    
	void OnDestroy()
	{
        _instance = this;
        _myGO = gameObject;

        WorldManager.worldChangedEvent -= OnWorldChange;
        GameManager.gameStartedEvent -= Show;
        GameManager.gameEndedEvent -= Hide;
	}

    void OnWorldChange(WorldItem worldItem)
    {
        Toggle(worldItem.worldType == WorldType.GoldRush);
    }

    void Show()
    {
        Toggle(true);
    }

    void Hide()
    {
        if (WorldManager.currentWorldType == WorldType.GoldRush)
            Toggle(true);
        else
            Toggle(false);
    }

    void Toggle(bool doShow)
    {
        if (_myGO == null)
            return;

        _myGO.SetActive(doShow);
    }

    void OnClick()
    {
        // Clicks are ignored while disabled through ToggleAllowClick or outside a game.
        if (!isEnabled || !GameManager.isInGame)
            return;

        if (isDoingConsumable)
            SetClickPosition();
        else
            TriggerClick(Input.mousePosition);

        // Consumable mode lasts for one click, whether or not that click hit anything.
        isDoingConsumable = false;
    }

    /// <summary>
    /// Arms a one-shot consumable: the next accepted click raycasts for a ground point instead of
    /// doing a normal click.
    /// </summary>
    public static void SetConsumableClick(UnityEngine.Events.UnityAction<Vector3> clickCallBack)
    {
        isDoingConsumable = true;
        _clickAction = clickCallBack;
    }

    public static void SetClickPosition()
    {
        RaycastHit hit;

        // Layers 9 and 12, a bit value of 4608.
        int selectOnlyGroundBlocksMask = 1 << 9 | 1 << 12;
        if (Raycast(Input.mousePosition, out hit, selectOnlyGroundBlocksMask)) {
            if (_clickAction != null) {
                _clickAction(hit.point);
            }
        } else {
            // A ray that misses both layers ends the consumable use without calling the callback.
            ConsumableManager.EndConsumableUse();
        }
    }

    public static void TriggerClick(Vector3 mousePos, bool checkStaticMapRestriction = true)
    {
        RaycastHit rayhit;
        // An object with ClickToRotate on the default layer takes the click and stops all further
        // handling.
        if (Raycast(mousePos, out rayhit, 1 << 0)) {
            var trigger = rayhit.transform.GetComponent<ClickToRotate>();
            if (trigger != null) {
                trigger.Trigger();
                return;
            }
        }

        // From here every click closes the deck, drops any preview and clears the selected card
        // before testing blocks.
        CardUIManager.HideInGameDeckUI();

        TowerConstructor.Reset();
        CardSlot.ClearSelect();

        RaycastHit blockHit;
        var raydetected = Raycast(mousePos, out blockHit, 1 << 12);
        if (raydetected) {
            var hitTF = blockHit.transform;

            var clickDetection = hitTF.GetComponent<ClickDetection>();
            // With the restriction on, blocks contained in StaticMap ignore the click, after
            // preview and selection were already cleared.
            if (checkStaticMapRestriction && StaticMap.Contains(hitTF)) {
                return;
            }

            if (clickDetection == null) {
                ToggleCardSlots(false);

                var interactible = hitTF.GetComponent<IInteractible>();
                if(interactible != null) {
                    interactible.Interact();
                }
            } else {
                // Set before any branch so TowerConstructor places against this block.
                ClickDetection.lastHitClickDetection = clickDetection;
                Tower tower = null;
                // An occupied block selects its Tower only when towerSelectedEvent has
                // subscribers; otherwise tower stays set, and placement falls through without
                // opening the card slots.
                if (clickDetection.IsLandAvailable() == false) {
                    tower = clickDetection.currentTowerGO.GetComponent<Tower>();
                    if (tower != null && towerSelectedEvent != null) {
                        // Tower selected
                        ToggleCardSlots(false);
                        towerSelectedEvent(tower);
                        return;
                    }
                } else if (GoldRushManager.isOn && GoldRushManager.CheckMaxTower()) {
                    return;
                }

                if (clickDetection.placementType == CardData.PlacementType.TopBlock) { // Top
                    TowerConstructor.SetConstructor(blockHit, TowerConstructor.Placing.Top);
                    if (tower == null) {
                        ToggleCardSlots(true, CardData.PlacementType.TopBlock);
                    }
                } else if (clickDetection.placementType == CardData.PlacementType.SideBlock) { // Side
                    TowerConstructor.SetConstructor(blockHit, TowerConstructor.Placing.Side);
                    if (tower == null) {
                        ToggleCardSlots(true, CardData.PlacementType.SideBlock);
                    }
                } else if (clickDetection.placementType == CardData.PlacementType.Path) { // Path
                    // Path blocks use the top indicator but show only Path cards.
                    TowerConstructor.SetConstructor(blockHit, TowerConstructor.Placing.Top);
                    if (tower == null) {
                        ToggleCardSlots(true, CardData.PlacementType.Path);
                    }
                }
            }
        } else {
            ToggleCardSlots(false);
        }
    }

    static bool Raycast(Vector3 pos, out RaycastHit rayhit, int layerMask)
    {
        Ray _ray = new Ray();
        if (ARKitManager.isOn)
        {
            _ray = ARKitManager.camera.ScreenPointToRay(pos);
        }
        else
        {
            // Outside AR the screen position is multiplied by the resolution ratio before the main
            // camera casts the ray.
            _ray = Camera.main.ScreenPointToRay(pos * SettingManager.getResolutionRatio);
        }

        if (Physics.Raycast(_ray, out rayhit, RAYCAST_RANGE, layerMask))
        {
            return true;
        }
        return false;
    }

    static void ToggleCardSlots(bool show = true, CardData.PlacementType placementType = CardData.PlacementType.AnyBlock)
    {
        if (cardSlotsToggleEvent != null)
            cardSlotsToggleEvent(show, placementType);
    }
    /// <summary>
    /// Leaves consumable mode, drops the preview and hides the card slots.
    /// </summary>
    public static void ResetClick()
    {
        isDoingConsumable = false;
        TowerConstructor.Reset();
        ToggleCardSlots(false);
    }

    public static void ToggleAllowClick(bool allow = true)
    {
        TowerConstructor.Reset();
        isEnabled = allow;
    }
}
