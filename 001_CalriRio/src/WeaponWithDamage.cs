/// <summary>
/// Fires by showing the weaponHolder object and stops by hiding it; the holder must be assigned.
/// </summary>
public class WeaponWithDamage : Weapon {
    #region Variables
    public UnityEngine.GameObject weaponHolder;
    #endregion //Variables
    #region Weapon
    public override void EnableFire() {
        weaponHolder.SetActive(true);
    }
    public override void DisableFire() {
        weaponHolder.SetActive(false);
    }
    #endregion //Weapon
} //WeaponWithDamage
