/*
 * Breath item that, for a Player user, starts the Berserk coroutine on the player's Eye of Balor
 * for fifteen seconds; other characters get no effect. The eye prefab and the icon are each loaded
 * from Resources once into static fields.
 */
using UnityEngine;

public class BreathOfBalor : Breath
{
	private const float EYE_LIFETIME = 15f;
	private static Texture2D s_icon;
	private static GameObject s_eyeOfBalor;
	
	public BreathOfBalor()
	{
		m_type = BreathType.BREATH_Balor;
		if(s_eyeOfBalor == null)
		{
			s_eyeOfBalor = Resources.Load<GameObject>("AspectObjects/EyeOfBalor");
		}
	}
	
	public override string GetDescription()
	{
		// The number is formatted into the text before localization, so the lookup string already
		// contains the lifetime.
		return Localize.String(string.Format("召唤巴洛之眼超敌人施法，持续{0}秒",EYE_LIFETIME));
	}
	
	public override void UseItem(Character a_character)
	{
		if(a_character != null && a_character is Player)
		{
			(a_character as Player).EyeOfBalor.GetComponent<EyeOfBalor>().StartCoroutine("Berserk", EYE_LIFETIME);
		}
	}
	
	public override string GetShortDescription()
	{
        return Localize.String("使用：召唤巴洛之眼");
	}
	
	public override Texture2D GetIcon()
	{
		if( s_icon == null )
        {
            s_icon = Resources.Load("BreathIcons/BreathBalorIcon") as Texture2D;
        }
		return s_icon;
	}
	
	public static Texture2D GetBreathIcon()
	{
		if( s_icon == null )
        {
            s_icon = Resources.Load("BreathIcons/BreathBalorIcon") as Texture2D;
        }
		return s_icon;
	}
}
