/*
 * Lets the shared boss AI use Hanuman's special move only when no Theseus grunt exists and a
 * countdown has run out: the first after 25 seconds, later ones at least 35 seconds apart.
 */
using UnityEngine;

public class AI_BossHanuman : AI_BossPlayer
{
	private const float CONSUME_TIME = 35f;

	private float m_consumeTimer = 0f;

	BossHanuman m_hanuman;

	protected override void Start()
	{
		base.Start();
		m_hanuman = m_character as BossHanuman;
		m_consumeTimer = 25f;
	}

	protected override void Update()
	{
		base.Update();

		m_consumeTimer -= Time.deltaTime;
	}

	protected override bool CheckDoSpecial()
	{
		if(!m_hanuman.HasTheseusFood && m_consumeTimer <= 0f)
		{
			m_consumeTimer = CONSUME_TIME;
			return true;
		}

		return false;
	}
}
