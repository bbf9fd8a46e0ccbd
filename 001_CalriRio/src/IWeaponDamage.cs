/// <summary>
/// A weapon part that takes its card's damage when the tower is built.
/// </summary>
public interface IWeaponDamage<T>
{
	void SetDamage(T damage);
}
