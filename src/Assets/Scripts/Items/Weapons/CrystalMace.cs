/*
 * Weapon that lowers positive incoming damage by a flat 25, with a floor of 25, and rolls two
 * random attachments. GiveAttachment uses the same four-loop draw, creation by type name and
 * used-pair record as the other weapons here. OnDamaged changes the damage value in place through
 * its ref parameter.
 */
using UnityEngine;

public class CrystalMace : Weapon
{
    /********************************/
	private static Texture2D s_weaponIcon = null;
    /********************************/
    protected override void GiveAttachment ()
    {
		WeaponAttachment.AttachmentType firstType = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType secondType = WeaponAttachment.AttachmentType.ATTACHMENT_None;
        Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> attachmentPair = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();
		
		// Candidates include None, Max and the unlockable range markers, all rejected below.
		WeaponAttachment.AttachmentType[] attachmentList = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		
        // The loops rerun until both picks are valid, outside UnlockableStart..UnlockableEnd,
        // unlocked, different from each other and not already recorded as a used pair. A draw that
        // fails the outer test restarts the inner loops too.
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
            // The type name is Of plus the enum name without ATTACHMENT_, so ATTACHMENT_Humbaba
            // gives OfHumbaba. A missing type makes CreateInstance throw and lands in the catch.
            System.Type firstAttachmentType = System.Type.GetType("Of" + firstType.ToString().Substring("ATTACHMENT_".Length));
            first = (WeaponAttachment)System.Activator.CreateInstance(firstAttachmentType);

            System.Type secondAttachmentType = System.Type.GetType("Of" + secondType.ToString().Substring("ATTACHMENT_".Length));
            second = (WeaponAttachment)System.Activator.CreateInstance(secondAttachmentType);

            PersistentManager.AddPairToTierThreeUsedAttachments(attachmentPair);
        }
        catch
        {
            // Only firstType is logged, even when the second creation is the one that threw.
            Debug.LogError("尝试打造武器附件 Not Exist: " + firstType);
        }

        // Attachments are added only as a pair; if creation threw, the used-pair record was
        // skipped as well.
        if (first != null && second != null)
        {
            // 0 or 1 with equal odds decides which attachment takes FIX_Pre and which takes
            // FIX_Suf.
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
        // a_character is ignored.
        return "+ " + Localize.String("由于四分之一格生命所受伤害减少");        
    }
    /********************************/
    public override string GetWeaponName()
    {
        return Localize.String("水晶钉锤");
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
            m_weaponIcon = Resources.Load("WeaponIcons/CrystalMace_Portrait_T4") as Texture2D;
        }
        return m_weaponIcon;
    }
    /********************************/
    public static Texture2D GetIcon()
    {
        if (s_weaponIcon == null)
        {
            s_weaponIcon = Resources.Load("WeaponIcons/CrystalMace_Portrait_T4") as Texture2D;
        }
        return s_weaponIcon;
    }    
    /********************************/
    public override void OnDamaged(ref int a_damageAmount)
    {
        // Zero and negative amounts pass through unchanged.
        if (a_damageAmount > 0)
        {
            // Subtracts 25 but never goes below 25: 100 becomes 75, 50 becomes 25, and 10 also
            // becomes 25 because Max(25, -15) is 25.
            a_damageAmount = Mathf.Max(25, a_damageAmount - 25);
        }
    }
    /********************************/
}
