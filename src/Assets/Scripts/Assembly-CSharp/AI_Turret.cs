/*
 * Drives a turret boss as a loop of random attacks. ShowOff's callback starts the first roll, and
 * every attack is handed a picker method as its callback, so the loop advances through those
 * callbacks. Exhaust spray hands off to StartActionNoExhaust and carpet bomb hands off to
 * StartActionNoCarpet, and each of those tables leaves out the attack just used. The turret mode,
 * its alternate flag and the level number set each roll's range, and a shared attack counter
 * decides when the mode-change slot really switches modes.
 */
using UnityEngine;

public class AI_Turret : EnemyAI 
{
    public bool m_debugMode;

    Turret m_turret;
    /// <summary>
    /// Counts attacks since the last mode change: flame wheel, carpet bomb and ricochet shots add
    /// one, exhaust spray adds nothing, and a mode change resets it to zero.
    /// </summary>
    int m_attackCount;

    public AI_Turret()
	{
	}
    
	protected override void Start () 
	{
        base.Start();

        m_turret = m_character as Turret;
        m_movement.CanRotateFreely = true;
        transform.rotation = Quaternion.LookRotation(Vector3.left);

        m_attackCount = 0;

        // In debug mode the intro still plays, but its callback is DoNothing, so no attack loop
        // starts.
        if (m_debugMode == false)
        {
            m_turret.ShowOff(StartAction);
        }
        else
        {
            m_turret.ShowOff(DoNothing);
        }
    }

    public void StartAction()
    {
        int attack;

        //Designers wanted a constant attack at first stage
        if (m_turret.Mode == Turret.TurretMode.MODE_RedFire)
        {
            attack = Random.Range(1, 6);
        }
        else
        {
            if (m_turret.m_altMode == true || m_gameManager.LevelNum >= 9)
            {
                attack = Random.Range(1, 5);
            }
            else
            {
                attack = Random.Range(0, 5);
            }
        }

        switch (attack)
        {
            case 0:
                m_turret.ExhaustSpray(StartActionNoExhaust);
                break;
            case 1:
                // Modes change only once more than two attacks have been counted. For example,
                // flame wheel, carpet bomb and a ricochet bring the count to 3, so the next roll
                // of 1 resets it and calls ChangeModes. Below that, the method calls itself to
                // roll again at once.
                if (m_attackCount > 2)
                {
                    m_attackCount = 0;
                    m_turret.ChangeModes(StartAction);
                }
                else
                {
                    StartAction();
                }
                break;
            case 2:
                m_turret.FlameWheel(StartAction);
                m_attackCount++;
                break;
            case 3:
                m_turret.CarpetBomb(Character.ForwardDirection.FORWARD_Left, StartActionNoCarpet);
                m_attackCount++;
                break;
            case 4:
                m_turret.RicochetShot(Character.ForwardDirection.FORWARD_Left, StartAction);
                m_attackCount++;
                break;
            case 5:
                m_turret.RicochetShot(Character.ForwardDirection.FORWARD_Right, StartAction);
                m_attackCount++;
                break;
            default:
                break;
        }
    }

    public void StartActionNoCarpet()
    {
        int attack; 

        //Designers wanted a constant attack at first stage - same attack rate as Haggis! - sounds perfect
        if (m_turret.Mode == Turret.TurretMode.MODE_RedFire )
        {
            attack = Random.Range(1, 5);
        }
        else
        {
            if (m_turret.m_altMode == true || m_gameManager.LevelNum >= 9)
            {
                attack = Random.Range(1, 4);
            }
            else
            {
                attack = Random.Range(0, 4);
            }
        }

        switch (attack)
        {
            case 0:
                m_turret.ExhaustSpray(StartActionNoExhaust);
                break;
            case 1:
                if (m_attackCount > 2)
                {
                    m_attackCount = 0;
                    m_turret.ChangeModes(StartAction);
                }
                else
                {
                    StartAction();
                }
                break;
            case 2:
                m_turret.FlameWheel(StartAction);
                m_attackCount++;
                break;
            case 3:
                m_turret.RicochetShot(Character.ForwardDirection.FORWARD_Left, StartAction);
                m_attackCount++;
                break;
            case 4:
                m_turret.RicochetShot(Character.ForwardDirection.FORWARD_Right, StartAction);
                m_attackCount++;
                break;
            default:
                break;
        }
    }

    //Auful.. this is a new hack for other turrets
    public void StartActionNoExhaust()
    {
        int attack;
        // This table starts with the mode-change check and has no exhaust spray. The roll ignores
        // the alternate flag and the level, and only red fire can reach the right-hand ricochet at
        // 4.
        if (m_turret.Mode == Turret.TurretMode.MODE_RedFire)
        {
            attack = Random.Range(0, 5);
            
        }
        else
        {
            attack = Random.Range(0, 4);
        }

        switch (attack)
        {
            case 0:
                if (m_attackCount > 2)
                {
                    m_attackCount = 0;
                    m_turret.ChangeModes(StartAction);
                }
                else
                {
                    StartAction();
                }
                break;
            case 1:
                m_turret.FlameWheel(StartAction);
                m_attackCount++;
                break;
            case 2:
                m_turret.CarpetBomb(Character.ForwardDirection.FORWARD_Left, StartActionNoCarpet);
                m_attackCount++;
                break;
            case 3:
                m_turret.RicochetShot(Character.ForwardDirection.FORWARD_Left, StartAction);
                m_attackCount++;
                break;
            case 4:
                m_turret.RicochetShot(Character.ForwardDirection.FORWARD_Right, StartAction);
                m_attackCount++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fires the carpet bomb to the right, then resumes the full attack table.
    /// </summary>
    public void CarpetBombBack()
    {
        m_turret.CarpetBomb(Character.ForwardDirection.FORWARD_Right, StartAction);
    }

    public override void OnTakeDamage(Character a_damageSource)
    {
        //turret cannot be hurt in early design
    }

    /// <summary>
    /// Empty callback that ends the chain in debug mode.
    /// </summary>
    public void DoNothing()
    {

    }
}
