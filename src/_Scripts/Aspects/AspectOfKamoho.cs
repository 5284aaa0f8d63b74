/*
 * Gives an instant kill on weakened non-boss enemies, spell trails that match the caster's facing,
 * a magnet angle for spells, and a compass effect on equip. It also reports that special rooms
 * should be shown. The instant kill is guarded by IsBeingEatenByShark, so a target already being
 * killed is skipped until it is destroyed 0.8 seconds later. The icon and both spell trail
 * textures are loaded once into static fields.
 */
using UnityEngine;
// 卡莫和的赐福
public class AspectOfKamoho : Aspect
{
    private static Texture2D s_aspectIcon;

    // Player related
    // 玩家相关
    private float m_weaponChanceToInstantKill;
    private float m_weaponMaxHealthToInstantKill;

    // Spell related
    // 法术相关
    private float m_spellMagnetAngle;
    /// <summary>
    /// These are public static and loaded only when null, so every instance shares the two
    /// textures.
    /// </summary>
    public static Texture2D m_spellTextureLeft;
    public static Texture2D m_spellTextureRight;

    public AspectOfKamoho()
    {
        m_type = AspectType.ASPECT_Kamoho;
        if (s_aspectIcon != null)
        {
            m_icon = s_aspectIcon;
        }
        else
        {
            m_icon = Resources.Load("AspectIcons/aspect_kamoho") as Texture2D;
            s_aspectIcon = m_icon;
        }

        m_weaponChanceToInstantKill = 0.2f;
        m_weaponMaxHealthToInstantKill = 0.35f;

        m_spellMagnetAngle = 30.0f;

        if (m_spellTextureLeft == null)
        {
            m_spellTextureLeft = Resources.Load("Particle/Textures/Kamoho/Kamoho_Spell") as Texture2D;
        }

        if (m_spellTextureRight == null)
        {
            m_spellTextureRight = Resources.Load("Particle/Textures/Kamoho/Kamoho_SpellFlipped") as Texture2D;
        }
    }

    public override void OnPlayerEquip(Character a_character)
    {
        if (a_character != null)
        {
            // The compass spawns at the character's x, at the top of its controller bounds, and at
            // z 0.
            ParticleManager.SpawnKamohoCompass(new Vector3(a_character.transform.position.x, a_character.CharacterMovement.Controller.bounds.max.y, 0.0f));
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KamohoBody);
        }
    }

    public override bool ShowLocationOfSpecialRooms()
    {
        return true;
    }

    public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
        if (a_hitCharacter != null && a_owner != null && FactionManager.IsEnemy(a_owner, a_hitCharacter) && !a_hitCharacter.IsBoss)
        {	    
            // All three conditions must hold: the roll, a health fraction at or below 0.35, and
            // the target not already marked. The float casts avoid integer division, so 30 of 100
            // health gives 0.3 and qualifies, while 40 of 100 gives 0.4 and does not.
            if (Random.Range(0.0f, 1.0f) <= m_weaponChanceToInstantKill + GetHitChanceIncrease(a_owner) &&
                (float)a_hitCharacter.CurrentHealth / (float)a_hitCharacter.GetTotalMaxHealth() <= m_weaponMaxHealthToInstantKill && !a_hitCharacter.IsBeingEatenByShark)
            {
                // The target is marked before the state change, so later hits during the 0.8
                // second delay fail the check above.
                a_hitCharacter.IsBeingEatenByShark = true;
                if (a_hitCharacter.CharacterMovement != null)
                {
                    a_hitCharacter.CharacterMovement.Rooted = true;
                }
                a_hitCharacter.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Death);
            
			    ParticleManager.SpawnKamohoKill(a_hitCharacter.AilmentParticleSpawnPoint.position);
			
			    // The object stays alive for 0.8 seconds after entering the death state, then is
			    // destroyed.
			    MonoBehaviour.Destroy(a_hitCharacter.gameObject, 0.8f);

                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KamohoSword);
            }
        }
	}

	public override void SpellCast(SpellMovement a_spellProjectle)
	{
		if (a_spellProjectle != null && a_spellProjectle.Caster != null)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_TimatSplash);
			// Left-facing casters get the left trail, and any other facing gets the right one.
			if (a_spellProjectle.Caster.Forward == Character.ForwardDirection.FORWARD_Left)
			{
				ParticleManager.SpawnLeftKamohoTrail(a_spellProjectle.gameObject, a_spellProjectle);
			}
			else
			{
				ParticleManager.SpawnRightKamohoTrail(a_spellProjectle.gameObject, a_spellProjectle);
			}
		}
	}

	public override float MagnetAngle()
	{
		return m_spellMagnetAngle;
	}

    public override string GetAspectNameInfo()
    {
        return Localize.String("卡莫和的赐福");
    }

    public override string GetAspectWeaponInfo()
    {
        return Localize.String("攻击能够立即杀死虚弱的敌人");
    }

    public override string GetAspectSpellInfo()
    {
        return Localize.String("法术探索附近的敌人");
    }

    public override string GetAspectPlayerInfo()
    {
        return Localize.String("授予专用房间地点");
    }

    public override string GetAspectFlavorInfo()
    {
        return Localize.String("\"我和我的亲人，和训练有素的飞行员卡莫和-阿里登上了我们的飞船\"");
    }

    public static Texture2D GetAspectIcon()
    {
        if (s_aspectIcon == null)
        {
            s_aspectIcon = Resources.Load("AspectIcons/aspect_kamoho") as Texture2D;
        }
        return s_aspectIcon;
    }
}
