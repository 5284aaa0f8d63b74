/// <summary>
/// Implicitly numbers projectiles: PROJECTILE_None is 0, six kinds take 1 to 6, and PROJECTILE_Max
/// is 7.
/// </summary>
public enum ProjectileType
{
	PROJECTILE_None,

	PROJECTILE_WormSpit,
	PROJECTILE_FlySpit,
	PROJECTILE_BruteRock,
	PROJECTILE_BruteBomb,
	PROJECTILE_FireBomb,
	PROJECTILE_DissolvePot,

	PROJECTILE_Max
}
