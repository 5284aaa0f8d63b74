/*
 * Spell subclass whose Awake only tags the instance as SPELL_HumbabaShard.
 */
using UnityEngine;

public class Spell_HumbabaShard : Spell {
    protected override void Awake() {
        base.Awake();

        m_spellType = SpellType.SPELL_HumbabaShard;
    }
}
