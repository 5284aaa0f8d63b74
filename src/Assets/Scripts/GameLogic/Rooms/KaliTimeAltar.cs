/*
 * Provides a one-use altar trigger whose effect depends on m_roomType, which SetClockType sets.
 * Type 0 strips max-health boosts and resets to starting health. Type 1 adds armor. Type 2 adds
 * three max-health boosts but drops current health to 100. The effect fires on the first player
 * contact outside a scene transition. After that m_used, exposed as ClockActivated, blocks any
 * repeat, and KaliTimeRoom polls that flag.
 */
using UnityEngine;
using GNU.Gettext;

public class KaliTimeAltar : MonoBehaviour
{
    private const int FUTURE_MAX_HEALTH_GAIN = 3;
    private const int PRESENT_ARMOR_HEALTH_GAIN = 2;

    public GameObject m_pastClock;
    public GameObject m_presentClock;
    public GameObject m_futureClock;

    private bool m_used = false;
    /// <summary>
    /// -1 means no type is set yet. With this value a touch applies no effect but still marks the
    /// altar used.
    /// </summary>
    private int m_roomType = -1;
    private GameManager m_gameManager;

    private void Awake()
    {
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    private void OnTriggerEnter(Collider a_collider)
    {
        Player player = a_collider.GetComponent<Player>();
        if (player != null)
        {
            if (m_used == false && m_gameManager.State != GameManager.GameState.STATE_Transitioning)
            {
                if (m_roomType == 0)
                {
                    // Health is counted as 100 per heart, so with 3 starting hearts the armor is
                    // capped at 300.
                    player.CurrentArmorHealth = Mathf.Min(player.CurrentArmorHealth, player.m_startingHearts * 100);

                    // This counts the boosts above the starting hearts. For example, a total of
                    // 700 with 3 starting hearts gives (700 - 300) / 100 = 4 removals. Integer
                    // division drops any partial heart.
                    int healthBoostCount = (player.GetTotalMaxHealth() - player.m_startingHearts * 100) / 100;
                    if (healthBoostCount > 0)
                    {
                        for (int i = 0; i < healthBoostCount; ++i)
                        {
                            player.RemoveStatBoost(StatBoost.BoostType.BOOST_MaxHealth);
                        }
                    }


                    // Current health becomes exactly the starting amount, for example 300 for 3
                    // hearts.
                    player.CurrentHealth = player.m_startingHearts * 100;
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KaliBody);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);
                }
                else if (m_roomType == 1)
                {
                    // 200 is two hearts of armor at 100 per heart.
                    player.AdjustArmoredHealth(200);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KaliBody);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts);
                }
                else if (m_roomType == 2)
                {
                    for (int i = 0; i < FUTURE_MAX_HEALTH_GAIN; ++i)
                    {
                        player.ConsumeStatBoost(StatBoost.BoostType.BOOST_MaxHealth, 1);
                    }
                    // After three max-health boosts, current health is set to a single heart
                    // (100).
                    player.CurrentHealth = 100;
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KaliBody);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);
                }

                ParticleManager.SpawnKaliBurstParticle(player.collider.bounds.center);
                // The flag is set after any branch, so each altar acts only once.
                m_used = true;
            }
        }
    }

    /// <summary>
    /// Only the clock that matches the type is activated, and the others are never turned off.
    /// Types outside 0–2 store the value but show no clock.
    /// </summary>
    public void SetClockType(int a_type)
    {
        m_roomType = a_type;
        switch (a_type)
        {
            case 0:

                m_pastClock.SetActive(true);
                break;

            case 1:

                m_presentClock.SetActive(true);
                break;

            case 2:

                m_futureClock.SetActive(true);
                break;

            default:

                break;
        }
    }

    public bool ClockActivated
    {
        get
        {
            return m_used;
        }
    }
}
