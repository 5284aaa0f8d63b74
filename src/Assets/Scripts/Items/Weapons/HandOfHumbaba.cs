/*
 * Weapon that adds a HumbabaChillEffect while equipped and gives weapon hits a 15% chance of an
 * ice burst that damages other nearby enemies. EquipWeapon adds the effect to this weapon's
 * GameObject and initializes it, and UnequipWeapon destroys a child called EffectChild.
 * GiveAttachment follows the same random two-attachment draw as the other weapons here. WeaponHit
 * runs the burst roll on each hit it receives.
 */
using UnityEngine;

public class HandOfHumbaba : Weapon
{
    /********************************/
    private const float CHANCE_TO_EXPLODE = 0.15f;
    /// <summary>
    /// World-space radius of the OverlapSphere around the hit character's centre.
    /// </summary>
    private const float EXPLOSION_RADIUS = 10.0f;
    /// <summary>
    /// Damage passed to TakeDamage for each character caught in the burst.
    /// </summary>
    private const int EXPLOSION_DAMAGE = 150;
    
    private static Texture2D s_weaponIcon;
    /********************************/
    public override void EquipWeapon(Character a_character, bool a_updatePersistentList = true)
    {
        // Always passes true to the base, whatever the caller gave for a_updatePersistentList.
        base.EquipWeapon(a_character, true);

        // The effect component lives on the weapon's GameObject and is initialized with the
        // wearer.
        HumbabaChillEffect effect = gameObject.AddComponent<HumbabaChillEffect>();
        effect.Initialize(a_character);
    }
    /********************************/
    public override void UnequipWeapon()
    {
        base.UnequipWeapon();

        // Expects a child named EffectChild under this weapon's transform and destroys its
        // GameObject.
        Destroy(transform.FindChild("EffectChild").gameObject);
    }
    /********************************/
    protected override void GiveAttachment()
    {
        WeaponAttachment.AttachmentType firstType = WeaponAttachment.AttachmentType.ATTACHMENT_None;
        WeaponAttachment.AttachmentType secondType = WeaponAttachment.AttachmentType.ATTACHMENT_None;
        Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> attachmentPair = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();

        // Every enum value is a candidate; the loops below discard None, Max and the unlockable
        // range.
        WeaponAttachment.AttachmentType[] attachmentList = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		
        // Redraws until both picks are valid, outside UnlockableStart..UnlockableEnd inclusive,
        // unlocked, distinct and not an already used pair; it ends only when such a pair exists.
        do
        {
		do
		{
			do
			{
				do
				{
					firstType = attachmentList[Random.Range(0, attachmentList.Length)];
					secondType = attachmentList[Random.Range(0, attachmentList.Length)];
                    attachmentPair.First = firstType;
                    attachmentPair.Second = secondType;
				}
				while (firstType == WeaponAttachment.AttachmentType.ATTACHMENT_None || secondType == WeaponAttachment.AttachmentType.ATTACHMENT_None || firstType == WeaponAttachment.AttachmentType.ATTACHMENT_Max || secondType == WeaponAttachment.AttachmentType.ATTACHMENT_Max);
			}
			while (firstType >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && firstType <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd);
		}
		while (secondType >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && secondType <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd);
        }
        while (!PersistentManager.GetSpiritUnlocked(firstType) || !PersistentManager.GetSpiritUnlocked(secondType) || firstType == secondType || PersistentManager.WeaponTierThreeUsedAttachments.Contains(attachmentPair));

        WeaponAttachment first = null, second = null;
        try
        {
            // Builds the class name by swapping the ATTACHMENT_ prefix for Of. An unknown name
            // gives a null type, so CreateInstance throws and the catch logs the error.
            System.Type firstAttachmentType = System.Type.GetType("Of" + firstType.ToString().Substring("ATTACHMENT_".Length));
            first = (WeaponAttachment)System.Activator.CreateInstance(firstAttachmentType);

            System.Type secondAttachmentType = System.Type.GetType("Of" + secondType.ToString().Substring("ATTACHMENT_".Length));
            second = (WeaponAttachment)System.Activator.CreateInstance(secondAttachmentType);

            // Recorded only after both instances exist, so later draws that check this list reject
            // the same pair.
            PersistentManager.AddPairToTierThreeUsedAttachments(attachmentPair);
        }
        catch
        {
            Debug.LogError("尝试打造武器附件 Not Exist: " + firstType);
        }

        // Attachments are added only in pairs.
        if (first != null && second != null)
        {
            // 0 or 1 with equal odds; one attachment always gets FIX_Pre and the other FIX_Suf.
            if (Random.Range(0, 2) == 0)
            {
                first.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
                second.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
            }
            else
            {
                first.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
                second.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
            }

            m_attachments.Add(first);
            m_attachments.Add(second);
        }
    }
    /********************************/
    public override string GetWeaponProficiency(Character a_character)
    {
        // Two lines joined by a newline, each starting with a plus; a_character is unused.
        return "+ " + Localize.String("减缓周围所有敌人") + "\n+ " + Localize.String("武器打击有一定几率的冰爆效果");        
    }
    /********************************/
    public override string GetWeaponName()
    {
        return Localize.String("洪巴巴之手");
    }
    /********************************/
    public override Color GetWeaponColor()
    {
        return new Color(1.0f, 0.541f, 0.0f);
    }
    /********************************/
    public override Texture2D GetWeaponIcon()
    {
        if (m_weaponIcon == null)
        {
            m_weaponIcon = Resources.Load("WeaponIcons/AscendantsHand_Portrait_T4") as Texture2D;
        }
        return m_weaponIcon;
    }
    /********************************/
    public override void WeaponHit(Character a_owner, Character a_hitCharacter)
    {
        // The hit character's faction is not checked here; only the splash targets are filtered
        // with FactionManager.IsEnemy.
        if (a_owner != null && a_hitCharacter != null)
        {
            // A float roll of 0.15 or below triggers, about three hits in twenty.
            if (Random.Range(0.0f, 1.0f) <= CHANCE_TO_EXPLODE)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiSword);
                
                // The centre of the hit character's collider bounds serves as both the particle
                // position and the sphere centre.
                Vector3 hitPosition = a_hitCharacter.collider.bounds.center;
                
                ParticleManager.SpawnSkadiUnfreezeParticle(hitPosition, null);
                
                // 1 << Layer.Enemies builds a mask holding only that layer's bit, so colliders on
                // other layers are ignored.
                Collider[] hitColliders = Physics.OverlapSphere(hitPosition, EXPLOSION_RADIUS, 1 << Layer.Enemies);                
                foreach (Collider col in hitColliders)
                {
                    Character character = col.GetComponent<Character>();
                    // Skips colliders without a Character, the directly hit character, and anyone
                    // not hostile to the owner.
                    if (character != null && 
                        character != a_hitCharacter &&
                        FactionManager.IsEnemy(a_owner, character))
                    {
                        // Deals 150 damage as DAMAGE_IceExplosion to each remaining target, with
                        // the other arguments fixed.
                        character.TakeDamage(a_owner,
                            DamageType.DAMAGE_IceExplosion,
                            EXPLOSION_DAMAGE,
                            0,
                            Vector3.zero,
                            0.25f,
                            true,
                            true);
                    }
                }
            }
        }
    }
    /********************************/
    public static Texture2D GetIcon()
    {
        // Static access to the same portrait resource that GetWeaponIcon loads, cached separately.
        if (s_weaponIcon == null)
        {
            s_weaponIcon = Resources.Load("WeaponIcons/AscendantsHand_Portrait_T4") as Texture2D;
        }
        return s_weaponIcon;
    }
    
    /********************************/
}
