using UnityEngine;

/// <summary>
/// The snail AI controls the snail boss fight
/// </summary>
public class AI_Snail : EnemyAI
{
	// the face swipe has a cooldown between casts
	private const float m_faceSwipeTime = 5f;

	// whether debug mode's enabled. This causes the boss fight to be frozen
	// during the start up animation.
	public bool m_debugMode;

	// reference to the snail object
	private Snail m_snail;

	// used to check whether to hide in the shell
	// the snail will hide in the shell after a number of attacks
	private int m_numTimesHidden;

	// the snail will stagger typically after being hit in the shell
	// this preemptively stops the snail from doing any cool down based attacks
	// once it has exited the stagger state.
	private bool m_shellStruck;

	// the timer used with the face swipe cooldown
	private float m_faceSwipeTimer;

	/// <summary>
	/// Called before the beginning of the game to initialize
	/// </summary>
	protected override void Awake()
	{
		// initializes the underlying enemy AI
		base.Awake();

		// initializes local variables
		m_shellStruck = false;
		// Starting at 0 makes the first hide check against the 75% threshold.
		m_numTimesHidden = 0;
	}

	/// <summary>
	/// Called right at the start of the game.
	/// </summary>
	protected override void Start()
	{
		// initializes the underlying objects
		base.Start();

		// initializes the snail reference to be the underlying reference
		m_snail = m_character as Snail;

		// causes the snail to either start the fight or wait for debug to finish
		if (!m_debugMode)
		{
			m_snail.Flourish(StartFight);
		}
		else
		{
			// DoNothing ends the chain, so neither loop ever starts in debug mode.
			m_snail.Flourish(DoNothing);
		}
	}

	/// <summary>
	/// Called every frame
	/// </summary>
	protected override void Update()
	{
		// updates the underlying enemy AI
		base.Update();

		// decrements the cooldown timer for the face swipe.
		m_faceSwipeTimer -= Time.deltaTime;
	}

	/// <summary>
	/// Starts the fight loop with the snail by starting the trail
	/// and doing actions.
	/// </summary>
	public void StartFight()
	{
		// both behaviors will repeat
		StartSlimeTrail();
		// The slime trail re-schedules itself through its own callback, independently of the
		// attack chain.
		StartAction();
	}

	/// <summary>
	/// Makes the snail create slime trails by repeatedly using the Slimetrail action
	/// on the snail.
	/// </summary>
	public void StartSlimeTrail()
	{
		// we start the snails slime trail
		m_snail.SpawnSlimeTrail(StartSlimeTrail);
	}

	/// <summary>
	/// Makes the snail perform its next attack. The snail will alternatively hide
	/// in the shell, face swipe, vomit, spawn parasites or sting with the stinger.
	/// </summary>
	public void StartAction()
	{
		// if the snail is struck in the shell, it will come out first forcefully before
		// trying to perform any other actions. The FaceSwipe cooldown timer is reset
		if (m_shellStruck)
		{
			m_snail.EmergeFromShell(StartAction);
			// The face swipe needs the timer below zero, so resetting it here gives at least five
			// seconds before the next swipe after emerging.
			m_faceSwipeTimer = m_faceSwipeTime;
			m_shellStruck = false;
		}
		else
		{
			// checks whether it should hide in the shell.
			if (CheckHideHPThresholds())
			{
				// in alt mode before level 9 the snail will sting,
				// otherwise it will use the parasites
				if (m_snail.m_altMode && m_gameManager.LevelNum < 9)
				{
					// after hiding in the shell the snail will sting
					m_snail.HideInShell(StingChameleon);
				}
				else
				{
					// after hiding in the shell the snail will use the parasites
					m_snail.HideInShell(SpawnFlies);
				}

				// counts the times the snail has hidden
				m_numTimesHidden++;
			}
			else
			{
				// if we're not hidden in the shell, and the facewipe
				// cooldown has ended, the snail will use a facewipe
				if (!m_snail.Hidden && m_faceSwipeTimer < 0.0f)
				{
					// The timer is never set before the first action and Update keeps lowering it,
					// so the first swipe can come as soon as the fight starts.
					m_snail.FaceSwipe(StartAction);
					m_faceSwipeTimer = m_faceSwipeTime;
				}
				else
				{
					// if the facewipe is on cooldown, and the snail is 
					// not hidden, the snail will then use the VomitAttack
					// which is a projectile attack.
					if(!m_snail.Hidden)
					{
						m_snail.Vomit(StartAction);
					}
					else
					{
						// if the snail is hidden the snail will instead
						// create parasites or use the sting attack.
						int attackNum = Random.Range(0, 2);
						// In alt mode before level 9, the sting is forced, so parasites never come
						// from this branch there.
						if (m_snail.m_altMode && m_gameManager.LevelNum < 9)
						{
							attackNum = 1;
						}

						switch (attackNum)
						{
							case 0:
								m_snail.SpawnParasites(StartAction);
								break;
							case 1:
								m_snail.StingChameleon(StartAction);
								break;
						}

					}
				}
			}
		}
	}

	/// <summary>
	/// Whether the snail should hide inside the shell.
	/// </summary>
	/// <returns><c>true</c>, if the snail should hide, <c>false</c> otherwise.</returns>
	private bool CheckHideHPThresholds()
	{
		// gets the percentage of the snail's HP and compares it with the threshold
		// for the number of times hidden.
		switch (m_numTimesHidden)
		{
			case 0:
				// Each hide only checks the next threshold, so the snail hides at most three
				// times. With MaxHealth 200 and CurrentHealth 140, 0.7 < 0.75 triggers the first
				// hide. The float casts keep integer division from giving 0. If health has already
				// fallen below 25%, the remaining hides happen on consecutive actions.
				return (float)m_snail.CurrentHealth / (float)m_snail.MaxHealth < 0.75f;
			case 1:
				return (float)m_snail.CurrentHealth / (float)m_snail.MaxHealth < 0.5f;
			case 2:
				return (float)m_snail.CurrentHealth / (float)m_snail.MaxHealth < 0.25f;
			default:
				return false;
		}
	}

	/// <summary>
	/// Start spawning flies and then repeat the actions when done.
	/// </summary>
	public void SpawnFlies()
	{
		m_snail.SpawnParasites(StartAction);
	}

	/// <summary>
	/// Start the sting attack and then repeat the actions when done.
	/// </summary>
	public void StingChameleon()
	{
		m_snail.StingChameleon(StartAction);
	}

	/// <summary>
	/// Makes the snail stagger and perform the staggered snail animation.
	/// </summary>
	public void OnShellStruck()
	{
		// The flag is read by the next StartAction, which makes the snail emerge before anything
		// else.
		m_shellStruck = true;
		m_snail.OnShellHit();
	}

	/// <summary>
	/// Clears the shell struck flag.
	/// </summary>
	public void ClearShellStruck()
	{
		m_shellStruck = false;
	}

	/// <summary>
	/// Called on enemies when they take damage.
	/// </summary>
	/// <param name="a_damageSource">the character who dealt the damage</param>
	public override void OnTakeDamage(Character a_damageSource)
	{
	}

	/// <summary>
	/// Is used when debug mode is toggled on.
	/// </summary>
	public void DoNothing()
	{
	}
}
