/*
 * Drops a damaging hail storm around the caster when the breath is used: UseItem instantiates the
 * storm prefab above the caster and passes it the caster, lifetime, damage and size.
 */
using UnityEngine;

public class BreathOfTlaloc : Breath
{
    private const int STORM_DAMAGE = 25;
    private const float STORM_LIFETIME = 15.0f;

    private readonly Vector3 STORM_SIZE = new Vector3(24.0f, 14.0f, 2.0f);

    private static Texture2D s_icon = null;
    /// <summary>
    /// Loaded by the first constructor and shared by all instances; UseItem relies on it already
    /// being loaded.
    /// </summary>
    private static GameObject s_storm = null;

    public BreathOfTlaloc()
    {
        m_type = BreathType.BREATH_Tlaloc;
        if (s_storm == null)
        {
            s_storm = Resources.Load("AspectObjects/TlalocWeaponRain") as GameObject;
        }
    }

    public override string GetDescription()
    {
        // The duration is formatted into the text before localization, so the string that is
        // looked up already contains 15.
        return Localize.String(string.Format("大规模冰雹包围你，对敌人造成伤害，持续{0}秒", STORM_LIFETIME));
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            // Raised by half the storm height: 0.5 × 14 = 7 units above the caster.
            TlalocWeaponRain _storm = (Object.Instantiate(s_storm, a_character.transform.position + (Vector3.up * (0.5f * STORM_SIZE.y)), Quaternion.identity) as GameObject).GetComponent<TlalocWeaponRain>();
            _storm.Initialize(a_character, STORM_LIFETIME, STORM_DAMAGE, STORM_SIZE);
        }
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("使用：冰雹！");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathTlalocIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathTlalocIcon") as Texture2D;
        }
        return s_icon;
    }
}
