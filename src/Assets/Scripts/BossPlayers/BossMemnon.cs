/*
 * Boss with 1.5 times the base max health and its own colors that records its defeat in the story
 * when the base kill succeeds.
 */
using UnityEngine;

public class BossMemnon : BossPlayer
{
    private const float HEALTH_MULTIPLIER = 1.5f;

    protected override void Start()
    {
        // Scaled before base.Start so the base setup sees the raised value; for example, 333
        // becomes floor(499.5) = 499.
        m_eMaxHealth = Mathf.FloorToInt(m_eMaxHealth * HEALTH_MULTIPLIER);
        base.Start();
        // Set Colors
        m_primaryColor = new Color(0.746f, 0.218f, 0.094f);
        m_secondaryColor = new Color(0.863f, 0.34f, 0.215f);
    }

    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            StoryManager.SetDefeatedMemnonPlayer();
            return true;
        }
        return false;
    }
}
