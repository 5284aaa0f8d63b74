/*
 * Shows how many casts of the equipped spell the player's mana covers, as a set of child objects.
 * Start divides total max mana by the spell's mana cost to fix how many objects exist and spawns
 * them. Each frame Update divides current mana by the same cost, shows only that many and spins
 * them all. Start reads the spell without a null check, so a spell must be equipped by then.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 管理玩家法术槽里的弹药积数。
/// </summary>
public class Ammo : MonoBehaviour
{
    /// <summary>
    /// 弹药物体。
    /// </summary>
    public GameObject m_ammoObject;

    /// <summary>
    /// 玩家。
    /// </summary>
    private Player m_player;

    /// <summary>
    /// 所有弹药物体。
    /// </summary>
    private List<GameObject> m_allProjectiles;
    
    /// <summary>
    /// 最大弹药数量。
    /// </summary>
    private int m_numProjectiles;

    /// <summary>
    /// 当前弹药数量。
    /// </summary>
    private int m_curProjectiles;

    /// <summary>
    /// 弹药距离。
    /// </summary>
    public float m_radius = 1.5f;

    /// <summary>
    /// 初始化变量。
    /// </summary>
    private void Start()
    {
        // 索引玩家变量。
        m_player = transform.root.GetComponent<Player>();

        // 初始化。
        m_allProjectiles = new List<GameObject>();

        // 获取最大弹药数量。
        m_numProjectiles = m_player.GetTotalMaxMana() / m_player.EquippedSpell.ManaCost;

        // 根据法术消耗值来初始化最大弹药数量。
        m_curProjectiles = m_numProjectiles;
        // Integer division truncates: 100 max mana at cost 30 gives 3 objects.
        for (int i = 0; i < m_numProjectiles; ++i)
        {
            // 复制弹药。
            GameObject projectile = Instantiate(m_ammoObject, transform.position, transform.rotation) as GameObject;
            projectile.transform.parent = transform;
                // Spreads the starting angles evenly about z. With 3 objects, i * 120 gives 0, 120
                // and 240 degrees.
                projectile.transform.localRotation = Quaternion.Euler(Vector3.forward * (i * (360.0f / m_numProjectiles)));
                // The move is along world x, so the rotation set above does not change its
                // direction.
                projectile.transform.Translate(Vector3.right * m_radius, Space.World);

            // 添加弹药到列表。
            m_allProjectiles.Add(projectile);
        }
    }

    /// <summary>
    /// 更新所有弹药的消耗值。
    /// </summary>
    private void Update()
    {
        // With no spell equipped, visibility and positions stay as they were last frame.
        if (m_player.EquippedSpell != null)
        {
            // 获取弹药消耗值。
            m_curProjectiles = m_player.CurrentMana / m_player.EquippedSpell.ManaCost;
            // The loop runs over the count fixed in Start, so every index exists in the list. With
            // 50 current mana at cost 30, m_curProjectiles is 1, so only index 0 stays visible.
            for (int i = 0; i < m_numProjectiles; ++i)
            {
                //判断是否激活弹药物体。
                if (i >= m_curProjectiles)
                {
                    m_allProjectiles[i].renderer.enabled = false;
                }
                else
                {
                    m_allProjectiles[i].renderer.enabled = true;
                }

                // 初始化物体的位置和角度。
                m_allProjectiles[i].transform.localPosition = Vector3.zero;
                // Each frame the object is reset to the parent's origin before it is rotated and
                // moved again. The reset keeps the m_radius offset from piling up, while the
                // rotation of 100 degrees per second keeps adding up.
                m_allProjectiles[i].transform.Rotate(Vector3.forward, 100.0f * Time.deltaTime, Space.World);
                m_allProjectiles[i].transform.Translate(Vector3.right * m_radius, Space.World);
            }
        }
    }
}
