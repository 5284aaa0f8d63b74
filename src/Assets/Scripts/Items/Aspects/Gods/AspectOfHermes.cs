/*
 * Gives a character Hermes effects through the Aspect hooks. When a Player's weapon hits an enemy,
 * there is a chance of a phantom strike on a different random enemy within range. Spells get wing
 * particles when cast. Launches rolls for a spell launch, and IncreaseDashes grants one extra
 * dash. Tuning values are per-instance fields set in the constructor, while the icon lives in a
 * static shared with GetAspectIcon.
 */
using System.Collections.Generic;
using UnityEngine;

public class AspectOfHermes : Aspect
{
	// Icon for this aspect
	private static Texture2D s_aspectIcon;

	// Private Global Variables
	private int m_playerDashNumIncrease;
	/// <summary>
	/// Base chance for a phantom strike, before GetHitChanceIncrease is added.
	/// </summary>
	private float m_weaponChanceForPhantomAttack;
	/// <summary>
	/// Radius of the OverlapSphere used to find phantom strike targets.
	/// </summary>
	private float m_weaponPhantomAttackRange;
	/// <summary>
	/// At 1 the roll in Launches always passes, because Random.Range(0f, 1f) never returns more
	/// than 1.
	/// </summary>
	private float m_spellChanceToLaunch;

	// Constructor
	public AspectOfHermes()
	{
		// Set the name and type
		m_type = AspectType.ASPECT_Hermes;

		// Set this aspects icon
		if (s_aspectIcon != null)
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load("AspectIcons/aspect_hermes") as Texture2D;
			s_aspectIcon = m_icon;
		}

		// Set the global variables
		m_playerDashNumIncrease = 1;
		m_weaponChanceForPhantomAttack = 0.33f;
		m_weaponPhantomAttackRange = 50f;
		m_spellChanceToLaunch = 1f;
	}

	//---------------------------------------------------------------------------------
	// WEAPON EFFECTS
	//---------------------------------------------------------------------------------
	public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
		// If we hit an enemy and we roll the success chance
		if (a_hitCharacter != null && a_owner != null && a_owner is Player)
		{
			// The roll must be at most the base plus the bonus. With a bonus of 0.1, any roll up
			// to 0.43 triggers the strike.
			if (FactionManager.IsEnemy(a_owner, a_hitCharacter) && Random.Range(0f, 1f) <= m_weaponChanceForPhantomAttack + GetHitChanceIncrease(a_owner))
			{
				Player player = a_owner as Player;

				// Search for nearest enemy
				Vector3 center = player.CharacterMovement.Controller.bounds.center;
				// The search centers on the player's controller, not on the enemy that was hit, so
				// range is measured from the player.
				Collider[] hitColliders = Physics.OverlapSphere(center, m_weaponPhantomAttackRange);
				if (hitColliders.Length > 0)
				{
					List<Character> enemyInRange = new List<Character>();
					foreach (Collider col in hitColliders)
					{
						Character curChar = col.GetComponent<Character>();
						// Leaves out the enemy already hit, so the phantom strike lands elsewhere.
						// A Character found through more than one collider is listed once per
						// collider.
						if (curChar != null && curChar != a_hitCharacter)
						{
							// Make sure we are dealing damage only to enemies
							if (FactionManager.IsEnemy(a_owner, curChar))
							{
								enemyInRange.Add(curChar);
							}
						}
					}

					// Damage a random character
					if (enemyInRange.Count > 0)
					{
						Character randomChar = enemyInRange[Random.Range(0, enemyInRange.Count)];
						// The strike goes through the player's own MeleeDamage path.
						player.MeleeDamage(randomChar, 0, 1);
						// Damage has already been dealt; only the particle and sound are skipped
						// when the target has no movement or controller.
						if (randomChar.CharacterMovement != null && randomChar.CharacterMovement.Controller != null)
						{
							// The sword particle spawns 5 units left of the target's center.
							ParticleManager.SpawnHermesWeapon(randomChar.CharacterMovement.Controller.bounds.center + Vector3.left * 5f);
							SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HermesSword);
						}
					}

					// Delete the randomizer
					enemyInRange.Clear();
					enemyInRange = null;
				}
			}
		}
	}

	//---------------------------------------------------------------------------------
	// SPELL EFFECTS
	//---------------------------------------------------------------------------------
	public override void SpellCast(SpellMovement a_spellProjectle)
	{
		// Is there a spell?
		if (a_spellProjectle != null)
		{
			// Spawn wings
			ParticleManager.SpawnHermesWings(a_spellProjectle.gameObject, a_spellProjectle);
		}
	}

	public override bool Launches()
	{
		if (Random.Range(0f, 1f) <= m_spellChanceToLaunch)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HermesLaunch);
			return true;
		}

		return false;
	}

	//---------------------------------------------------------------------------------
	// PLAYER EFFECTS
	//---------------------------------------------------------------------------------
	public override int IncreaseDashes()
	{
		// Always returns the constructor's value of one extra dash for each instance.
		return m_playerDashNumIncrease;
	}

	//---------------------------------------------------------------------------------
	// INFORMATION
	//---------------------------------------------------------------------------------
	public override string GetAspectNameInfo()
	{
		return Localize.String("赫耳墨斯的赐福");
	}

	public override string GetAspectWeaponInfo()
	{
		return Localize.String("攻击也会对远处的敌人造成伤害");
	}

	public override string GetAspectSpellInfo()
	{
		return Localize.String("向错开的敌人施放法术");
	}

	public override string GetAspectPlayerInfo()
	{
		return Localize.String("赐予在空中额外的冲击力");
	}

	public override string GetAspectFlavorInfo()
	{
		return Localize.String("\"我为赫尔墨斯歌唱，他是永生的幸运使者之神！\"");
	}

	// Static Helper Getter
	public static Texture2D GetAspectIcon()
	{
		if (s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load("AspectIcons/aspect_hermes") as Texture2D;
		}

		return s_aspectIcon;
	}
}
