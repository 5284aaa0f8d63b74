/*
 * Removes itself when the level's module changes; Initialize subscribes to ModuleChanged and must
 * run before the component is destroyed, because OnDestroy unsubscribes through m_level.
 */
using UnityEngine;

public class GranBwaBreathEffect : MonoBehaviour
{
    private LevelManager m_level = null;

    public void Initialize()
    {
        m_level = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level;
        m_level.ModuleChanged += Level_ModuleChanged;
    }
    
    private void Level_ModuleChanged()
    {
        Destroy(this);
    }
    
    protected void OnDestroy()
    {
        m_level.ModuleChanged -= Level_ModuleChanged;
    }
}
