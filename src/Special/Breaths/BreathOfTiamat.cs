/*
 * Summons allied grunts at the caster when the breath is used. UseItem picks the cast point, plays
 * four sounds and attaches a TiamatBreathEffect to the caster, passing it the spawn count and the
 * caster's faction. That component's coroutine spawns one grunt every 0.1 seconds. It gives each
 * grunt the caster's faction and an ally minimap icon, and points its AI at the first grunt-type
 * enemy in a copy of the current module's enemy list. The component removes itself once all grunts
 * are spawned.
 */
using UnityEngine;
using System.Collections;

public class BreathOfTiamat : Breath
{
    /// <summary>
    /// With the 0.1 second wait after each spawn, five grunts take about half a second to appear.
    /// </summary>
    private const int NUM_GRUNTS_TO_SPAWN = 5;
    
    private static Texture2D s_icon = null;
    
    public BreathOfTiamat()
    {
        m_type = BreathType.BREATH_Tiamat;
    }
    
    public override string GetDescription()
    {
        return Localize.String("召唤提亚马特的幼体为你战斗。");
    }
    
    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            Vector3 _position = Vector3.zero;
            if (a_character is Player)
            {
                _position = (a_character as Player).m_leftHand.position;
            }
            else
            {
                _position = a_character.transform.position;
            }

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_TimatWave);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath, 0.06f);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt, 0.12f);

            // Each use adds a new component to the caster, so repeated uses run their own spawn
            // loops side by side.
            TiamatBreathEffect _effect = a_character.gameObject.AddComponent<TiamatBreathEffect>();
            _effect.Initialize(_position, NUM_GRUNTS_TO_SPAWN, a_character.Faction);
        }
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("使用：召唤随从");
    }
    
    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathTiamatIcon") as Texture2D;
        }
        return s_icon;
    }
    
    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathTiamatIcon") as Texture2D;
        }
        return s_icon;
    }
}

public class TiamatBreathEffect : MonoBehaviour
{
    private Vector3 m_position;
    private int m_numToSpawn;
    private int m_factionNum;
    private GameManager m_gameManager;
    /// <summary>
    /// Copy of the module's enemy list, taken once when spawning begins; enemies added to the
    /// module later are not in it.
    /// </summary>
    private System.Collections.Generic.List<GameObject> m_enemyList = null;
    
    public void Initialize(Vector3 a_position, int a_numToSpawn, int a_factionNum)
    {
        m_position = a_position;
        m_numToSpawn = a_numToSpawn;
        m_factionNum = a_factionNum;

        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Started by method name, so this string must match SpawnGrunts.
        StartCoroutine("SpawnGrunts");
    }

    private IEnumerator SpawnGrunts()
    {
        int _spawnedGrunts = 0;
        ParticleManager.SpawnTiamatBreathParticle(m_position);

        m_enemyList = new System.Collections.Generic.List<GameObject>(m_gameManager.Level.CurrentModule.EnemyList);

        while (_spawnedGrunts < m_numToSpawn)
        {
            string _path = string.Empty;
            // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1: an
            // even split between the mage and the shield grunt.
            if (Random.Range(0, 2) == 0)
            {
                _path = "Characters/Enemies/ShieldGruntMageTiamat";
            }
            else
            {
                _path = "Characters/Enemies/ShieldGruntTiamat";
            }

            // Reordered before every grunt, so the first match found below can differ from one
            // grunt to the next.
            m_enemyList.Shuffle();

            Enemy _grunt = (Instantiate(Resources.Load(_path) as GameObject, m_position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
            _grunt.DifficultyLevel = 8;
            _grunt.Faction = m_factionNum;
            _grunt.MapIcon.GetComponent<MinimapIcon>().Type = MinimapIcon.IconType.ICON_Ally;

            if (_grunt.transform.GetComponent<EnemyAI>() != null)
            {
                Character _target = null;

                if (m_enemyList != null)
                {
                    for (int i = 0; i < m_enemyList.Count; ++i)
                    {
                        // Entries for enemies destroyed since the copy was taken compare equal to
                        // null in Unity and are skipped.
                        if (m_enemyList[i] != null)
                        {
                            // Only these four kinds are picked as targets, and the first one in
                            // list order wins; when none is found, SetAttackTarget is not called.
                            if (m_enemyList[i].GetComponent<Grunt>() != null ||
                                m_enemyList[i].GetComponent<GruntMage>() != null ||
                                m_enemyList[i].GetComponent<Stalker>() != null ||
                                m_enemyList[i].GetComponent<Brute>() != null)
                            {
                                _target = m_enemyList[i].GetComponent<Character>();
                                break;
                            }
                        }
                    }

                    if (_target != null)
                    {
                        _grunt.transform.GetComponent<EnemyAI>().SetAttackTarget(_target);
                    }
                }
            }

            _spawnedGrunts++;
            yield return new WaitForSeconds(0.1f);
        }

        // Removes only this component, not the caster's GameObject it sits on.
        Destroy(this);
    }
}
