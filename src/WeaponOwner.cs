/// <summary>
/// Who fired a projectile.
/// </summary>
public enum WeaponOwner
{
	Player,
	Ally,
	EnemyTank,
	EnemyHuman
}
