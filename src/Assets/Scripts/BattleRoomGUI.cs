/*
 * Drives a test scene through immediate-mode buttons that pick and spawn a player prefab, batches
 * of enemies and pickups, and that set a level theme with optional enemy population. Start finds
 * the tagged GameManager and resets persistent game state. OnGUI then redraws every button on each
 * GUI pass, and each click either changes a selection field or calls a spawn method that writes
 * into the GameManager and its current level module. Only one player and one pickup exist at a
 * time, because each spawn destroys the previous instance, while enemies accumulate in the
 * module's list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class BattleRoomGUI : MonoBehaviour
{

#region CLASS_MEMBERS

	#region PUBLIC_MEMBERS

	public Transform	m_playerSpawnPoint;
	public Transform	m_enemySpawnPoint;
	public Transform	m_pickupSpawnPoint;

	public GameObject[]	m_players;
	public GameObject[]	m_enemies;
	public GameObject[]	m_pickups;

	public GUIStyle		m_playerStatStyle;
	public GUIStyle		m_enemyStatStyle;

	#endregion
	#region PRIVATE_MEMBERS

	private GameManager m_gameManager;

	private GameObject	m_curPlayer;
	private int			m_curPlayerNum;

	private int			m_curEnemyNum;
	private int			m_numEnemies;
	/// <summary>
	/// Enemy difficulty is kept between 1 and 9 by the buttons in DrawSpawnEnemyButton.
	/// </summary>
	private int			m_enemyDifficulty = 1;
	private bool		m_spawnEnemies;
	private List<GameObject> m_enemyList;

	private GameObject	m_curPickup;
	private int			m_curPickupNum;

	/// <summary>
	/// Level difficulty, kept between 1 and 9. It is applied only when m_spawnEnemies is set at the
	/// moment the theme changes.
	/// </summary>
	private int			m_levelDifficulty = 1;
	private LevelTheme  m_theme;

	#endregion

#endregion

#region PROPERTIES
#endregion

#region CLASS_METHODS

	//////////////////////////////////////////////////////////////////////////
	///  Public Inherited Methods
	//////////////////////////////////////////////////////////////////////////

	void Start () 
	{
		GameStats.InitializeStats(1);

		m_curPlayer = null;
		m_curPlayerNum = 0;

		m_curEnemyNum = 0;
		m_numEnemies = 1;
		m_spawnEnemies = false;

		m_theme = LevelTheme.THEME_Winter;

		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

		if(m_gameManager == null)
		{
			Debug.LogWarning("游戏管理员不在战斗室中");
		}
		else
		{
			PersistentManager.ResetGame();
		}
	}
	
	void Update () 
	{

	}  // End of Update()

	void OnGUI()
	{
		DrawSpawnPlayerButton();
		DrawPlayerStats();

		DrawSpawnEnemyButton();
		DrawEnemyStats();

		DrawSpawnPickupButton();

		DrawChangeThemeButton();
	}  // End of OnGUI()

	private void DrawSpawnPlayerButton()
	{
		if(GUI.Button(new Rect(20, 20, 30, 40), "<"))
		{
			// Adding the array length before subtracting keeps the index non-negative when
			// wrapping backward: with three prefabs, index 0 becomes (0 + 3 - 1) % 3 = 2.
			m_curPlayerNum = (m_curPlayerNum + m_players.Length - 1) % m_players.Length;
		}

		if(GUI.Button(new Rect(50, 20, 150, 40), "出现大量新玩家\n" + m_players[m_curPlayerNum].name))
		{
			SpawnPlayer();
		}

		if(GUI.Button(new Rect(200, 20, 30, 40), ">"))
		{
			m_curPlayerNum = (m_curPlayerNum + 1) % m_players.Length;
		}
	}

	private void DrawSpawnEnemyButton()
	{
		// The three left buttons on rows 100, 120 and 140 lower the enemy type, the count and the
		// difficulty; the right buttons on the same rows raise them.
		if(GUI.Button(new Rect(20, 100, 30, 20), "<"))
		{
			m_curEnemyNum = (m_curEnemyNum + m_enemies.Length - 1) % m_enemies.Length;
		}

		if(GUI.Button(new Rect(20, 120, 30, 20), "<"))
		{
			// The count can reach zero, and then a spawn click only clears the module's enemy
			// list.
			m_numEnemies = Mathf.Max(0, m_numEnemies - 1);
		}

		if(GUI.Button(new Rect(20, 140, 30, 20), "<"))
		{
			m_enemyDifficulty = Mathf.Max(1, m_enemyDifficulty - 1);
		}

		if(GUI.Button(new Rect(50, 80, 150, 80), "出现大量新敌人\n" + m_enemies[m_curEnemyNum].name + "\n计数:" + m_numEnemies.ToString() + "\n关卡:" + m_enemyDifficulty.ToString()))
		{
			// Each click starts a separate coroutine, so clicking during a spawn runs batches side
			// by side, and each new batch first clears the module's enemy list.
			StartCoroutine("SpawnEnemy");
		}

		if(GUI.Button(new Rect(200, 140, 30, 20), ">"))
		{
			m_enemyDifficulty = Mathf.Min(9, m_enemyDifficulty + 1);
		}

		if(GUI.Button(new Rect(200, 120, 30, 20), ">"))
		{
			// The count has no upper bound.
			m_numEnemies++;
		}

		if(GUI.Button(new Rect(200, 100, 30, 20), ">"))
		{
			m_curEnemyNum = (m_curEnemyNum + 1) % m_enemies.Length;
		}
	}

	private void DrawSpawnPickupButton()
	{
		if(GUI.Button(new Rect(20, 180, 30, 40), "<"))
		{
			m_curPickupNum = (m_curPickupNum + m_pickups.Length - 1) % m_pickups.Length;
		}

		if(GUI.Button(new Rect(50, 180, 150, 40), "Spawn New Pickup\n" + m_pickups[m_curPickupNum].name))
		{
			SpawnPickup();
		}

		if(GUI.Button(new Rect(200, 180, 30, 40), ">"))
		{
			m_curPickupNum = (m_curPickupNum + 1) % m_pickups.Length;
		}
	}

	private void DrawChangeThemeButton()
	{
		if(GUI.Button(new Rect(20, 260, 30, 20), "<"))
		{
			int numValues = System.Enum.GetNames(typeof(LevelTheme)).Length;
			// Uses the same backward wrap as the prefab lists, over the LevelTheme values: Winter,
			// value 0, steps back to Astral, value 4.
			m_theme = (LevelTheme)(((int)m_theme + numValues - 1) % numValues);
		}

		if(GUI.Button(new Rect(20, 280, 30, 20), "<"))
		{
			m_levelDifficulty = Mathf.Max(m_levelDifficulty - 1, 1);
		}

		if(GUI.Button(new Rect(20, 300, 30, 20), "<"))
		{
			m_spawnEnemies = false;
		}

		// The label shows the part of the theme name after its underscore, e.g. Winter for
		// THEME_Winter.
		if(GUI.Button(new Rect(50, 240, 150, 80), "更改主题\n主题:" + m_theme.ToString().Split('_')[1] + "\n关卡:" + m_levelDifficulty.ToString() + "\n大量出现:" + m_spawnEnemies.ToString()))
		{
			ChangeTheme();
		}

		if(GUI.Button(new Rect(200, 300, 30, 20), ">"))
		{
			m_spawnEnemies = true;
		}

		if(GUI.Button(new Rect(200, 280, 30, 20), ">"))
		{
			m_levelDifficulty = Mathf.Min(m_levelDifficulty + 1, 9);
		}

		if(GUI.Button(new Rect(200, 260, 30, 20), ">"))
		{
			int numValues = System.Enum.GetNames(typeof(LevelTheme)).Length;
			m_theme = (LevelTheme)(((int)m_theme + 1) % numValues);
		}
	}
	//////////////////////////////////////////////////////////////////////////
	///  Private Methods
	//////////////////////////////////////////////////////////////////////////

	private void SpawnPlayer()
	{
		if(m_curPlayer != null)
		{
			Destroy(m_curPlayer);
		}
		
		// The prefab is placed at the spawn point with no rotation, and then replaces the
		// GameManager's active players with a one-element array holding it.
		m_curPlayer = Instantiate(m_players[m_curPlayerNum], m_playerSpawnPoint.position, Quaternion.identity) as GameObject;
		
		// It is set up as player 1 and accepts any input type.
		m_curPlayer.GetComponent<Player>().PlayerNum = 1;
		m_curPlayer.GetComponent<Player>().ControllerType = InputType.INPUT_Any;

		m_gameManager.ActivePlayers = new GameObject[1];
		m_gameManager.ActivePlayers[0] = m_curPlayer;

		m_gameManager.NumPlayers = 1;
	}

	private IEnumerator SpawnEnemy()
	{
		m_gameManager.Level.CurrentModule.SetEnemyList(new List<GameObject>());

		for(int i = 0; i < m_numEnemies; ++i)
		{
			GameObject enemy = Instantiate(m_enemies[m_curEnemyNum], m_enemySpawnPoint.position, Quaternion.identity) as GameObject;

			enemy.GetComponent<Enemy>().DifficultyLevel = m_enemyDifficulty;
			
			m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(enemy);

			// Each enemy is registered with the module's room count before the 0.2-second wait, so
			// with a count of 5 the last enemy appears 0.8 seconds after the click.
			yield return new WaitForSeconds(0.2f);
		}
	}

	private void SpawnPickup()
	{
		if(m_curPickup != null)
		{
			Destroy(m_curPickup);
		}

		// Pickups keep the prefab's own rotation, unlike players and enemies.
		m_curPickup = Instantiate(m_pickups[m_curPickupNum], m_pickupSpawnPoint.position, m_pickups[m_curPickupNum].transform.rotation) as GameObject;

		// Only pickups that have a Pickup component somewhere in their hierarchy get
		// AwakeFromContainer.
		if(m_curPickup.GetComponentInChildren<Pickup>() != null)
		{
			m_curPickup.GetComponentInChildren<Pickup>().AwakeFromContainer();
		}
	}

	private void ChangeTheme()
	{
		SeasonalEffects rSeasonalEffects = Camera.main.GetComponent<SeasonalEffects>();

		// All seasonal camera effects are turned off first, so only the chosen theme's effects
		// remain after the switch.
		rSeasonalEffects.DisableAllEffects();

		switch(m_theme)
		{
			case LevelTheme.THEME_Astral:
			{
				m_gameManager.Level.CurrentModule.ApplyTheme(LevelManager.LevelType.LEVEL_Astral);
				m_gameManager.Level.LevelTheme = LevelManager.LevelType.LEVEL_Astral;
				rSeasonalEffects.EnableAstralEffects();
				break;
			}
			case LevelTheme.THEME_Fall:
			{
				m_gameManager.Level.CurrentModule.ApplyTheme(LevelManager.LevelType.LEVEL_Fall);
				m_gameManager.Level.LevelTheme = LevelManager.LevelType.LEVEL_Fall;
				rSeasonalEffects.EnableFallEffects();
				break;
			}
			case LevelTheme.THEME_Spring:
			{
				m_gameManager.Level.CurrentModule.ApplyTheme(LevelManager.LevelType.LEVEL_Spring);
				m_gameManager.Level.LevelTheme = LevelManager.LevelType.LEVEL_Spring;
				rSeasonalEffects.EnableSpringEffects();
				break;
			}
			case LevelTheme.THEME_Summer:
			{
				m_gameManager.Level.CurrentModule.ApplyTheme(LevelManager.LevelType.LEVEL_Summer);
				m_gameManager.Level.LevelTheme = LevelManager.LevelType.LEVEL_Summer;
				rSeasonalEffects.EnableSummerEffects();
				break;
			}
			case LevelTheme.THEME_Winter:
			{
				m_gameManager.Level.CurrentModule.ApplyTheme(LevelManager.LevelType.LEVEL_Winter);
				m_gameManager.Level.LevelTheme = LevelManager.LevelType.LEVEL_Winter;
				rSeasonalEffects.EnableWinterEffects();
				break;
			}
		}

		// With spawning on, LevelNum is set before SpawnEnemies runs; persistent objects and event
		// scripts are then set up for the newly themed module.
		if(m_spawnEnemies)
		{
			m_gameManager.LevelNum = m_levelDifficulty;
			m_gameManager.Level.CurrentModule.SpawnEnemies(m_levelDifficulty);
			m_gameManager.Level.CurrentModule.SetupPersistentObjects();
			m_gameManager.Level.CurrentModule.InitializeEventScripts();
		}
	}

    /// <summary>
    /// Drops an object onto the first surface below its spawn x, casting from the spawn height, and
    /// forces z to 0. If the downward ray hits nothing, y falls back to 0.
    /// </summary>
    private void MoveToOptimalPosition(GameObject a_object, Vector3 a_spawnPosition)
    {
        if (a_object == null) 
		{
			return;
		}

        var x = a_spawnPosition.x;

        var y = 0f;
        RaycastHit hitInfo;

        if (Physics.Raycast(new Vector3(x, a_spawnPosition.y, 0f), Vector3.down, out hitInfo, float.PositiveInfinity))
        {
            y = hitInfo.point.y;
        }

        a_object.transform.position = new Vector3(x, y, 0f);
    }  // End of MoveToOptimalPosition()

	private string RandomPrefabFromFolder(string a_path)
	{
		string[] prefabPaths = Directory.GetFiles(a_path, "*.prefab");
		
		// Random.Range with int arguments excludes the upper bound, so the index stays within the
		// array. Only the file name, without its folder or .prefab extension, is returned.
		string randomPrefab = Path.GetFileNameWithoutExtension(prefabPaths[Random.Range(0, prefabPaths.Length)]);
		
		return randomPrefab;
	}

    private void DrawPlayerStats()
	{
		// Labels are drawn only while a spawned player with a Player component exists.
		if(m_curPlayer == null)
		{
			return;
		}
		if(m_curPlayer.GetComponent<Player>() == null)
		{
			return;
		}

		GUI.Label(new Rect(250, 20, 200, 20), "名字：" + m_curPlayer.GetComponent<Player>().CharacterName, m_playerStatStyle);
		GUI.Label(new Rect(400, 40, 200, 20), "武装健康：" + m_curPlayer.GetComponent<Player>().CurrentArmorHealth, m_playerStatStyle);
		GUI.Label(new Rect(250, 60, 200, 20), "当前江口：" + m_curPlayer.GetComponent<Player>().CurrentHealth, m_playerStatStyle);
		GUI.Label(new Rect(250, 80, 200, 20), "最大灵气：" + m_curPlayer.GetComponent<Player>().MaxMana, m_playerStatStyle);
		GUI.Label(new Rect(250, 100, 200, 20), "当前灵气：" + m_curPlayer.GetComponent<Player>().CurrentMana, m_playerStatStyle);
		GUI.Label(new Rect(250, 120, 200, 20), "近地力量：" + m_curPlayer.GetComponent<Player>().MeleePower, m_playerStatStyle);
		GUI.Label(new Rect(250, 140, 200, 20), "远程力量：" + m_curPlayer.GetComponent<Player>().RangedPower, m_playerStatStyle);
		GUI.Label(new Rect(250, 160, 200, 20), "近地速度：" + m_curPlayer.GetComponent<Player>().MeleeSpeed, m_playerStatStyle);
		GUI.Label(new Rect(250, 180, 200, 20), "远程速度：" + m_curPlayer.GetComponent<Player>().RangedSpeed, m_playerStatStyle);

		string meleeWeapon;
        // Shows None when no melee weapon is equipped.
        if (m_curPlayer.GetComponent<Player>().EquippedMeleeWeapon != null)
		{
			meleeWeapon = m_curPlayer.GetComponent<Player>().EquippedMeleeWeapon.GetWeaponName();
		}
		else
		{
            meleeWeapon = "None";
		}
		GUI.Label(new Rect(250, 200, 200, 20), "近地武器：" + meleeWeapon, m_playerStatStyle);
	}

	private void DrawEnemyStats()
	{

	}

    private void OnDestroy()
	{
		// The spawned player is removed along with this GUI.
		Destroy(m_curPlayer);
	}

	private enum LevelTheme
	{
		THEME_Winter,
		THEME_Spring,
		THEME_Summer,
		THEME_Fall,
		THEME_Astral
	}

#endregion

}  // End of BattleRoomGUI
