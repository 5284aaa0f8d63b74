/*
 * Fires a spell every three seconds, starting three seconds after Start, aimed at a random
 * direction down and to the left.
 */
using System;

using UnityEngine;

public class AI_AstralTear : EnemyAI
{

    protected override void Start()
    {
        base.Start();
        Invoke("Shoot", 3.0f);
    }

    private void Shoot()
    {
        m_character.CastSpell(new Vector3(UnityEngine.Random.Range(-1.0f, -0.07f), UnityEngine.Random.Range(-1.0f, -0.07f), 0.0f).normalized);
        Invoke("Shoot", 3.0f);
    }
}
