/*
 * Breath item that, when used, attaches an AgniBreathEffect to the user so explosions go off
 * around it for six seconds. It also supplies its description text and a cached icon.
 */
using UnityEngine;

public class BreathOfAgni : Breath
{
    private const float EXPLOSION_DURATION = 6f;
    /// <summary>
    /// With a 0.1 s rate over 6 s this gives up to about 60 explosions, at most one per frame.
    /// </summary>
    private const float EXPLOSION_RATE = 0.1f;
    /// <summary>
    /// Passed as the scatter radius for explosion centres; each explosion's own hit radius is fixed
    /// inside AgniBreathEffect.
    /// </summary>
    private const float EXPLOSION_RADIUS = 25f;
    private static Texture2D s_icon;
	
	public BreathOfAgni()
	{
		m_type = BreathType.BREATH_Agni;  
	}
	
	public override string GetDescription()
	{
		return Localize.String("强力爆炸包围你，持续") + EXPLOSION_DURATION + Localize.String("秒");
	}
	
	public override void UseItem(Character a_character)
	{
		if(a_character != null)
		{
            AgniBreathEffect _effect = a_character.gameObject.AddComponent<AgniBreathEffect>();
            _effect.Initialize(a_character, EXPLOSION_DURATION, EXPLOSION_RATE, EXPLOSION_RADIUS);
		}
	}
	
	public override string GetShortDescription()
	{
        return Localize.String("使用：创造小型爆炸");
	}
	
	public override Texture2D GetIcon()
	{
		if( s_icon == null )
        {
            s_icon = Resources.Load("BreathIcons/BreathAgniIcon") as Texture2D;
        }
		return s_icon;
	}
	
	public static Texture2D GetBreathIcon()
	{
		if( s_icon == null )
		{
			s_icon = Resources.Load("BreathIcons/BreathAgniIcon") as Texture2D;
		}
		return s_icon;
	}
}
