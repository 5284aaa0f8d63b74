/*
 * Drives an alchemist enemy through a repeating hide-and-ambush cycle held in m_aiState, with
 * Update calling one state handler per frame while CanAct allows it. Idle turns to hide once
 * SearchForEnemies succeeds, Hiding waits for the character's hide state to end, and Hidden
 * eventually calls Unhide, which teleports near the target through FindEmergePoint. Emerging casts
 * at the target once the character is idle, and Attacking hides again afterwards. Start picks the
 * projectile, material colors and hand particles from the enemy's DifficultyLevel and alchemist
 * type. Taking damage while idle with a target also starts the hide.
 */
using UnityEngine;

public class AI_Alchemist : EnemyAI
{
    /// <summary>
    /// The states are visited in order Idle, Hiding, Hidden, Emerging, Attacking, and then Hiding
    /// again; Emerging returns to Idle when the target is lost.
    /// </summary>
    public enum AlchemistAIState : int
    {
        AI_Idle = 0,
        AI_Hiding,
        AI_Hidden,
        AI_Emerging,
        AI_Attacking
    }
    /// <summary>
    /// This is the same object as m_character, cast once in Awake; every handler calls through it
    /// without a null check, so the character must be an Alchemist.
    /// </summary>
    private Alchemist m_alchemist;

    private AlchemistAIState m_aiState;

    /// <summary>
    /// These are activated only at difficulty 7 and above; Alchemist.SetHidden and Alchemist.Killed
    /// read them through HandParticles.
    /// </summary>
    public GameObject[] m_handParticles;
    /// <summary>
    /// This is applied as the emission texture only on astral-themed levels, and only when
    /// assigned.
    /// </summary>
    public Texture m_astralEmissive;

    /// <summary>
    /// These are the tint pairs written to _PrimaryColor and _SecondColor for each fire difficulty
    /// tier; each channel is a 0-255 value divided by 255, so 124/255 gives about 0.486.
    /// </summary>
    private Color m_easyColor = new Color((float)55/255, (float)124/255, (float)0/255);

    private Color m_easyColor2 = new Color((float)0/255, (float)0/255, (float)0/255);

    private Color m_mediumColor = new Color((float)255/255, (float)0/255, (float)0/255);

    private Color m_mediumColor2 = new Color((float)255/255, (float)0/255, (float)0/255);

    private Color m_hardColor = new Color((float)255/255, (float)0/255, (float)0/255);

    private Color m_hardColor2 = new Color((float)255/255, (float)0/255, (float)0/255);

    /// <summary>
    /// Ice alchemists use this for both shader colors on every tier.
    /// </summary>
    private Color m_iceColor = new Color((float)0/255, (float)213/255, (float)255/255);
    #region Main Methods

    #region Initialization
    protected override void Awake()
    {
        base.Awake();
        // base.Awake runs first because m_character is read right after it.
        m_alchemist = m_character as Alchemist;
    }

    protected override void Start()
    {
        base.Start();
        // Every alchemist starts in Idle regardless of difficulty.
        m_aiState = AlchemistAIState.AI_Idle;

        SetupDifficulty();
    }

    private void SetupDifficulty()
    {
        // Levels 1-6, 7-8 and 9 form three tiers, and any other value takes the default branch,
        // leaving the projectile and material untouched; for example, a level 8 fire alchemist
        // gets fire bombs, the medium colors and active hand particles.
        switch((m_character as Enemy).DifficultyLevel)
        {

            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:

                if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Fire)
                {
                    // Rock projectiles
                    m_alchemist.SetThrowType(ProjectileType.PROJECTILE_BruteRock);
                    // Writing through renderer.material changes this renderer's own material
                    // instance, so other alchemists sharing the asset keep their colors.
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_easyColor);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_easyColor2);
                }
                else if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Lightning)
                {
                    // Lightning and ice types clear the main texture and set flat colors, but they
                    // do not call SetThrowType in this tier.
                    transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", null);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", Color.white);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", Color.white);
                }
                else if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Ice)
                {
                    transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", null);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_iceColor);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_iceColor);
                }
                break;

            case 7:
            case 8:
                if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Fire)
                {
                    // Fire Bomb projectiles
                    m_alchemist.SetThrowType(ProjectileType.PROJECTILE_FireBomb);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_mediumColor);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_mediumColor2);
                }
                else if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Lightning)
                {
                    transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", null);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", Color.white);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", Color.white);
                }
                else if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Ice)
                {
                    transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", null);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_iceColor);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_iceColor);
                }

                // The null check lets a prefab leave m_handParticles unassigned; enabling the
                // particles here matches the DifficultyLevel >= 7 test in Alchemist.SetHidden.
                if(m_handParticles != null)
                {
                    for(int i = 0; i < m_handParticles.Length; i++)
                    {
                        m_handParticles[i].SetActive(true);
                    }
                }
                break;
            case 9:
                // Cool Fire Bomb Projectiles
                if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Fire)
                {
                    // Tier 9 fire uses the same bomb projectile as tiers 7-8 and differs only in
                    // its color pair.
                    m_alchemist.SetThrowType(ProjectileType.PROJECTILE_FireBomb);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_hardColor);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_hardColor2);
                }
                else if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Lightning)
                {
                    transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", null);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", Color.white);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", Color.white);
                }
                else if(m_alchemist.AlchType == Alchemist.AlchemistType.TYPE_Ice)
                {
                    // Increase the damage of the spell
                    m_alchemist.EquippedSpell.SpellDamage = 25;

                    transform.FindChild("Renderer").renderer.material.SetTexture("_MainTex", null);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_iceColor);
                    transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_iceColor);
                }

                if(m_handParticles != null)
                {
                    for(int i = 0; i < m_handParticles.Length; i++)
                    {
                        m_handParticles[i].SetActive(true);
                    }
                }
                break;
            default:
                break;
        }

        // This must follow the switch because the emission color copies whatever _PrimaryColor the
        // tier just set.
        if(m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null)
        {
            transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
            transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
            transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
        }
    }
    #endregion Initialization

    protected override void Update()
    {
        base.Update();
        // While CanAct is false, no handler runs and the state stays frozen.
        if(CanAct())
        {
            switch(m_aiState)
            {
                case AlchemistAIState.AI_Idle:
                Idle();
                break;

                case AlchemistAIState.AI_Hiding:
                Hiding();
                break;

                case AlchemistAIState.AI_Hidden:
                Hidden();
                break;

                case AlchemistAIState.AI_Emerging:
                Emerging();
                break;

                case AlchemistAIState.AI_Attacking:
                Attacking();
                break;

                default:
                // An unknown state is only logged, and m_aiState is left as it is.
                Debug.Log("该状态不存在 " + m_aiState.ToString());
                break;
            }
        }
    }
    #endregion Main Methods

    #region State Methods

    private void Idle()
    {
        // The per-frame chance scales with deltaTime, giving about a 10% chance per second at any
        // frame rate; at 60 fps that is about 0.0017 per frame. Facing is flipped by negating its
        // integer value.
        if(DravalixMath.Rand01() < 0.1f * Time.deltaTime)
        {
            m_character.Forward = (Character.ForwardDirection)(-1 * (int)m_character.Forward);
        }

        // Finding an enemy starts the hide rather than an immediate attack.
        if(SearchForEnemies())
        {
            Hide();
        }
    }

    private void Hiding()
    {
        // The character leaves STATE_Hide at the same moment Alchemist.Hiding calls
        // SetHidden(true), so AI_Hidden begins once the alchemist is invisible.
        if(m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Hide)
        {
            m_aiState = AlchemistAIState.AI_Hidden;
        }
    }

    /// <summary>
    /// Without a target, a leader lets the alchemist reposition 10 units above the leader and stay
    /// Hidden to search again; with no leader it emerges in place.
    /// </summary>
    private void Hidden()
    {
        // Nothing to attack
        if(m_attackTarget == null || m_attackTarget.collider == null)
        {
            // Move above leader if we have him and search again
            if(HasLeader())
            {
                m_character.Forward = (Character.ForwardDirection)((int)m_character.Forward * -1);
                transform.position = m_character.Leader.transform.position + new Vector3(0, 10, 0);
                SearchForEnemies();
            }
            else
            {
                Unhide();
            }
        }
        else
        {
            // With a chance of deltaTime per frame, the emerge happens on average after about one
            // second of hidden time.
            if(Random.Range(0f, 1.0f) < 1f * Time.deltaTime)
            {
                Unhide();
            }
        }
    }

    private void Emerging()
    {
        // The cast waits until the emerge has finished and the state machine is idle; if the
        // target vanished meanwhile, the cycle restarts from Idle.
        if(m_character.StateMachine.IsIdle)
        {
            if(m_attackTarget == null || m_attackTarget.collider == null)
            {
                m_aiState = AlchemistAIState.AI_Idle;
            }
            else
            {
                Attack();
            }
        }
    }

    private void Attacking()
    {
        if(m_character.StateMachine.IsIdle)
        {
            // Every other alchemist hides again as soon as it is idle after its cast.
            if(m_alchemist is LightningAlchemist && (m_alchemist as LightningAlchemist).Attacking)
            {
                // Counter-intuitive, however for Sub Balor, if attacking, wait for the attack to complete
            }
            else
            {
                Hide();
            }

        }
    }

    // Called when we're hidden and we've decided to emerge
    private void Attack()
    {
        // This dereferences m_attackTarget without a check, relying on Emerging having tested it
        // just before.
        m_character.CastSpell(m_attackTarget.collider.bounds.center);
        m_aiState = AlchemistAIState.AI_Attacking;
    }

    private void Hide()
    {
        // The character's hide starts first, and Hiding then polls until that state has ended.
        m_alchemist.Hide();
        m_aiState = AlchemistAIState.AI_Hiding;
    }

    private void Unhide()
    {
        // With a target, the alchemist emerges only when FindEmergePoint accepts a point;
        // otherwise the state stays Hidden and Hidden retries on a later random roll. Without a
        // target, it emerges where it stands.
        if(m_attackTarget != null && m_attackTarget.collider != null)
        {
            if(FindEmergePoint(m_attackTarget))
            {
                m_alchemist.Unhide();
                m_aiState = AlchemistAIState.AI_Emerging;
            }
        }
        else
        {
            m_alchemist.Unhide();
            m_aiState = AlchemistAIState.AI_Emerging;
        }
    }

    // Returns true if we got a good point
    private bool FindEmergePoint(Character a_characterToFollow)
    {
        // Get a random point
        Vector2 _randomPoint = Random.insideUnitCircle;
        // Taking the absolute value of y folds the sample into the upper half of the disc, so the
        // direction never points downward.
        _randomPoint.y = Mathf.Abs(_randomPoint.y);

        // Normalizing makes the candidate distance exactly 15 units, whatever the length of the
        // sample.
        Vector3 _randomPoint3d = Vector3.Normalize(new Vector3(_randomPoint.x, _randomPoint.y, 0));

        // Find the distance to sample
        Vector3 _nuPosition = a_characterToFollow.collider.bounds.center + _randomPoint3d * 15f;

        // Raycast from the target towards the position
        RaycastHit[] _hits = Physics.RaycastAll(a_characterToFollow.collider.bounds.center, _randomPoint3d, 23f);
        // Sort from nearest to farthest
        System.Array.Sort(_hits, delegate(RaycastHit _hit1, RaycastHit _hit2)
        {
            // RaycastAll returns hits in no set order, so they are sorted by distance before the
            // first blocking hit is chosen.
            return _hit1.distance.CompareTo(_hit2.distance);

        });

        // If encounter a wall, move before the wall
        for(int i = 0; i < _hits.Length; ++i)
        {
            // Only the nearest hit tagged Seasonal or Hazardous, or with a tag containing
            // Boundary, counts; other hits are ignored.
            if(_hits[i].transform.CompareTag("Seasonal") || _hits[i].transform.CompareTag("Hazardous") || _hits[i].transform.tag.Contains("Boundary"))
            {
                // A blocker at distance 10 gives a point 5 units out, and one at 22 gives 17
                // units; a blocker at 6 or nearer rejects this try.
                if(_hits[i].distance > 6f)
                {
                    _nuPosition = a_characterToFollow.collider.bounds.center + _randomPoint3d * (_hits[i].distance - 5f);
                }
                else
                {
                    // too close! abort.
                    return false;
                }
                break;
            }
        }

        // Don't ambush from below, that's silly
        if(Vector3.Angle((Vector3.Normalize(_nuPosition - a_characterToFollow.collider.bounds.center)), Vector3.up) < 30.0f)
        {
            return false;
        }

        transform.position = _nuPosition;
        // Facing is set opposite to the horizontal offset so the alchemist looks back at the
        // target; Mathf.Sign(0) is 1, so an x of exactly 0 gives 1.
        m_character.Forward = (Character.ForwardDirection)((int)Mathf.Sign(_randomPoint3d.x * -1));
        return true;
    }

    public override void OnTakeDamage(Character a_damageSource)
    {
        base.OnTakeDamage(a_damageSource);
        // Damage triggers a hide only from Idle; in every other state it leaves m_aiState
        // unchanged.
        if(HasTarget() && m_aiState == AlchemistAIState.AI_Idle)
        {
            Hide();
        }
    }
    #endregion State Methods

    #region Getters & Setters
    /// <summary>
    /// Alchemist reads this to toggle the particles on hide and to end their trails on death.
    /// </summary>
    public GameObject[] HandParticles { get { return m_handParticles; } }

    #endregion Getters & Setters
}
