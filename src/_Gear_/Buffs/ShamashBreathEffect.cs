/*
 * Keeps this component alive for a given time or until the level's module changes, whichever comes
 * first; OnDestroy unsubscribes using m_level, so Initialize must have run.
 */
using UnityEngine;

public class ShamashBreathEffect : MonoBehaviour
{
    private LevelManager m_level;


    public void Initialize(float a_lifetime)
    {
        m_level = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level;
        m_level.ModuleChanged += Level_ModuleChanged;

        Destroy(this, a_lifetime);
    }

    private void Level_ModuleChanged()
    {
        Destroy(this);
    }

    void OnDestroy()
    {
        m_level.ModuleChanged -= Level_ModuleChanged;
    }
}
