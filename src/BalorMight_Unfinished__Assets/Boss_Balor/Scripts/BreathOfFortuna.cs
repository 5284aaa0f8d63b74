/*
 * Applies a random other breath when used. UseItem draws enum values until it gets one that is not
 * Fortuna, None or Max. It then builds the matching class by name, creates it and passes the
 * character to that breath's UseItem. The icon is loaded once into a static field that the
 * instance and static getters share.
 */
using UnityEngine;
using System;
/// <summary>
/// 幸运的呼吸效果。
/// </summary>
public class BreathOfFortuna : Breath
{
    /// <summary>
    /// Shared by GetIcon and GetBreathIcon, so whichever runs first loads the texture for both.
    /// </summary>
    private static Texture2D s_icon;

    public BreathOfFortuna()
    {
        m_type = BreathType.BREATH_Fortuna;
    }

    public override string GetDescription()
    {
        return Localize.String("???");
    }

    /// <summary>
    /// 使用呼吸。
    /// </summary>
    /// <param name="a_character">角色。</param>
    public override void UseItem(Character a_character)
    {
        // A null character makes the breath do nothing.
        if (a_character != null)
        {
            // 从呼吸类型中随机抽取呼吸类型。
            BreathType nextBreath = BreathType.BREATH_None;
            BreathType[] types = Enum.GetValues(typeof(BreathType)) as BreathType[];
            do
            {
                // Random.Range with int arguments excludes the upper bound, so every index of the
                // array can be drawn.
                nextBreath = types[UnityEngine.Random.Range(0, types.Length)];
            }
            while (nextBreath == BreathType.BREATH_Fortuna || nextBreath == BreathType.BREATH_None || nextBreath == BreathType.BREATH_Max);

            // 加载并保存类型。
            try
            {
                // Strips the "BREATH_" prefix from the enum name and prefixes "BreathOf". For
                // example, BREATH_X becomes the class name BreathOfX.
                Type breathType = System.Type.GetType("BreathOf" + 
                    nextBreath.ToString().Substring("BREATH_".Length));
                // If no such class exists, GetType returns null and CreateInstance throws. The
                // catch below then logs the drawn value instead of applying a breath.
                Breath breath = Activator.CreateInstance(breathType) as Breath;
                breath.UseItem(a_character);
                breath = null;
            }
            catch
            {
                Debug.LogError("试图创建BreathOfFortuna T的吐息hat Does Not Exist " + nextBreath);
            }
        }
    }

    /// <summary>
    /// 获取短描述。
    /// </summary>
    /// <returns>描述。</returns>
    public override string GetShortDescription()
    {
        return Localize.String("使用: ???");
    }

    /// <summary>
    /// 返回图标。
    /// </summary>
    /// <returns>图标。</returns>
    public override Texture2D GetIcon()
    {
        // Loaded on first request only. Later calls return the cached texture.
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathFortunaIcon") as Texture2D;
        }

        return s_icon;
    }

    /// <summary>
    /// 返回图标。
    /// </summary>
    /// <returns>图标。</returns>
    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathFortunaIcon") as Texture2D;
        }

        return s_icon;
    }
}
