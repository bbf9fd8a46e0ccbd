/// <summary>
/// Kind of hit a Bullet deals (Bullet.attackType), passed with the damage to Enemy.DealtDamage.
/// </summary>
public enum AttackType
{
	Normal,
	Fire
}
