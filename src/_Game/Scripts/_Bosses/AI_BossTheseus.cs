/*
 * Decides when the Theseus boss AI may use its special move, based on health, food state and a
 * countdown.
 */
using UnityEngine;

public class AI_BossTheseus : AI_BossPlayer
{
    const float CONSUME_TIME = 32f;

    float m_consumeTimer;
    BossTheseus m_theseus;

    protected override void Start()
    {
        base.Start();
        m_theseus = m_character as BossTheseus;
        m_consumeTimer = 15f;
    }

    protected override void Update()
    {
        base.Update();

        m_consumeTimer -= Time.deltaTime;
    }

    protected override bool CheckDoSpecial()
    {
        // At 80% health or above there is no special; for example, 85 of 100 gives 0.85 and
        // returns false. The timer re-arms to CONSUME_TIME only when the special is granted.
        if ((float)m_character.CurrentHealth / (float)m_character.MaxHealth > 0.8f)
            return false;

        if (!m_theseus.HasFood && m_consumeTimer <= 0f)
        {
            m_consumeTimer = CONSUME_TIME;
            return true;
        }

        return false;
    }
}
