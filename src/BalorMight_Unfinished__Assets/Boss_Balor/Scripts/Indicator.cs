/*
 * Keeps a glowing marker above the player's head. Initialize must run while the marker is still
 * parented to the head: it stores the head and the vertical offset, then detaches. Each LateUpdate
 * then places the marker at the head's x and the head's y plus that offset on z = 0. The marker
 * alternates between two tints while turning back and forth. It destroys itself once the head is
 * gone.
 */
using UnityEngine;

/// <summary>
/// 发光指示物体的控制类。
/// </summary>
public class Indicator : MonoBehaviour
{
    /// <summary>
    /// 闪烁时间。
    /// </summary>
    private const float BLINK_TIME = 0.25f;

    /// <summary>
    /// 计时器。
    /// </summary>
    private float m_timer;

    /// <summary>
    /// 是否颜色变化。
    /// </summary>
    private bool m_colorChanging;

    /// <summary>
    /// 到玩家头部的距离。
    /// </summary>
    private float m_yOffset;

    /// <summary>
    /// 玩家的头部。
    /// </summary>
    private Transform m_playerHead;

    /// <summary>
    /// 材质。
    /// </summary>
    private Material m_material;

    /// <summary>
    /// 是否初始化。
    /// </summary>
    private bool m_initialized;

    /// <summary>
    /// The marker survives scene loads and cleans itself up when the head is destroyed.
    /// </summary>
    private void Awake()
    {   
        // 确定物体不会在加载时被销毁。
        DontDestroyOnLoad(gameObject);

        // 确定是否初始化。
        m_initialized = false;
    }

    /// <summary>
    /// 初始化变量。
    /// </summary>
    public void Initialize()
    {
        // 索引玩家头部。
        m_playerHead = transform.parent;

        // 获取距离。
        m_yOffset = transform.position.y - transform.parent.position.y;

        // 获取材质。
        m_material = transform.GetComponent<MeshRenderer>().material;

        // 初始化父物体。
        transform.parent = null;

        // 设置参数。
        m_timer = 0.0f;
        // The timer starts at 0, so the first phase lasts one frame. After that each phase lasts
        // 0.25 s: it counts up to BLINK_TIME, then back down to 0.
        m_colorChanging = true;

        // 确定已初始化。
        m_initialized = true;
    }

    /// <summary>
    /// 每一帧结束时调用
    /// </summary>
    private void LateUpdate()
    {
        // Nothing happens before Initialize. Before that m_playerHead and m_material are unset.
        if (m_initialized)
        {
            // A destroyed head compares equal to null, which leads to the Destroy below.
            if (transform != null && m_playerHead != null)
            {
                // 获取指示物体的位置。
                transform.position = new Vector3(m_playerHead.position.x, m_playerHead.position.y + m_yOffset, 0.0f);

                if (m_colorChanging)
                {
                    // The tint is set every frame, not only when the phase changes. In this phase
                    // the marker turns +20° per second.
                    m_material.SetColor("_TintColor", new Color(0.75f, 0.55f, 0.09f, 1.0f));
                    m_timer -= Time.deltaTime;

                    // 旋转物体。
                    transform.Rotate(Vector3.forward, 20.0f * Time.deltaTime);

                    // 修正计时器。
                    if (m_timer <= 0)
                    {
                        m_colorChanging = false;
                    }
                }
                else
                {
                    // Second tint. The marker turns −20° per second, undoing the previous phase's
                    // turn.
                    m_material.SetColor("_TintColor", new Color(0.75f, 0.22f, 0.10f, 1.0f));
                    m_timer += Time.deltaTime;

                    // 旋转物体。
                    transform.Rotate(Vector3.forward, -20.0f * Time.deltaTime);

                    // 修正计时器。
                    if (m_timer >= BLINK_TIME)
                    {
                        m_colorChanging = true;
                    }
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
