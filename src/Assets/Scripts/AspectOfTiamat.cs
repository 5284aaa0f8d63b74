/*
 * Defines the Tiamat aspect, which hooks three events. A dash through a staggered enemy launches
 * it upward, a cast may swap in the Tiamat spell, and a weapon hit on an enemy may spawn an allied
 * grunt that attacks the hit target. Tuning values are per instance and set in the constructor,
 * while the icon, spell prefab and wave textures are static and load once. CastTiamat is static
 * and only picks the trail effect for a spell projectile by its travel direction.
 */
using UnityEngine;
using System;

public class AspectOfTiamat : Aspect {
	public AspectOfTiamat() {
		m_type = Aspect.AspectType.ASPECT_Tiamat;
		if(s_aspectIcon != null) {
			m_icon = s_aspectIcon;
		} else {
			m_icon = Resources.Load("AspectIcons/aspect_tiamat") as Texture2D;
			s_aspectIcon = m_icon;
		}

		// Sets a launch force of 60 upward, a 25% chance per cast of the Tiamat spell, and a 5%
		// base chance per enemy hit of spawning a buddy.
		m_playerDashLaunchForce = 60.0f;
		m_spellChanceToSpawnTiamat = 0.25f;
		m_weaponChanceToSpawnBuddies = 0.05f;

		if(m_spellProjectile == null)
			m_spellProjectile = Resources.Load("CustomSpells/Spell_Tiamat") as GameObject;

		if(m_spellTextureLeft == null)
			m_spellTextureLeft = Resources.Load("Particle/Textures/Tiamat/TIAMAT_WavesFlipped") as Texture2D;

		if(m_spellTextureRight == null)
			m_spellTextureRight = Resources.Load("Particle/Textures/Tiamat/TIAMAT_Waves") as Texture2D;
	}

	public override void OnDashHit(Character a_dashingCharacter, Character a_hitCharacter) {
		if(a_dashingCharacter != null && a_hitCharacter != null) {
			if(FactionManager.IsEnemy(a_dashingCharacter, a_hitCharacter)) {
				// Only staggered enemies are launched. The hit deals zero damage, carries only the
				// upward force of 60, and records the dasher as the launcher.
				if(a_hitCharacter.IsStaggered) {
					a_hitCharacter.WasLaunched = true;
					a_hitCharacter.WasLaunchedBy = a_dashingCharacter;
					a_hitCharacter.TakeDamage(a_dashingCharacter, DamageType.DAMAGE_GenericAspect, 0, 0, Vector3.up * m_playerDashLaunchForce);
					ParticleManager.SpawnTiamatPlayerWave(a_hitCharacter.transform.position);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_TimatWave);
				}
			}
		}
	}

	public static void CastTiamat(SpellMovement a_spellProjectle) {
		if(a_spellProjectle != null && a_spellProjectle.Caster != null) {
			// A negative x takes the left trail; zero or positive x takes the right one.
			if(a_spellProjectle.Direction.x < 0.0f) {
				ParticleManager.SpawnLeftTiamatTrail(a_spellProjectle.gameObject, a_spellProjectle);
			} else {
				ParticleManager.SpawnRightTiamatTrail(a_spellProjectle.gameObject, a_spellProjectle);
			}
		}
	}

	public override Spell GetCustomSpell() {
		// The float Random.Range can return 1.0, so the roll lies in [0,1]. A roll of 0.2 gives
		// the Tiamat spell, while 0.3 falls back to the base spell.
		if(UnityEngine.Random.Range(0.0f, 1.0f) <= m_spellChanceToSpawnTiamat) {
			return GetTiamatSpell();
		} else {
			return base.GetCustomSpell();
		}
	}

	public static Spell GetTiamatSpell() {
		if(m_spellProjectile == null)
			m_spellProjectile = Resources.Load("CustomSpells/Spell_Tiamat") as GameObject;

		// Instantiating a component clones its whole GameObject and returns the copy's
		// Spell_Tiamat.
		Spell_Tiamat spellObject = GameObject.Instantiate(m_spellProjectile.GetComponent<Spell_Tiamat>()) as Spell_Tiamat;
		return spellObject;
	}

	public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage) {
		if(a_hitCharacter != null && a_owner != null) {
			if(FactionManager.IsEnemy(a_owner, a_hitCharacter)) {
				// The chance is the base plus the owner's hit-chance increase. With an increase of
				// 0.10, the roll must be at most 0.15.
				if(UnityEngine.Random.Range(0.0f, 1.0f) <= m_weaponChanceToSpawnBuddies + GetHitChanceIncrease(a_owner)) {
					EnemyAI enemyAI = SpawnBuddies(a_owner);
					// The spawned prefab may lack an EnemyAI, so the attack target is set only
					// when one is found.
					if(enemyAI != null) {
						enemyAI.SetAttackTarget(a_hitCharacter);
					}
				}
			}
		}
	}

	private EnemyAI SpawnBuddies(Character a_character) {
		string buddyLocation = string.Empty;
		// Each spawn picks the mage prefab or the plain shield grunt prefab with even odds, then
		// places it at the owner's position.
		if(DravalixMath.FiftyFifty()) {
			buddyLocation = "Characters/Enemies/ShieldGruntMageTiamat";
		} else {
			buddyLocation = "Characters/Enemies/ShieldGruntTiamat";
		}
		GameObject spawnedObj = GameObject.Instantiate(Resources.Load(buddyLocation) as GameObject, a_character.transform.position, Quaternion.identity) as GameObject;
		Enemy spawnedBuddy = spawnedObj.GetComponent<Enemy>();
		ParticleManager.SpawnItemPoofParticle(a_character.transform.position);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt, 0.12f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSnailBirth);
		// Copying the owner's faction puts the buddy on the owner's side, and the minimap icon
		// marks it as an ally.
		spawnedBuddy.DifficultyLevel = 8;
		spawnedBuddy.Faction = a_character.Faction;
		spawnedBuddy.MapIcon.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;
		return spawnedBuddy.GetComponent<EnemyAI>();
	}

	public override string GetAspectNameInfo() {
		return Localize.String("提亚马特的祝福");
	}

	public override string GetAspectWeaponInfo() {
		return Localize.String("攻击有几率召唤提亚马特的幼体为你战斗");
	}

	public override string GetAspectSpellInfo() {
		return Localize.String("法术有几率产生强力震荡波");
	}

	public override string GetAspectPlayerInfo() {
		return Localize.String("冲刺穿过动摇的敌人能将其击飞");
	}

	public override string GetAspectFlavorInfo() {
		return Localize.String("\"造物者提亚马特创造了天空和大地。\"");
	}
	
	public static Texture2D GetAspectIcon() {
		if(s_aspectIcon == null)
			s_aspectIcon = Resources.Load("AspectIcons/aspect_tiamat") as Texture2D;
		return s_aspectIcon;
	}
	
	private static Texture2D s_aspectIcon = null;

	private float m_playerDashLaunchForce;
	private float m_spellChanceToSpawnTiamat;
	private float m_weaponChanceToSpawnBuddies;
	private static GameObject m_spellProjectile = null;
	public static Texture2D m_spellTextureLeft;
	public static Texture2D m_spellTextureRight;
}
