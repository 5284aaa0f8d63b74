using System;

using UnityEngine;

/// <summary>
/// Base for weapon attachments; every query returns a default unless overridden. Most return 0 or
/// false, but PurchaseDiscount, DashSpeedModifier, DashTimeModifier and ManaRegenModifier return
/// 1.0, so an override of those that returns 0 does not match the base.
/// </summary>
public abstract class WeaponAttachment
{
    /// <summary>
    /// FIX_Max is a count marker: FIX_None 0, FIX_Pre 1, FIX_Suf 2, FIX_Max 3.
    /// </summary>
    public enum AttachmentFix
    {
        FIX_None = 0,
        FIX_Pre,
        FIX_Suf,

        FIX_Max
    }

    /// <summary>
    /// Values are implicit, so inserting or reordering a member renumbers every member after it.
    /// Currently ATTACHMENT_TheSwift is 1, ATTACHMENT_ThePackrat 42 and ATTACHMENT_Max 60.
    /// </summary>
    public enum AttachmentType
    {
        ATTACHMENT_None = 0,                                            //Blank Option
        ATTACHMENT_TheSwift,                                            //Movement Speed
        ATTACHMENT_TheDragoon,                                          //Fall Speed
        ATTACHMENT_Flight,                                              //Jump Height
        ATTACHMENT_Feathers,                                            //Gravity
        ATTACHMENT_Fencing,                                             //Parry
        ATTACHMENT_Focus,                                               //Overcharge on attack
        ATTACHMENT_Luck,                                                //Boosts luck at the cost of magnet and slow force
        ATTACHMENT_Magnetism,                                           //Boost magnet at the cost of slow force and luck
        ATTACHMENT_TheDwarf,                                            //Shrink the player
        ATTACHMENT_TheHaggler,                                          //Item discount
        ATTACHMENT_TheHarpy,                                            //2 Extra Jumps
        ATTACHMENT_TheNimble,                                           //Dash speed up, dash time down
        ATTACHMENT_TheResolute,                                         //Invulnerability time up
        ATTACHMENT_TheSadist,                                           //Unlimited keys
        ATTACHMENT_TheThief,                                            //One more dash
        ATTACHMENT_TheConduit,                                          //Mana regen increased
        ATTACHMENT_TheBlessed,                                          //Luck boosted for durationuration
        ATTACHMENT_TheUnwavering,                                       //Cancel invulnerable flinching
        ATTACHMENT_Evasion,                                             //Projectiles avoid you
        ATTACHMENT_TheHoarder,                                          //Every 100 diamonds gives a % damage boost
        ATTACHMENT_TheSlayer,                                           //Boss battle clear gives damage boost
        ATTACHMENT_TheHare,                                             //Dash resets melee attack combo
        ATTACHMENT_TheCartographer,                                     //Reveal the map forever
        ATTACHMENT_Disruption,                                          //Pierces shields
        ATTACHMENT_TheStrongArm,                                        //+25% Pot Damage Boost
        ATTACHMENT_TheOcean,                                            //+25% Spell Magnet Angle
        ATTACHMENT_TheMartyr,                                           //Damage boost from missing hp
        ATTACHMENT_TheSeeker,                                           //Melee Weapon Chest Find Boost
        ATTACHMENT_TheTaskmaster,                                       //Melee Quick Enemy Train Boost
        ATTACHMENT_TheWolf,                                             //Increase damage when attacking from behind
        ATTACHMENT_TheLeopard,                                          //Chance on kill to cast ca spell that damages an enemy near the killed enemy
        ATTACHMENT_Wrath,                                               //Damage boost when durationuration is low
        ATTACHMENT_TheBlacksmith,                                       //Armor up on kill
        ATTACHMENT_TheHealer,                                           //Potion drop rate up
        ATTACHMENT_TheScavenger,                                       //heart rate up
        ATTACHMENT_TheSavior,                                           //Grant armored heart if not currently equipped
        ATTACHMENT_TheMaster,                                    //Constant flat proficiency increase
        ATTACHMENT_TheNinja,                                     //Melee speed boost
        ATTACHMENT_TheAssassin,                                  //Instant stagger damage multiplier bonus
        ATTACHMENT_ThePupil,                                    //+1 Luck with treasure chest and +5seconds on enemy detection duration
        ATTACHMENT_TheJailor,                                    //+25% key drop rate, +5 seconds on enemy detection duration
        ATTACHMENT_ThePackrat,                                    // +1 luck, + 25% key drop rate

        /// <summary>
        /// Marker, not an attachment. ATTACHMENT_UnlockableStart is 43 and ATTACHMENT_UnlockableEnd
        /// is 59, so the 15 members between them hold 44 to 58.
        /// </summary>
        ATTACHMENT_UnlockableStart,                                   

        ATTACHMENT_TheBrave,                                     //+5 max health
        ATTACHMENT_TheHeadstrong,                                //+10 max health
        ATTACHMENT_TheIrreverent,                                //-300% health
        ATTACHMENT_TheManiac,                                    //-30 damage dealt
        ATTACHMENT_Brilliance,                                   //+1 on every influence
        ATTACHMENT_TheGreedy,                                    //+30% more from all influence
        ATTACHMENT_TheDivine,                                    //Mana Restoration on kill
        ATTACHMENT_Grunty,                                    //Extra Charges to Armored Heart
        ATTACHMENT_TheMaw,                                    //Boost to mana every second
        ATTACHMENT_TheBurrower,                                    // Bonus Damage on Pots, with no weapon proficiency and no spell challenge
        ATTACHMENT_TheSisters,                                    // Primary Spell gives double mana and secondary spell can be cast without the proper combo
        ATTACHMENT_TheAutomaton,                                    // Melee ends spell lock-out
        ATTACHMENT_TheAlchemist,                                    //Status Ailments don't wear off as quickly, status ailemnts last an extra 3 seconds
        ATTACHMENT_TheHermit,                                    // attacks restore mana, special attacks do not
        ATTACHMENT_Humbaba,                                 // Attacks on mini-enemies restore mana, spells do not

        /// <summary>
        /// Closing marker for the block opened by ATTACHMENT_UnlockableStart; a member added above
        /// this line falls inside that block.
        /// </summary>
        ATTACHMENT_UnlockableEnd,

        ATTACHMENT_Max
    }

    /// <summary>
    /// Resources.Load path relative to a Resources folder. The icon name is appended directly after
    /// the trailing underscore, with no separator added.
    /// </summary>
    protected const string ICON_PATH = "SpiritIcons/spirit_";

    protected AttachmentType    m_type;
    protected AttachmentFix     m_fix;

    protected Color             m_innerColor;
    protected Color             m_outerColor;

    protected Texture2D         m_spiritIcon;

    public AttachmentType Type      { get { return m_type; } }
    /// <summary>
    /// Fix can be set from outside, while Type has no setter and comes only from m_type.
    /// </summary>
    public AttachmentFix Fix        { get { return m_fix; } set { m_fix = value; } }

    public Color InnerColor         { get { return m_innerColor; } }
    public Color OuterColor         { get { return m_outerColor; } }

    public WeaponAttachment()
    {
        // Type stays ATTACHMENT_None unless a subclass assigns m_type.
        m_type = AttachmentType.ATTACHMENT_None;
        m_fix = AttachmentFix.FIX_None;
        
        m_innerColor = Color.white;
        m_outerColor = Color.white;
    }

    public virtual Texture2D GetSpiritIcon()
    {
        // Loaded once and cached. If the load finds nothing, or something that is not a Texture2D,
        // the field stays null and every call tries again.
        if( m_spiritIcon == null )
        {
            m_spiritIcon = Resources.Load( ICON_PATH + "default" ) as Texture2D;    
        }

        return m_spiritIcon;   
    }

    /// <summary>
    /// Returns the name of this attachment's prefix.
    /// </summary>
    /// <returns>The prefix.</returns>
    public virtual string GetPrefix()
    {
        // Fallback text built from the enum name, so an attachment without an override still shows
        // its type name.
        return m_type.ToString() + "需要前缀";
    }

    /// <summary>
    /// Returns the name of this attachment's suffix.
    /// </summary>
    /// <returns>The suffix.</returns>
    public virtual string GetSuffix()
    {
        // Starts with a space, unlike the prefix fallback.
        return " " + m_type.ToString() + "需要后缀";
    }

    public virtual string GetDescription()
    {
        return m_type.ToString() + "没有描述";
    }

    public virtual string GetShortDescription()
    {
        return m_type.ToString() + "没有简短描述";
    }

    public virtual float MovementModifier()
    {
        return 0.0f;    
    }

    public virtual float JumpModifier()
    {
        return 0.0f;   
    }

    public virtual int AdditionalJumps()
    {
        return 0;    
    }

    public virtual float GravityModifier()
    {
        return 0.0f;    
    }

    public virtual float ParryWindowModifier()
    {
        return 0.0f;    
    }

    /// <summary>
    /// Event hooks such as this are empty in the base, so a subclass overrides only the events it
    /// reacts to.
    /// </summary>
    public virtual void OnWeaponHit( Character a_source, Character a_hitCharacter )
    {
               
    }

    public virtual float PurchaseDiscount()
    {
        return 1.0f;
    }

    public virtual float DashSpeedModifier()
    {
        return 1.0f;    
    }

    public virtual float DashTimeModifier()
    {
        return 1.0f;    
    }

    public virtual bool InfiniteKeys()
    {
        return false;    
    }

    public virtual bool ShrinkPlayer()
    {
        return false;    
    }

    public virtual int MagnetModifier()
    {
        return 0;    
    }

    public virtual float InvulnerableTimeModifier()
    {
        return 0.0f;    
    }

    public virtual float ManaRegenModifier()
    {
        return 1.0f;    
    }

    public virtual int AdditionalDashes()
    {
        return 0;    
    }

    public virtual int LuckIncrease()
    {
        return 0;    
    }

    public virtual int ManaRestoration()
    {
        return 0;    
    }

    public virtual float OnHitIncrease()
    {
        return 0.0f;    
    }

    public virtual bool RemoveInvulnerableFlinch()
    {
        return false;    
    }

    public virtual bool EvadeProjectiles()
    {
        return false;    
    }

    public virtual float HoardingBoost()
    {
        return 0.0f;   
    }

    public virtual float BossDamageBoost()
    {
        return 0.0f;   
    }

    public virtual bool RevealMap()
    {
        return false;    
    }

    public virtual bool PiercesShields()
    {
        return false;    
    }

    public virtual float PotDamageBoost()
    {
        return 0.0f;    
    }

    public virtual float SpellMagnetAngle()
    {
        return 0.0f;    
    }

    /// <summary>
    /// The base ignores a_currentMana and adds nothing.
    /// </summary>
    public virtual int GetManaDamageBoost( int a_currentMana )
    {
        return 0;    
    }

    public virtual void OnDamaged( Character a_character, int a_damageAmount, Vector3 a_position )
    {
       
    }

    public virtual void OnSpellHit( Character a_source, Character a_hitCharacter )
    {
        
    }
    
    public virtual float AspectDamageBuff()
    {
        return 0.0f;    
    }
    
    public virtual float ChanceToTurnArmored()
    {
        return 0.0f;    
    }
    
    public virtual float HeartRateBuff()
    {
        return 0.0f;    
    }
    
    public virtual float PotDropRateBuff()
    {
        return 0.0f;    
    }

    public virtual bool GrantsArmoredHeart()
    {
        return false;    
    }

    public virtual float ProficiencyBonus()
    {
        return 0.0f;    
    }

    public virtual float MeleeSpeedBuff()
    {
        return 0.0f;
    }

    public virtual float DamageBoostFromBehind()
    {
        return 0.0f;    
    }

    public virtual void OnPickupStatBoost( Character a_character )
    {
       
    }

    public virtual void OnPickupKey( Character a_character )
    {
       
    }

    public virtual void OnUnlock( Character a_character )
    {
       
    }

    public virtual void OnBossClear( Character a_character )
    {
       
    }

    public virtual float StaggerBonusDamage()
    {
        return 0.0f;    
    }

    public virtual int GetDamageBoost( Character a_source )
    {
        return 0;    
    }

    public virtual int GetSpellDamageBoost( Character a_source )
    {
        return 0;    
    }

    /// <summary>
    /// Overrides change the pickup amount in place through ref; the base leaves it unchanged.
    /// </summary>
    public virtual void OnInfluencePickup( ref int a_amount ) 
    {
       
    }

    public virtual bool GiveWeaponProficiency()
    {
        return false;
    }

    public virtual void OnDashHit( Character a_source, Character a_target )
    {
       
    }

    public virtual bool ArmorUp()
    {
        return false;    
    }
}
