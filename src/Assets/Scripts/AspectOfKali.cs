/*
 * Defines the Kali aspect, which answers three hooks from the aspect system: it saves its wearer
 * once from a lethal hit, adds a reversed melee swing with a swipe effect when a player swings,
 * and returns true from MirrorSpell. The icon and swipe textures load from Resources on first
 * construction and sit in static fields, so every instance shares them. A static flag gates the
 * save, and ResetPlayer clears it, so at most one save happens between resets across all Kali
 * instances.
 */
using UnityEngine;
using System;

public class AspectOfKali : Aspect {
	public AspectOfKali() {
		m_type = Aspect.AspectType.ASPECT_Kali;
		// Reuses the icon cached by an earlier instance or by GetAspectIcon, and loads it only
		// when neither has run.
		if(s_aspectIcon != null) {
			m_icon = s_aspectIcon;
		} else {
			m_icon = Resources.Load("AspectIcons/aspect_kali") as Texture2D;
			s_aspectIcon = m_icon;
		}

		// The swipe textures are static and public, so they load once here; the left one is the
		// flipped art.
		if(m_weaponTextureLeft == null)
			m_weaponTextureLeft = Resources.Load("Particle/Textures/Kali/Kali_SwipeFlipped") as Texture2D;

		if(m_weaponTextureRight == null)
			m_weaponTextureRight = Resources.Load("Particle/Textures/Kali/Kali_Swipe") as Texture2D;
	}

	public override void ResetPlayer() {
		s_savedLifeThisPass = false;
	}

	public override void PlayerHit(Character a_hitCharacter) {
		// This runs only after the hit has already taken health to zero or below. For example,
		// health 40 hit for 60 gives -20, which is then set to 300.
		if(a_hitCharacter != null && a_hitCharacter.CurrentHealth <= 0 && !s_savedLifeThisPass) {
			s_savedLifeThisPass = true;
			a_hitCharacter.CurrentHealth = Mathf.RoundToInt(300.0f);
			ParticleManager.SpawnKaliAvoidDeathParticle(a_hitCharacter.AilmentParticleSpawnPoint.position + Vector3.up * 9.0f);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KaliBody);
			// Unequipping after the save means this instance catches no later lethal hit.
			a_hitCharacter.UnequipPlayerAspect(this);
		}
	}

	public override void WeaponSwung(Character a_character) {
		// Only players get the extra swing, because the coroutines are started on the Player
		// component.
		if(a_character != null && a_character as Player != null) {
			Player.SwingMeleeParam param = new Player.SwingMeleeParam();
			// Maps the combo step to swingNum 0 to 4. States outside the combo leave swingNum as
			// the new param holds it.
			if(a_character.StateMachine.IsAirAttacking) {
				switch(a_character.StateMachine.CurrentState) {
					case CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne:
					param.swingNum = 0;
					break;
					case CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo:
					param.swingNum = 1;
					break;
					case CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree:
					param.swingNum = 2;
					break;
					case CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour:
					param.swingNum = 3;
					break;
					case CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive:
					param.swingNum = 4;
					break;
				}
				// The coroutine is started by name and resolved at run time, so renaming
				// SwingAirMelee or SwingMelee breaks this without a compile error.
				param.swingForward = -1;
				param.swungFromPlayer = false;
				(a_character as Player).StartCoroutine("SwingAirMelee", param);
			} else {
				switch(a_character.StateMachine.CurrentState) {
					case CharacterStateMachine.CharacterState.STATE_MeleeComboOne:
						param.swingNum = 0;
					break;
					case CharacterStateMachine.CharacterState.STATE_MeleeComboTwo:
						param.swingNum = 1;
					break;
					case CharacterStateMachine.CharacterState.STATE_MeleeComboThree:
						param.swingNum = 2;
					break;
					case CharacterStateMachine.CharacterState.STATE_MeleeComboFour:
						param.swingNum = 3;
					break;
					case CharacterStateMachine.CharacterState.STATE_MeleeComboFive:
						param.swingNum = 4;
					break;
				}
				param.swingForward = -1;
				param.swungFromPlayer = false;
				(a_character as Player).StartCoroutine("SwingMelee", param);
			}

			// The swipe appears on the side behind the character. Facing right spawns the left
			// effect 1.8 units left of and 3 above the controller's bounds center; facing left
			// mirrors this.
			if(a_character.Forward == Character.ForwardDirection.FORWARD_Right) {
				ParticleManager.SpawnKaliWeaponLeft(a_character.CharacterMovement.Controller.bounds.center + Vector3.left * 1.8f + Vector3.up * 3.0f, a_character.transform);
			} else {
				ParticleManager.SpawnKaliWeaponRight(a_character.CharacterMovement.Controller.bounds.center + Vector3.right * 1.8f + Vector3.up * 3.0f, a_character.transform);
			}
		}
	}

	public override bool MirrorSpell() {
		return true;
	}

	public override string GetAspectNameInfo() {
		return Localize.String("卡莉的赐福");
	}

	public override string GetAspectWeaponInfo() {
		return Localize.String("赐予幻肢，攻击身后的敌人");
	}

	public override string GetAspectSpellInfo() {
		return Localize.String("赐予在相反方向施放法术的机会");
	}

	public override string GetAspectPlayerInfo() {
		return Localize.String("卡莉会阻止一次简单的死亡");
	}

	public override string GetAspectFlavorInfo() {
		return Localize.String("\"当万物解体的时候，卡莉会吞没一切。\"");
	}
	/// <summary>
	/// Returns the icon without needing an instance, and fills the same static cache the
	/// constructor uses.
	/// </summary>
	public static Texture2D GetAspectIcon() {
		if(s_aspectIcon == null)
			s_aspectIcon = Resources.Load("AspectIcons/aspect_kali") as Texture2D;
		return s_aspectIcon;
	}
	
	private static Texture2D s_aspectIcon = null;

	private static bool s_savedLifeThisPass = false;

	public static Texture2D m_weaponTextureRight;
	public static Texture2D m_weaponTextureLeft;
}
