/*
 * Declares the surface kinds and holds a collider's path name, direction flag and side.
 */
using UnityEngine;

public class DragonRumbleTrigger : MonoBehaviour
{
    public enum RumbleSide
    {
        Leftwall,
        Rightwall,
        Floor,
        Ceiling,
    }

    public string m_pathName;
    public bool m_pathReversed;
    public RumbleSide m_Direction;

    public void Awake()
    {

    }
}
