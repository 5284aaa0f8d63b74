/*
 * Drives an eye that circles its owner, fires shots and can enter a timed berserk burst.
 * Initialize must run first: it stores the owner, attaches the cast particle and hooks the level's
 * module-change event, which cancels berserk. Orbit runs every frame and moves the eye on a
 * figure-eight above the owner, unless m_firing pauses it. CastSpell fires one shot through the
 * owner's SpawnSpellProjectiles. Berserk keeps restarting CastBerserkSpells, which locks onto a
 * random enemy in line of sight and fires repeatedly. The eye is visible while either the aspect
 * flag or the breath flag is set.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 巴洛尔之眼类，围绕拥有者绕转并发射法术的物体。
/// </summary>
public class EyeOfBalor : MonoBehaviour
{
    /// <summary>
    /// 绕转速度
    /// </summary>
    private const float ORBIT_SPEED = 1.0f;

    /// <summary>
    /// 绕转宽度
    /// </summary>
    private const float ORBIT_WIDTH = 2.0f;

    /// <summary>
    /// 绕转长度
    /// </summary>
    private const float ORBIT_HEIGHT = 1.0f;

    /// <summary>
    /// 狂暴的锁定时间 
    /// </summary>
    private const float BERSERK_LOCK_TIME = 1.0f;

    ///<summary>
    ///狂暴的发射延迟
    ///</summary>
    private const float BERSERK_CAST_DELAY = 0.15f;

    /// <summary>
    /// 狂暴的搜索半径
    /// </summary>
    private const float BERSERK_SEARCH_RADIUS = 30.0f;
    /// <summary>
    /// 巴洛尔的法术物体，从中获取法术
    /// </summary>
    public GameObject m_balorSpell;
    /// <summary>
    /// 游戏管理者
    /// </summary>
    private GameManager m_gameManager;
    /// <summary>
    /// 拥有者
    /// </summary>
    private Character m_owner;
    /// <summary>
    /// 绕转的时间
    /// </summary>
    private float m_orbitTime;
    /// <summary>
    /// 是否正在发射
    /// </summary>
    private bool m_firing;
    /// <summary>
    /// 暴怒状态ON
    /// </summary>
    private bool m_inBerserk;

    /// <summary>
    /// 是否由Aspect激活
    /// </summary>
    private bool m_activeAspect;

    /// <summary>
    /// 是否由呼吸激活
    /// </summary>
    private bool m_activeBreath;

    /// <summary>
    /// 施放粒子
    /// </summary>
    private GameObject m_castParticle;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize(Character a_owner)
    {
        // Orbit may already be running from OnEnable before this. Until m_owner is set, it only
        // clamps z.
        m_owner = a_owner;
        m_firing = false;
        m_inBerserk = false;
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Removed again in OnDestroy. Calling Initialize a second time would add a second handler.
        m_gameManager.Level.ModuleChanged += Level_ModuleChanged;
        m_activeAspect = false;
        m_activeBreath = false;
        // Parented at local zero so the burst particle travels with the eye along its orbit.
        m_castParticle = ParticleManager.SpawnBalorCastBurstParticle();
        m_castParticle.transform.parent = transform;
        m_castParticle.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// 对新模块变化时的事件响应
    /// </summary>
    public void Level_ModuleChanged()
    {
        // Stopping by name only ends coroutines started with the string overload, as
        // CastBerserkSpells is inside Berserk. m_inBerserk must be reset by hand, because a
        // stopped CastBerserkSpells never reaches its own reset at the end.
        StopCoroutine("Berserk");
        StopCoroutine("CastBerserkSpells");
        m_inBerserk = false;
        m_activeBreath = false;
    }

    /// <summary>
    /// 每帧根据激活状态显示或隐藏
    /// </summary>
    private void Update()
    {
        // The eye is hidden only when neither the aspect flag nor the breath flag is set.
        if (!m_activeAspect && !m_activeBreath)
        {
            renderer.enabled = false;
        }
        else
        {
            renderer.enabled = true;
        }
    }
    /// <summary>
    /// 启用时开始绕转
    /// </summary>
    private void OnEnable()
    {
        // Stopping first keeps a re-enable from leaving two Orbit loops moving the eye.
        StopCoroutine("Orbit");
        StartCoroutine("Orbit");
    }
    /// <summary>
    /// 销毁时的事件响应
    /// </summary>
    private void OnDestroy()
    {
        // Level may already be gone during teardown, so the handler is only removed when both
        // references exist.
        if (m_gameManager != null && m_gameManager.Level != null)
        {
            m_gameManager.Level.ModuleChanged -= Level_ModuleChanged;
        }
    }

    /// <summary>
    /// 绕转
    /// </summary>
    /// <returns></returns>
    private IEnumerator Orbit()
    {
        // 初始化绕转时间
        m_orbitTime = 0.0f;

        // Never ends by itself. Stopping it takes StopCoroutine or destroying or deactivating the
        // object.
        while (true)
        {
            //将物体的位置对准Z = 0
            transform.position = DravalixMath.ZeroZ(transform.position);

            // While m_firing is set, neither position nor m_orbitTime advances. The orbit resumes
            // from the same point after a cast.
            if (!m_firing && m_owner != null)
            {
                float lastFrame = Mathf.Sin(m_orbitTime * ORBIT_SPEED);
                // The sine is sampled before time advances so the direction of motion can be
                // compared below. x = centre + 2·sin t and y = top of bounds + sin 2t trace a
                // figure-eight 4 units wide and 2 tall. At speed 1 its period is about 6.28 s.
                m_orbitTime += Time.deltaTime;

                // 计算绕转位置
                transform.position = new Vector3(m_owner.collider.bounds.center.x + Mathf.Sin(m_orbitTime * ORBIT_SPEED) * ORBIT_WIDTH,
                                                      m_owner.collider.bounds.max.y + Mathf.Sin(m_orbitTime * ORBIT_SPEED * 2) * ORBIT_HEIGHT, 0.0f);

                // 不在狂暴状态时，根据绕转方向旋转
                if (!m_inBerserk)
                {
                    // A rising sine means the eye is moving right, so it turns to −89° about y. A
                    // falling sine turns it back to zero. At a turning point, where the values are
                    // equal, it keeps its rotation. The tween reuses the 0.15 s cast delay as its
                    // duration.
                    if (lastFrame - Mathf.Sin(m_orbitTime * ORBIT_SPEED) < 0.0f)
                    {
                        iTween.RotateTo(gameObject, iTween.Hash("rotation", Vector3.down * 89.0f, "time", BERSERK_CAST_DELAY, "easetype", iTween.EaseType.easeOutCubic));
                    }
                    else if (lastFrame - Mathf.Sin(m_orbitTime * ORBIT_SPEED) > 0.0f)
                    {
                        iTween.RotateTo(gameObject, iTween.Hash("rotation", Vector3.zero, "time", BERSERK_CAST_DELAY, "easetype", iTween.EaseType.easeOutCubic));
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// 向指定方向发射法术
    /// </summary>
    /// <param name="a_direction"></param>
    /// <returns></returns>
    public IEnumerator CastSpell(Vector3 a_direction)
    {
        // Without an owner the coroutine ends at once and never sets m_firing.
        if (m_owner != null)
        {
            m_firing = true;
            
            // 朝右发射时转向。
            if (a_direction.x > 0.0f)
            {
                // Only a positive x counts as right. A direction with x of zero takes the left
                // branch.
                iTween.RotateTo(gameObject, iTween.Hash("rotation", Vector3.down * 89.0f, "time", 0.05f, "easetype", iTween.EaseType.easeOutCubic));
                
                // 获得方位角。
                foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
                {
                    // Vector3.Angle(left, right) is 180°, so the start rotation is π radians. The
                    // left branch gives 0.
                    system.startRotation = Mathf.Deg2Rad * (Vector3.Angle(Vector3.left, Vector3.right));
                    system.Play();
                }
            }
            // 朝左发射时转向。
            else
            {
                iTween.RotateTo(gameObject, iTween.Hash("rotation", Vector3.zero, "time", 0.05f, "easetype", iTween.EaseType.easeOutCubic));
                foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
                {
                    system.startRotation = Mathf.Deg2Rad * (Vector3.Angle(Vector3.left, Vector3.left));
                    system.Play();
                }
            }

            // 创建参数。
            Player.SpawnProjectileParameter param = new Player.SpawnProjectileParameter(a_direction, transform.position, true, false);
            // The spawn runs as a coroutine on the owner, which must be a Player, and starts at
            // the eye's current position.
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AstralTearShooting);
            (m_owner as Player).StartCoroutine("SpawnSpellProjectiles", param);

            // 延时。
            yield return new WaitForSeconds(BERSERK_CAST_DELAY);

            // 结束发射。
            m_firing = false;
        }
    }
    /// <summary>
    /// 狂暴
    /// </summary>
    /// <returns></returns>
    public IEnumerator Berserk(float a_length)
    {
        // 判断是否出现Poof.
        if (!m_activeAspect)
        {
            // The poof plays only if the aspect is not already showing the eye. The same check
            // applies on exit.
            ParticleManager.SpawnSmallPoof(transform.position);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItemPoofIn);
        }

        // Makes the eye visible through Update for the whole burst.
        m_activeBreath = true;

        float timer = 0.0f;
        // Each frame with no burst running starts a new one, so bursts chain back to back. If no
        // target is found, CastBerserkSpells ends within the same call, and the search repeats
        // next frame.
        while (timer < a_length)
        {
            timer += Time.deltaTime;

            // 执行狂暴法术。
            if (m_owner != null && !m_inBerserk)
            {                
                StartCoroutine("CastBerserkSpells");
            }

            yield return null;
        }

        // 消除。
        m_activeBreath = false;

        if (!m_activeAspect)
        {
            ParticleManager.SpawnSmallPoof(transform.position);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItemPoofOut);
        }
    }

    /// <summary>
    /// 施放狂暴法术
    /// </summary>
    /// <returns></returns>
    private IEnumerator CastBerserkSpells()
    {
        // Set before any yield, so StartCoroutine returns with the flag already set and Berserk
        // starts no second burst.
        m_inBerserk = true;

        if (m_owner != null)
        {
            // 随机排序。
            Collider[] colliders = Physics.OverlapSphere(transform.position, Mathf.Infinity);
            // Shuffling the colliders randomises which enemy is picked.
            colliders.Shuffle();

            Character target = null;
            // The loop does not stop at the first match, so the last enemy in the shuffled order
            // with a clear line becomes the target.
            for (int i = 0; i < colliders.Length; i++)
            {
                Character character = colliders[i].GetComponent<Character>();
                if (character != null && FactionManager.IsEnemy(m_owner, character))
                {
                    // 判断物体是否在视线中。
                    RaycastHit[] hits = Physics.RaycastAll(transform.position, 
                        (character.collider.bounds.center - transform.position).normalized,
                        Vector3.Distance(transform.position, character.collider.bounds.center));
                    // The ray runs exactly to the target's centre. Only tags "Seasonal" and
                    // "OneWay", or tags containing "Boundary", block it, so other colliders in
                    // between do not.
                    bool blocked = false;
                    for (int j = 0; j < hits.Length; j++)
                    {
                        // 确定是否击中了视线内的物体。
                        if (hits[j].collider.CompareTag("Seasonal") ||
                            hits[j].collider.CompareTag("OneWay") ||
                            hits[j].collider.tag.Contains("Boundary"))
                        {
                            blocked = true;
                            break;
                        }
                    }

                    // 确定目标指向位置。
                    if (!blocked)
                        target = character;
                }
            }

            // With no visible enemy the burst ends at once.
            if (target != null)
            {
                float       timer = 0.0f;
                float delayTimer = 0.0f;
                // Locks on for 1 s and fires each time delayTimer reaches 0.15 s. The first shot
                // comes after 0.15 s, so roughly six shots fire per lock, depending on frame
                // times. A destroyed target compares equal to null and ends the lock early.
                while (timer < BERSERK_LOCK_TIME && target != null && m_owner != null)
                {

                    timer += Time.deltaTime;
                    delayTimer += Time.deltaTime;

                    if (delayTimer >= BERSERK_CAST_DELAY && target != null && m_owner != null)
                    {
                        delayTimer = 0.0f;

                        // 确定方向。
                        Vector3 direction = (target.collider.bounds.center - transform.position).normalized;
                        // A target on the right, or straight above or below, uses 180° about down.
                        // A target on the left uses 270°.
                        if (direction.x >= 0.0f)
                        {
                            transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(Vector3.down * 180.0f);
                        }
                        else
                        {
                            transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(Vector3.down * 270.0f);
                        }

                        // 获得方位角。
                        foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
                        {
                            // Vector3.Angle is unsigned. Straight up and straight down both give
                            // 90°, or π/2 radians.
                            system.startRotation = Mathf.Deg2Rad * (Vector3.Angle(Vector3.left, direction));
                            system.Play();
                        }

                        // Projectiles come from the Spell on m_balorSpell. Their rotation combines
                        // the aim with the prefab's own rotation.
                        Spell spell = m_balorSpell.GetComponent<Spell>();
                        GameObject projectile = Instantiate(spell.Projectile, transform.position, 
                            Quaternion.LookRotation(direction) * spell.Projectile.transform.rotation) as GameObject;
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AstralTearShooting);

                        
                        // Exact equality holds only for a perfectly vertical aim. Such shots get
                        // an extra ±90° about x, with the sign taken from the owner's Forward.
                        if (direction.Equals(Vector3.up))
                        {
                            projectile.transform.Rotate(Vector3.right, -90.0f * (int)m_owner.Forward, Space.World);
                        }
                        else if (direction.Equals(Vector3.down))
                        {
                            projectile.transform.Rotate(Vector3.right, 90.0f * (int)m_owner.Forward, Space.World);
                        }

						// A projectile without SpellMovement is destroyed straight away, so it
						// never flies.
						if (projectile.GetComponent<SpellMovement>() != null)
						{
							projectile.GetComponent<SpellMovement>().InitializeProjectile(m_owner, spell.Type, direction, spell.Projectile, spell, null);
						}
						else
						{
							Destroy(projectile);
						}
                    }

                    yield return null;
                }
            }
        }

        // Also reached when there is no owner, so the flag never stays set after this coroutine
        // finishes.
        m_inBerserk = false;
    }

    /// <summary>
    /// Set by other code. Update reads it each frame to decide visibility.
    /// </summary>
    public bool ActiveFromAspect
    {
        get { return m_activeAspect; }
        set { m_activeAspect = value; }
    }

    public bool ActiveFromBreath
    {
        get { return m_activeBreath; }
        set { m_activeBreath = value; }
    }
}
