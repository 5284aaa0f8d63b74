/*
 * Spell subclass whose Awake only tags the instance as SPELL_GruntMage.
 */
using UnityEngine;

public class Spell_GruntMage : Spell {
    protected override void Awake() {
        base.Awake();

        m_spellType = SpellType.SPELL_GruntMage;
    }
}
