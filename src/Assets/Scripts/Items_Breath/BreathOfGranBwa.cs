/*
 * Breath item that heals its user, spawning a health-boost particle and playing a sound before
 * adjusting health. Its icon is loaded once from Resources and shared through a static field by
 * both the instance and the static getter.
 */
using UnityEngine;

public class BreathOfGranBwa : Breath
{
	private const int HEARTS_HEALED = 4;
	private static Texture2D s_icon;
	
	public BreathOfGranBwa()
	{
		m_type = BreathType.BREATH_GranBwa;  
	}
	
	public override string GetDescription()
	{
		return Localize.String("治疗") + HEARTS_HEALED + Localize.String("心。");
	}
	
	public override void UseItem(Character a_character)
	{
		if(a_character != null)
		{
            // Players get the particle at their left hand; any other character gets it at its
            // transform position.
            Vector3 _spawnPosition = Vector3.zero;
		    if(a_character is Player)
            {
                _spawnPosition = (a_character as Player).m_leftHand.position;
            }
            else
            {
                _spawnPosition = a_character.transform.position;
            }
            ParticleManager.SpawnGranBwaHealthBoost(_spawnPosition);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GranBwaBody);
			// Health is adjusted in units of 100 per heart, so 4 hearts adds 400.
			a_character.AdjustHealth(HEARTS_HEALED * 100);
		}
	}
	
	public override string GetShortDescription()
	{
        return Localize.String("使用：恢复生命");
	}
	
	public override Texture2D GetIcon()
	{
		if( s_icon == null )
        {
            s_icon = Resources.Load("BreathIcons/BreathGranBwaIcon") as Texture2D;
        }
		return s_icon;
	}
	
	public static Texture2D GetBreathIcon()
	{
		if( s_icon == null )
        {
            s_icon = Resources.Load("BreathIcons/BreathGranBwaIcon") as Texture2D;
        }
		return s_icon;
	}
}
