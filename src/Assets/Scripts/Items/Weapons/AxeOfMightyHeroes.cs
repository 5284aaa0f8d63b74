/*
 * Weapon that, while equipped, spawns an allied Enkidu at the player each time the level's module
 * changes and sets it to attack the first grunt-type enemy found in the current module.
 * EquipWeapon caches the GameManager and subscribes Level_ModuleChanged to the LevelManager event.
 * UnequipWeapon uses that cached manager to unsubscribe, so it must follow an EquipWeapon call.
 * GiveAttachment picks two distinct unlocked attachment types not already recorded as a used pair,
 * creates them by name and records the pair. The remaining methods supply the name, colour, icon
 * and proficiency text.
 */
using UnityEngine;

public class AxeOfMightyHeroes : Weapon
{
    /********************************/
    private static Texture2D s_weaponIcon = null;

    /// <summary>
    /// Enkidu prefab shared by all axes, loaded on the first module change.
    /// </summary>
    private static GameObject s_enkidu = null;

    /// <summary>
    /// Set by EquipWeapon and read by UnequipWeapon and the event handler.
    /// </summary>
    private GameManager m_gameManager = null;
    /********************************/
    public override void EquipWeapon(Character a_character, bool a_updatePersistentList = true)
    {
        base.EquipWeapon(a_character, a_updatePersistentList);

        // Found by tag on every equip, so the scene needs an object tagged GameManager that
        // carries that component.
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        m_gameManager.Level.ModuleChanged += new LevelManager.ModuleChangedEvent(Level_ModuleChanged);
    }
    /********************************/
    public override void UnequipWeapon()
    {
        base.UnequipWeapon();

        // A new delegate for the same method and instance compares equal, so this removes the
        // handler added in EquipWeapon.
        m_gameManager.Level.ModuleChanged -= new LevelManager.ModuleChangedEvent(Level_ModuleChanged);
    }
    /********************************/
    void Level_ModuleChanged()
    {
        if (s_enkidu == null)
        {
            s_enkidu = Resources.Load<GameObject>("Characters/Enemies/Enkidu");
        }

        // Spawns at the current position of the object tagged Player, not at the weapon's owner.
        Vector3 spawnPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
        Enemy enkidu = ((GameObject)Instantiate(s_enkidu, spawnPosition, Quaternion.identity)).GetComponent<Enemy>();
        // The tag, faction, minimap icon and difficulty turn the enemy prefab into a player ally
        // at difficulty 8.
        enkidu.tag = "CleanUp";
        enkidu.Faction = FactionManager.PlayerOneFaction;
        enkidu.MinimapIconObject.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;
        enkidu.DifficultyLevel = 8;

        // Targeting runs only when the spawned object has an EnemyAI; without one, Enkidu is
        // spawned with no target.
        if (enkidu.transform.GetComponent<EnemyAI>() != null)
        {
            Character enemy = null;
            if (m_gameManager.Level.CurrentModule.EnemyList != null)
            {
                // Picks the first non-null entry carrying a Grunt, GruntMage, Stalker or Brute
                // component. For [null, Brute, Grunt], the null is skipped and the Brute is
                // chosen. If nothing matches, enemy stays null and no target is set.
                for (int i = 0; i < m_gameManager.Level.CurrentModule.EnemyList.Count; i++)
                {
                    if (m_gameManager.Level.CurrentModule.EnemyList[i] != null)
                    {
                        if (m_gameManager.Level.CurrentModule.EnemyList[i].GetComponent<Grunt>() != null ||
                            m_gameManager.Level.CurrentModule.EnemyList[i].GetComponent<GruntMage>() != null ||
                            m_gameManager.Level.CurrentModule.EnemyList[i].GetComponent<Stalker>() != null ||
                            m_gameManager.Level.CurrentModule.EnemyList[i].GetComponent<Brute>() != null)
                        {
                            enemy = m_gameManager.Level.CurrentModule.EnemyList[i].GetComponent<Character>();
                            break;
                        }
                    }
                }

                if (enemy != null)
                {
                    enkidu.transform.GetComponent<EnemyAI>().SetAttackTarget(enemy);
                }
            }
        }
    }
    /********************************/
    protected override void GiveAttachment()
    {
        WeaponAttachment.AttachmentType firstType = WeaponAttachment.AttachmentType.ATTACHMENT_None;
        WeaponAttachment.AttachmentType secondType = WeaponAttachment.AttachmentType.ATTACHMENT_None;
        Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> attachmentPair = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();

        // Every enum value is a candidate, including None, Max and the unlockable markers, which
        // the loops below reject.
        WeaponAttachment.AttachmentType[] attachmentList = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		
        // Four nested do-while loops. The innermost redraws until neither pick is None or Max. The
        // next two redraw while the first or second pick lies between UnlockableStart and
        // UnlockableEnd inclusive. The outermost restarts everything until both picks are
        // unlocked, differ and form a pair not in WeaponTierThreeUsedAttachments, so it finishes
        // only when such a pair exists.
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
            // The class name comes from the enum name: ATTACHMENT_TheHermit drops its prefix and
            // becomes OfTheHermit. If no such type exists, GetType returns null and CreateInstance
            // throws, which the catch logs.
            System.Type firstAttachmentType = System.Type.GetType("Of" + firstType.ToString().Substring("ATTACHMENT_".Length));
            first = (WeaponAttachment)System.Activator.CreateInstance(firstAttachmentType);

            System.Type secondAttachmentType = System.Type.GetType("Of" + secondType.ToString().Substring("ATTACHMENT_".Length));
            second = (WeaponAttachment)System.Activator.CreateInstance(secondAttachmentType);

            // Reached only when both instances were created, so a pair whose creation failed is
            // not recorded.
            PersistentManager.AddPairToTierThreeUsedAttachments(attachmentPair);
        }
        catch
        {
            Debug.LogError("尝试打造武器附件 Not Exist: " + firstType);
        }

        // If either creation failed, nothing is added and this call leaves the weapon without
        // attachments.
        if (first != null && second != null)
        {
            // The integer Random.Range excludes its upper bound, giving 0 or 1 with even odds; one
            // attachment always gets FIX_Pre and the other FIX_Suf.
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
        // a_character is not used, so the text is the same for every owner.
        return "+ " + Localize.String("召唤苏美尔武士协助作战");    
    }
    /********************************/
    public override string GetWeaponName()
    {
        return Localize.String("威猛英雄之斧");
    }
    /********************************/
    public override Color GetWeaponColor()
    {
        return new Color(1.0f, 0.541f, 0.0f);
    }
    /********************************/
    public override Texture2D GetWeaponIcon()
    {
        // Loads the same resource as the static GetIcon but caches it in the inherited
        // per-instance field.
        if (m_weaponIcon == null)
        {
            m_weaponIcon = Resources.Load("WeaponIcons/CrescentMoon_Portrait_T4") as Texture2D;
        }
        return m_weaponIcon;
    }
    /********************************/
    public static Texture2D GetIcon()
    {
        if (s_weaponIcon == null)
        {
            s_weaponIcon = Resources.Load("WeaponIcons/CrescentMoon_Portrait_T4") as Texture2D;
        }
        return s_weaponIcon;
    }
    /********************************/

}
