/*
 * Runs the dragon boss room. On the first visit Initialize spawns the dragon, locks the module,
 * passes it the names and positions of the path warning markers plus their bounding box, and shows
 * the boss HUD. Update releases the lock once the boss object is gone. When the module allows
 * leaving, it drops loot, restores the level's music and calls FinishRoom. On a revisit FinishRoom
 * runs at once; it shows the door hidden in Start, destroys the finish barrier, enables the jump
 * pad and disables the component.
 */
using UnityEngine;

public class DragonBossEvent : RoomEvent 
{
	private const string BOSS_NAME = "The Burrower";
	
	public GameObject FinishBarrier;
	public GameObject JumpPad;
	public GameObject BossSpawnPosition;

    public GameObject Loot;

    public GameObject LootSpawnPoint;

    public GameObject[] Extensions;

	private DragonPiece m_boss;



	public Transform[] m_pathWarningPositions;


	public GameObject m_doorToDeactivate;
	
	#region Methods
	public override void Initialize( Module a_module, bool a_previouslyVisited = false, object a_savedData = null )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );

        // Extension objects and all their children move to the Default layer, except objects
        // already on the minimap layer. This runs on every visit.
        for ( int i = Extensions.Length - 1; i >= 0; --i )
        {
            ChangeLayers( Extensions[i].transform );
        }

		if ( !m_previouslyVisited )
		{
			GameObject _bossMGameObject = GameObject.Instantiate( Resources.Load(
				EnemyTypeExtensions.ResourcePath( EnemyType.ENEMY_Dragon ) ),
				BossSpawnPosition.transform.position, Quaternion.identity ) as GameObject;
			m_module.UpdateCurrentEnemyRoomCount( _bossMGameObject );
			m_module.ForceLock = true;
			
			m_boss = _bossMGameObject.GetComponent<DragonPiece>();

			string[] _pathWarningKeys = new string[m_pathWarningPositions.Length];
			Vector3[] _pathWarningValues = new Vector3[m_pathWarningPositions.Length];

			float _boundLeft = Mathf.Infinity;
			float _boundRight = Mathf.NegativeInfinity;
			float _boundBottom = Mathf.Infinity;
			float _boundTop = Mathf.NegativeInfinity;

			// Keys and values are parallel arrays, matched by index. The loop also takes the min
			// and max x and y: markers at (2, 5) and (8, 1) give left 2, right 8, bottom 1 and top
			// 5. With no markers the bounds stay infinite.
			for ( int i = m_pathWarningPositions.Length - 1; i >= 0; --i )
			{
				_pathWarningKeys[i] = m_pathWarningPositions[i].name;
				_pathWarningValues[i] = m_pathWarningPositions[i].position;

				if ( _pathWarningValues[i].x < _boundLeft )
				{
					_boundLeft = _pathWarningValues[i].x;
				}

				if ( _pathWarningValues[i].x > _boundRight )
				{
					_boundRight = _pathWarningValues[i].x;
				}

				if ( _pathWarningValues[i].y < _boundBottom )
				{
					_boundBottom = _pathWarningValues[i].y;
				}

				if ( _pathWarningValues[i].y > _boundTop )
				{
					_boundTop = _pathWarningValues[i].y;
				}
			}

			m_boss.PathWarningKeys = _pathWarningKeys;
			m_boss.PathWarningValues = _pathWarningValues;
			m_boss.LeftBoundary = _boundLeft;
			m_boss.RightBoundary = _boundRight;
			m_boss.TopBoundary = _boundTop;
			m_boss.BottomBoundary = _boundBottom;

			m_gameManager.GUI.ActivateBossHUD( "地洞", m_boss, null );
		}
		else
		{
            FinishRoom();
		}
	}
	
	public void Start()
	{
        if ( m_doorToDeactivate != null && !m_previouslyVisited )
        {
            m_doorToDeactivate.SetActive( false );
        }
	}

	public override object UnInitialize()
	{
		return base.UnInitialize();
	}
	
	public void Update()
	{
		if ( !m_initialized )
		{
			return;
		}

		// Unity compares a destroyed boss equal to null. Clearing ForceLock makes this branch run
		// only once, and it also hides the boss HUD.
		if ( m_boss == null && m_module.ForceLock )
		{
			m_module.ForceLock = false;
			m_gameManager.GUI.DeactivateBossHUD();
		}

		if ( m_module.RoomChangeAllowed() )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );
			ParticleManager.SpawnItemPoofParticle( LootSpawnPoint.transform.position );
			GameObject.Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);
            // For a theme not listed, no music call is made.
            switch ( m_gameManager.Level.LevelTheme )
			{
			case LevelManager.LevelType.LEVEL_Spring:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Spring, true, false );
				break;
			case LevelManager.LevelType.LEVEL_Summer:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Summer, true, false );
				break;
			case LevelManager.LevelType.LEVEL_Fall:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Fall, true, false );
				break;
			case LevelManager.LevelType.LEVEL_Winter:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Winter, true, false );
				break;
			case LevelManager.LevelType.LEVEL_Astral:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Astral, true, false );
				break;
			}

		    FinishRoom();
		}
	}


    private void FinishRoom()
    {
        if ( m_doorToDeactivate != null )
        {
            m_doorToDeactivate.SetActive( true );
        }
        GameObject.Destroy( FinishBarrier );
		this.JumpPad.SetActive( true );

    	// Disabling stops Update, so the loot and music run once.
    	enabled = false;
    }


    private void ChangeLayers( Transform _obj )
    {
        if ( _obj.gameObject.layer != Layer.MinimapGui )
        {
            _obj.gameObject.layer = Layer.Default;
        }

        for ( int i = _obj.childCount - 1; i >= 0; --i )
        {
            ChangeLayers( _obj.GetChild( i ) );
        }
    }
	#endregion
}
