/*
 * Breath item that finds the nearest hostile Character in the current module's enemy list and
 * spawns a RaijinChain prefab on it. The chain receives the user, the target, the damage and a
 * chain search radius. The prefab is loaded into a static field by the first constructor call.
 * Nothing happens when the list is empty or holds no hostile Character.
 */
using UnityEngine;

public class BreathOfRaijin : Breath
{
    private const int CHAIN_DAMAGE = 550;
    /// <summary>
    /// Assigned to the chain's m_chainSearchRadius before Initialize runs.
    /// </summary>
    private const float SEARCH_RADIUS = 100f;

    public BreathOfRaijin()
    {
        m_type = BreathType.BREATH_Raijin;

        // Loaded only once and shared by all instances, since the field is static.
        if (s_chainObject == null)
        {
            s_chainObject = Resources.Load("AspectObjects/RaijinChain") as GameObject;
        }
    }

    // Static Variables
    private static GameObject s_chainObject;
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("闪电攻击你的敌人。");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaiginBody);
            // Finds the GameManager by tag on every use. The current module's EnemyList is the
            // only source of targets, so enemies missing from it are never chosen.
            Module _module = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule;
            if (_module.EnemyList.Count > 0)
            {
                Character _lowest = null;
                // The start value caps the search, so an enemy 10000 units or farther away is
                // never picked. Example: enemies at 30 and 12 units leave _lowest at the 12-unit
                // one.
                float _distance = 10000.0f;
                foreach (GameObject _enemy in _module.EnemyList)
                {
                    if (_enemy != null)
                    {
                        Character _char = _enemy.GetComponent<Character>();
                        float _tempDist = Vector3.Distance(a_character.transform.position, _enemy.transform.position);
                        // Distance is computed before the Character check, but entries without a
                        // Character or of an allied faction never replace the current best.
                        if (_char != null && _tempDist < _distance && FactionManager.IsEnemy(a_character, _char))
                        {
                            _lowest = _char;
                            _distance = _tempDist;
                        }
                    }
                }

                if (_lowest != null)
                {
                    Vector3 _spawnSource = Vector3.zero;
                    if (a_character is Player)
                    {
                        _spawnSource = (a_character as Player).m_leftHand.position;
                    }
                    else
                    {
                        _spawnSource = a_character.transform.position;
                    }

                    ParticleManager.SpawnRaijinLightning(_spawnSource, a_character.AilmentParticleSpawnPoint.gameObject);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaijinZap);
                    // Spawned at the target's position; the radius is set on the component before
                    // Initialize so the value is already in place when Initialize runs.
                    RaijinChain _cmp = ((GameObject)GameObject.Instantiate(s_chainObject, _lowest.transform.position, Quaternion.identity)).GetComponent<RaijinChain>();
                    _cmp.m_chainSearchRadius = SEARCH_RADIUS;
                    _cmp.Initialize(a_character, _lowest, CHAIN_DAMAGE);
                }
            }
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：连锁闪电");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathRaijinIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathRaijinIcon") as Texture2D;
        }
        return s_icon;
    }
}
