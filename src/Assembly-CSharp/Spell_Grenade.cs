/*
 * Defines the grenade spell: Awake sets its type and scroll texture, and the text getters return
 * localized strings. Two getters load the same portrait, one caching it per instance and one
 * caching it for the whole class.
 */
using UnityEngine;

public class Spell_Grenade : Spell {
    private static Texture2D s_spellIcon = null;

    protected override void Awake() {
        base.Awake();

        m_spellType = SpellType.SPELL_Grenade;
        m_material.SetTexture("_MainTex", Resources.Load("SpellIcons/ScrollTextures/RANGE_Grenade_Scroll") as Texture2D);
    }

    public override string GetSpellDescription() {
        return Localize.String("发射接触时区域爆炸的投弹");
    }

    public override string GetSpellFlavorText() {
        return Localize.String("一个聪明的人会反对榴弹但是只有傻子才会支持。");
    }

    public override string GetSpellName() {
        return Localize.String("精神榴弹");
    }

    public override Texture2D GetSpellIcon() {
        if (m_spellIcon == null) {
            m_spellIcon = Resources.Load("SpellIcons/Grenade_Portrait") as Texture2D;
        }
        return m_spellIcon;
    }

    /// <summary>
    /// This static cache is shared by all instances, unlike GetSpellIcon's per-instance one, and it
    /// hides any static GetIcon on Spell.
    /// </summary>
    public static new Texture2D GetIcon() {
        if (s_spellIcon == null) {
            s_spellIcon = Resources.Load("SpellIcons/Grenade_Portrait") as Texture2D;
        }
        return s_spellIcon;
    }
}
