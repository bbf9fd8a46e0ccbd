/// <summary>
/// Switches between two sets of objects for firing. EnableFire hides every object in the off array
/// and shows every object in the on array, and DisableFire reverses both. Both arrays must be
/// assigned, and an object listed in both ends in the state set by the second loop.
/// </summary>
public class WeaponWithMultipleToggle : Weapon {
    #region Variables
    public UnityEngine.GameObject[] _toggleGameObjectsOff;
    public UnityEngine.GameObject[] _toggleGameObjectsOn;
    #endregion //Variables
    #region Weapon
    public override void EnableFire() {
        for(int i = 0; i < _toggleGameObjectsOff.Length; i++){ 
            _toggleGameObjectsOff[i].SetActive(false); //off
        }
        for(int i = 0; i < _toggleGameObjectsOn.Length; i++){
            _toggleGameObjectsOn[i].SetActive(true); //on
        }
    }
    public override void DisableFire() {
        for(int i = 0; i < _toggleGameObjectsOff.Length; i++){
            _toggleGameObjectsOff[i].SetActive(true); //on
        }
        for(int i = 0; i < _toggleGameObjectsOn.Length; i++){ 
            _toggleGameObjectsOn[i].SetActive(false);
        }
    }
    #endregion //Weapon
} //WeaponWithMultipleToggle
