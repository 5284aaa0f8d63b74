/*
 * Sets up a weapon attachment marked FIX_Pre that, on a weapon hit, may spawn 1 to 5 influence at
 * the hit character's ailment particle spawn point.
 */
using UnityEngine;

public class OfTheSadist : WeaponAttachment
{
	private const float CHANCE_TO_DROP_INFLUENCE = .04f;
	
	private const int LOW_RANGE = 1;
	private const int HIGH_RANGE = 5;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheSadist()
    {
        m_type = AttachmentType.ATTACHMENT_TheSadist;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(1, 1, 1, 1);
		m_outerColor = new Color(1f, 1f, 1f, 1);
		
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_sadist");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("虐待狂"); }
    public override string GetSuffix() { return Localize.String("虐待狂"); }
	public override string GetDescription() { return Localize.String("击中敌人获得星币"); }
	
	public override string GetShortDescription() { return Localize.String("你这怪物"); }
	
	public override void OnWeaponHit(Character a_source, Character a_hitCharacter) 
	{
		// Random.Range with float bounds can return both 0 and 1, so the roll passes about 4
		// percent of the time. A null target short-circuits before the roll.
		if (a_hitCharacter != null && Random.Range(0, 1.0f) <= CHANCE_TO_DROP_INFLUENCE)
		{
			// The int overload excludes its upper bound, hence HIGH_RANGE + 1 to give 1 through 5.
			LootManager.GetInfluence(a_hitCharacter.AilmentParticleSpawnPoint.position, Random.Range(LOW_RANGE, HIGH_RANGE + 1));
		}
	}
}
