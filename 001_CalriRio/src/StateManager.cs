using UnityEngine.Events;

/// <summary>
/// The current screen state; listeners hear every Set.
/// </summary>
public static class StateManager {
    #region Variables
    private static State _state = State.MainMenu;

    public static event UnityAction<State> stateChangedEvent;
    #endregion //Variables

    #region Methods
    public static State Get() {
        return _state;
    }

    public static bool Compare(State state) {
        return _state == state;
    }

    /// <summary>
    /// Listeners hear every call, also one that repeats the state, so screens can refresh.
    /// </summary>
    public static void Set(State state) {
        _state = state;
        if (stateChangedEvent != null) stateChangedEvent(_state);
    }
    #endregion //Methods
} //StateManager
