/*
 * Runs the boss's attack loop. Start plays the intro show-off, then StartAction picks an attack
 * and passes itself as the completion callback, so each finished attack starts the next. In debug
 * mode the show-off ends in DoNothing and no attacks follow. Random picks never repeat the
 * previous attack.
 */
using UnityEngine;

public class AI_SonOfGrunty : EnemyAI 
{
    public bool m_debugMode;

    SonOfGrunty m_sonOfGrunty;
    int m_lastAttack;
    int m_attackCount;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        m_sonOfGrunty = m_character as SonOfGrunty;
        m_lastAttack = -1;
        m_attackCount = 1;

        if (!m_debugMode)
        {
            m_sonOfGrunty.ShowOff(StartAction);
        }
        else
        {
            m_sonOfGrunty.ShowOff(DoNothing);
        }
    }

    public void StartAction()
    {
        int _nextAttack = Random.Range(0, 3);
        while (_nextAttack == m_lastAttack)
        {
            _nextAttack = Random.Range(0, 3);
        }

        // The counter starts at 1 and rises after every pick, so four random attacks run before it
        // reaches 5; the fifth is the fly charge, after which the counter is back at 1.
        if (m_attackCount >= 5)
        {
            _nextAttack = 3;
            m_attackCount = 0;
        }

        switch (_nextAttack)
        {
            case 0:
                m_lastAttack = 0;
                m_sonOfGrunty.Throw(StartAction);
                break;
            case 1:
                m_lastAttack = 1;
                m_sonOfGrunty.Spit(StartAction);
                break;
            case 2:
                m_lastAttack = 2;
                m_sonOfGrunty.BombingRun(StartAction);
                break;
            case 3:
                m_lastAttack = 3;
                m_attackCount = 0;
                m_sonOfGrunty.FlyCharge(StartAction);
                break;
        }

        ++m_attackCount;
    }

    public void DoNothing()
    {

    }
}
