/*
 * Shows a door that moves on y between DownScale (open) and its starting height (closed). The door
 * eases toward open while the current module allows room changes and the door is not locked;
 * otherwise it eases toward closed. Start asks the linked ExitPoints whether the neighbouring
 * module is locked and, if so, shows the lock. UnlockDoor dissolves the chains, drops the lock as
 * a physics body, and then marks the neighbour module unlocked in Level.Modules. ExitPoints reads
 * Locked and Unlocking to block transitions and prevent a second unlock.
 */
using UnityEngine;
using System.Collections;

public class LockedDoor : MonoBehaviour {

    private const float DownScale = 0.1f;
    private const float SpeedAdjuster = 4.5f;
    public ExitPoints m_exitPoint;
    public GameObject m_lock;
    public GameObject m_arrow;
    private float UpScale;
    private bool m_locked;
    private bool m_unlocking;
    private Collider m_lockCollider;
    private GameManager m_gameManager;
	private Module m_Module;
    private bool StartBlinking = false;

// Use this for initialization
	void Start () {
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>( );
        m_Module = m_gameManager.Level.CurrentModule;
        // The starting y scale is kept as the closed height before Start shrinks the door if it is
        // unlocked.
        UpScale = transform.localScale.y;
        if(m_exitPoint && m_exitPoint.ExitIsLocked && m_lock)
        {
            m_lock.SetActive( true );
            m_locked = true;
            // Uses the lock's own collider, or else the first one in its children. The collider
            // stays disabled until the lock is dropped.
            m_lockCollider = (m_lock.collider != null) ? m_lock.collider : m_lock.GetComponentInChildren<Collider>();
            m_lockCollider.enabled = false;
        }
        else
        {
            m_locked = false;
        }
        if(!m_locked)
        {
            transform.localScale = new Vector3( 1, DownScale, 1 );
        }
        else
        {
            transform.localScale = new Vector3( 1, UpScale, 1 );
        }
	}
	
	// Update is called once per frame
	void Update () {

		if(m_Module.RoomChangeAllowed() && !m_locked)
        {
            // The Lerp t is deltaTime × 4.5, about 0.075 at 60 fps, so each frame closes 7.5% of
            // the remaining gap and the door approaches DownScale without exactly reaching it.
            transform.localScale = new Vector3( 1, Mathf.Lerp( transform.localScale.y, DownScale, Time.deltaTime * SpeedAdjuster ), 1 );
            // Starts the arrow loop only once. The first blink comes 1 s later, then the arrow
            // shows for 1 s and hides for 0.5 s, repeating.
            if(m_arrow != null && !StartBlinking)
            {
                Invoke("StartBlinkingArrow", 0.5f);
                StartBlinking = true;
            }
        }
        else
        {
            transform.localScale = new Vector3( 1, Mathf.Lerp( transform.localScale.y, UpScale, Time.deltaTime * SpeedAdjuster ), 1 );
        }
	}

    public void UnlockDoor()
    {
        m_unlocking = true;
        StartCoroutine( "DoUnlockDoor" );
    }

    /// <summary>
    /// The dissolve value moves from 1 toward -1 at 4.5 per second, so the loop ends after about
    /// 0.22 s, once it passes below 0. The lock's renderer needs at least two materials.
    /// </summary>
    IEnumerator DoUnlockDoor()
    {
        Material _chains = m_lock.renderer.materials[1];
        float _dissolve = 1.0f;

        while(_dissolve >= 0.0f)
        {
            _dissolve = Mathf.MoveTowards( _dissolve, -1.0f, Time.deltaTime * SpeedAdjuster);
            _chains.SetFloat( "_Dissolve", _dissolve );
            yield return null;
        }

        m_lock.transform.parent = null;
        m_lock.AddComponent<Rigidbody>( );
        m_lock.tag = "CleanUp";
        m_lockCollider.enabled = true;

        // Locked stays true for these 1.3 s, so ExitPoints still refuses the transition until the
        // lock has fallen.
        yield return new WaitForSeconds(1.3f);

        UnlockExit();
        m_unlocking = false;
        m_locked = false;
    }

    /// <summary>
    /// Uses the same neighbour offsets as ExitIsLocked. The cell is not null-checked; Start locks
    /// the door only when ExitIsLocked found a module there.
    /// </summary>
    private void UnlockExit()
    {
        if(m_exitPoint.m_transitionType == ExitPoints.TransitionType.TRANSITION_Normal)
        {
            int x = m_Module.X, z = m_Module.Z;

            switch (m_exitPoint.m_controlDirection)
            {
                case Direction.DIRECTION_Forward:                    
                    {
                        m_gameManager.Level.Modules[x, z + 1].IsLocked = false;
                        break;
                    } 
                case Direction.DIRECTION_Left:
                    {
                        m_gameManager.Level.Modules[x - 1, z].IsLocked = false;
                        break;
                    } 
                case Direction.DIRECTION_Right:
                    {
                        m_gameManager.Level.Modules[x + 1, z].IsLocked = false;
                        break;
                    } 
                case Direction.DIRECTION_Back:
                    {
                        m_gameManager.Level.Modules[x, z - 1].IsLocked = false;
                        break;
                    } 
                default: { break; }
            }
        }
    }

    private void StartBlinkingArrow()
    {
        Invoke("TurnArrowOn", 0.5f);
    }

    private void TurnArrowOn()
    {
        m_arrow.SetActive(true);
        Invoke("TurnArrowOff", 1f);
    }

    private void TurnArrowOff()
    {
        m_arrow.SetActive(false);
        Invoke("TurnArrowOn", 0.5f);
    }

    public bool Locked { get { return m_locked; } }
    public bool Unlocking { get { return m_unlocking; } }
}
