using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Items move between the active and inactive lists. At most 1 is active while Threshold &lt; 2,
/// otherwise 2.
/// </summary>
public class AI_BossFinal : EnemyAI {

	// other time constants
	private const float ITEM_SWITCH_TIME = 5.0f;	// one item every ITEM_SWITCH_TIME seconds
	private const float DEAD_ITEM_TIME = 1.0f;		// spawn a new item 1 second after the old one explodes

    // additional fail safe
    private const float m_noActiveItemEmergencyTime = 5.0f;

	// debug mode
	public bool m_debugMode;

	private BossFinal m_boss;
	private List<AI_BossFinalItem> m_activeItems;
	private List<AI_BossFinalItem> m_inactiveItems;
	private float m_itemSwitchTimer;
	private float m_deadItemTimer;
	private bool m_forceWait;

    private bool m_disable;

    private float m_noActiveItemEmergencyTimer;
    private bool m_emergencyTimerInactive;

	protected override void Awake() {
		base.Awake();

		m_activeItems = new List<AI_BossFinalItem>();
		m_inactiveItems = new List<AI_BossFinalItem>();
		// Infinity marks a stopped timer, and subtracting deltaTime leaves it Infinity.
		m_itemSwitchTimer = Mathf.Infinity;
		m_deadItemTimer = Mathf.Infinity;
		m_forceWait = false;

        m_disable = false;

        m_emergencyTimerInactive = true;
	}

	protected override void Start() {
        if (m_disable) {
            return;
        }

		base.Start();
		
		m_boss = m_character as BossFinal;

		// debug stuff
		if (!m_debugMode) {
            // In debug mode the shield is never spawned, so items never start.
            m_boss.ShowOff(InitializeShield);
		}
		else {
            m_boss.ShowOff(DoNothing);
		}
	}

	protected override void Update() {
        if (m_disable) {
            return;
        }

		base.Update();

		// update timers
		m_itemSwitchTimer -= Time.deltaTime;
		m_deadItemTimer -= Time.deltaTime;

		// if there are no active items, or the current state is inactive, stop rotation
        if (m_activeItems.Count == 0) {
            // With no active items the rotation stops. Once the shield is up, the emergency timer
            // retries StartAction 5 s after the last item left, then every DEAD_ITEM_TIME (1 s).
            m_itemSwitchTimer = Mathf.Infinity;

            if (!m_emergencyTimerInactive) {
                m_noActiveItemEmergencyTimer -= Time.deltaTime;
                if (m_noActiveItemEmergencyTimer < 0) {
                    StartAction();
                    m_noActiveItemEmergencyTimer = DEAD_ITEM_TIME;
                }
            }
        }
        else if (m_itemSwitchTimer < 0 && m_inactiveItems.Count > 0) {
            m_noActiveItemEmergencyTimer = m_noActiveItemEmergencyTime;

            // The oldest active item returns, and ItemReturnListener then starts another.
            m_activeItems[0].Return(m_boss.ItemIdlePath, ItemReturnListener);

            if (m_activeItems.Count == 1) {
                // With one active item the timer stops until StartAction restarts it.
                m_itemSwitchTimer = Mathf.Infinity;
            }
            else if (m_activeItems.Count == 2) {
                m_itemSwitchTimer = ITEM_SWITCH_TIME;
            }
        }
        else {
            m_noActiveItemEmergencyTimer = m_noActiveItemEmergencyTime;
        }

        // if the item is dead and not waiting, spawn a new one
        if (m_deadItemTimer < 0 && !m_forceWait) {
            if (m_boss != null && m_boss.GetComponent<CharacterController>() != null) {
                // Boss colliders stay off while items attack, and ItemDeadListener turns them back
                // on.
                m_boss.GetComponent<CapsuleCollider>().enabled = false;
                m_boss.GetComponent<CharacterController>().enabled = false;
            }

            StartAction();
            m_deadItemTimer = Mathf.Infinity;
        }

		// check to see whether or not items are yet to be destroyed
		for (int i = m_activeItems.Count - 1; i >= 0; i--) {
			// Destroyed Unity objects compare equal to null, so they are purged here.
			if (m_activeItems[i] == null) {
				m_activeItems.RemoveAt(i);
			}
		}
		for (int i = m_inactiveItems.Count - 1; i >= 0; i--) {
			if (m_inactiveItems[i] == null) {
				m_inactiveItems.RemoveAt(i);
			}
		}
	}

	// once the show-off has finished
	private void InitializeShield() {
        if (m_disable) {
            return;
        }

        m_boss.SpawnShield(PostShieldSpawn);
	}

	// activates an item if there is room for one
	public void StartAction() {
        if (m_disable) {
            return;
        }

		int maxActive = (m_boss.Threshold < 2) ? 1: 2;

		// if we can add an item, shuffle inactive items and add one
		if (m_activeItems.Count < maxActive && m_inactiveItems.Count != 0) {
			
			// create just a little more drama
			m_inactiveItems.Shuffle();
			// Taking the last element lets RemoveAt avoid shifting the list.
			m_activeItems.Add(m_inactiveItems[m_inactiveItems.Count - 1]);
			m_inactiveItems.RemoveAt(m_inactiveItems.Count - 1);
			m_activeItems[m_activeItems.Count - 1].Attack();

			// start the item switch timer if needed
			if (m_itemSwitchTimer == Mathf.Infinity) {
				m_itemSwitchTimer = ITEM_SWITCH_TIME;
			}
		}
	}

	// when the boss has put up his shield ready to roll
	public void PostShieldSpawn() {
        if (m_disable) {
            return;
        }
        
        m_emergencyTimerInactive = false;

		// Threshold 2 starts two items at once. Each StartAction still respects the cap.
		if (m_boss.Threshold == 2) {
			StartAction();
			StartAction();
		}
		else {
			StartAction();
		}
	}

	// used as a dummy message to keep the boss idle while his actions wind down
	public void DoNothing() {
	}

	// messages for keeping ahold of the item's spawn / death / return
	public void ItemSpawnedListener(AI_BossFinalItem a_item) {
        if (m_disable) {
            return;
        }

		a_item.DeadCallback = ItemDeadListener;
		m_inactiveItems.Add(a_item);
	}

	public void ItemReturnListener(AI_BossFinalItem a_item) {
        if (m_disable) {
            return;
        }
        
        m_activeItems.Remove(a_item);
		m_inactiveItems.Add(a_item);
		StartAction();
	}

	public void ItemDeadListener(AI_BossFinalItem a_item) {
        if (m_disable) {
            return;
        }
        
        m_activeItems.Remove(a_item);
		m_inactiveItems.Remove(a_item);

        // re-enable the colliders once every item has exploded
        if (m_activeItems.Count + m_inactiveItems.Count == 0) {
            if (m_boss != null && m_boss.GetComponent<CharacterController>() != null) {
                m_boss.GetComponent<CapsuleCollider>().enabled = true;
                m_boss.GetComponent<CharacterController>().enabled = true;
            }

            m_boss.DespawnShield(PostShieldSpawn);

            m_emergencyTimerInactive = true;
        }
        else {
		    m_deadItemTimer = DEAD_ITEM_TIME;
        }
	}

	public bool ForceWait {
		get { return m_forceWait; }
		set { m_forceWait = value; }
	}

    public bool DisableAI {
        get { return m_disable; }
        set { m_disable = value; }
    }
}
