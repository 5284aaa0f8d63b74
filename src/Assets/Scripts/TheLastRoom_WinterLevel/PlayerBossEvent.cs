/*
 * Runs the final winter room, where the boss is a player character. On a first visit, Initialize
 * asks StoryManager to pick the boss and spawns it. It locks the module, prepares a separate
 * cutscene module and starts IntroCutscene. That coroutine waits for the game to go active and
 * plays a dialogue chosen by story flags and the first active player's type. It then gives the
 * boss its spawn-point arrays and shows the boss HUD. Update watches for the boss to be destroyed
 * and then either jumps to the cutscene module or drops loot and finishes the room. A revisit
 * skips the fight and goes straight to FinishRoom.
 */
using System;
using System.Collections;
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// m_gameManager, m_module, m_previouslyVisited and m_initialized are not declared here; they are
/// inherited from RoomEvent or above.
/// </summary>
public class PlayerBossEvent : RoomEvent
{
	/// <summary>
	/// Room Event that handles the thought patterns for the LastRoom Event in Winter.
	/// </summary>
    public GameObject FinishBarrier;
    /// <summary>
    /// Only ever switched on, by FinishRoom, so the exit opens once the fight is over or on a
    /// revisit.
    /// </summary>
    public GameObject JumpPad;
    /// <summary>
    /// Only this object's transform position is read, as the point where the boss is spawned.
    /// </summary>
    public GameObject BossSpawnPosition;
    /// <summary>
    /// Prefab instantiated at LootSpawnPoint after a win. The branch for a first Gilgamesh defeat
    /// does not drop it.
    /// </summary>
    public GameObject Loot;
    public GameObject LootSpawnPoint;
    /// <summary>
    /// Its x and y become the boss's left and bottom dash-trail bounds. Only the x of
    /// DashTrailRight is used, as the right bound.
    /// </summary>
    public Transform DashTrailLeft;
    public Transform DashTrailRight;

	#region Boss Rooms States
    /// <summary>
    /// These transform arrays are copied into world-position Vector3 arrays by the Setup methods.
    /// The copy is taken once, after the intro dialogue, so moving these transforms later does not
    /// move the boss's attack points.
    /// </summary>
    public Transform[] ChulainnFireSpawns;
    public Transform[] GilgameshLeftRockSpawns;
    public Transform[] GilgameshRightRockSpawns;
    public Transform[] MidasRainSpawns;
	#endregion
	
	#region Cutscene Data

	/// <summary>
	/// May be null. It is hidden by Start on a first visit and shown again by FinishRoom.
	/// </summary>
	public GameObject m_doorToDeactivate;

	#endregion
	
	#region Private Elements
	/// <summary>
	/// Update relies on Unity's destroyed-object check: once the boss object is destroyed this
	/// compares equal to null, which is how the fight's end is detected.
	/// </summary>
	BossPlayer m_boss;

	/// <summary>
	/// Set by the cutscene selectors to the first active player that has a Player component. The
	/// dialogue coroutines use it as the target for player-side animations.
	/// </summary>
	Player m_cutscenePlayer;

	/// <summary>
	/// Update reads it to decide whether a won fight leads into a story cutscene or ends the room
	/// directly.
	/// </summary>
	BossType m_currentBoss;
	
	bool m_transitioningToCutscene;
	/// <summary>
	/// Set to true once a cutscene transition has been scheduled. Update then returns early, so the
	/// win logic cannot run again during the 0.1 second Invoke delay.
	/// </summary>
	bool m_inMovie;

	/// <summary>
	/// Bonus module that GoToCutscene switches the level to. It is only built on a first visit.
	/// </summary>
	Module m_cutsceneModule;
	#endregion
	
	/// <summary>
	/// Initializes all the data relevant to the room, such as previous visitations.
	/// </summary>
	/// <param name="a_module"> The module for the room currently active. </param>
	/// <param name="a_previouslyVisited"> Was the room previously visited? </param>
	/// <param name="a_savedData"> Any saved data, mostly used for what enemies to Spawn. </param>
	public override void Initialize( Module a_module, bool a_previouslyVisited = false, object a_savedData = null )
	{
		// Base setup runs before anything below reads m_previouslyVisited, m_gameManager or
		// m_module.
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		// Cleared on every Initialize so that Update is not left blocked by an earlier cutscene
		// transition.
		m_inMovie = false;

		if( !m_previouslyVisited )
		{
            // InvalidPlayerBosses must hold at least two entries, because both index 0 and index 1
            // are read here.
            m_currentBoss = StoryManager.GetWinterOneBoss(m_gameManager.InvalidPlayerBosses[0], m_gameManager.InvalidPlayerBosses[1]);
            EnemyType bossType;
            // Maps the chosen BossType to the enemy type that gets spawned. Any value without a
            // case throws, so the room never spawns an unknown boss.
            switch (m_currentBoss)
            {
                case BossType.BOSS_Memnon:
                    bossType = EnemyType.ENEMY_BossPlayerMemnon;
                    break;
                case BossType.BOSS_Theseus:
                    bossType = EnemyType.ENEMY_BossPlayerTheseus;
                    break;
                case BossType.BOSS_Gilgamesh:
                    bossType = EnemyType.ENEMY_BossPlayerGilgamesh;
                    break;
                case BossType.BOSS_Chulainn:
                    bossType = EnemyType.ENEMY_BossPlayerChulainn;
                    break;
                case BossType.BOSS_Ghat:
                    bossType = EnemyType.ENEMY_BossPlayerGhat;
                    break;
                case BossType.BOSS_Midas:
                    bossType = EnemyType.ENEMY_BossPlayerMidas;
                    break;
                case BossType.BOSS_Hanuman:
                    bossType = EnemyType.ENEMY_BossPlayerHanuman;
                    break;
                default:
                    throw new System.Exception("玩家首领任务的无效首领类型");
            }

			// The spawned enemy must be a BossPlayer. With the as cast, anything else gives null,
			// and the call on the next line fails.
			m_boss = bossType.Spawn(this.BossSpawnPosition.transform.position) as BossPlayer;
            m_boss.MoveToOptimalPosition(m_boss.transform.position, Direction.DIRECTION_None);
            // The dash bounds come from two markers. For example, left at (-8, 1) and right at (8,
            // 1) give a left bound of -8, a bottom of 1 and a right bound of 8.
            m_boss.DashTrailLeftPosition = DashTrailLeft.position.x;
            m_boss.DashTrailBottomPosition = DashTrailLeft.position.y;
            m_boss.DashTrailRightPosition = DashTrailRight.position.x;
            // Registers the boss in the module's enemy count so the room treats it as an enemy to
            // be cleared.
            m_module.UpdateCurrentEnemyRoomCount(m_boss.gameObject);
            // Keeps the room locked until Update sees that the boss is gone and clears the flag.
            m_module.ForceLock = true;

			// The cutscene module copies the seed, the X/Z grid position and the level theme of
			// this module, so the bonus room takes this room's place in the level.
			m_cutsceneModule = new Module(m_gameManager.Level);
			m_cutsceneModule.Seed = m_module.Seed;
			m_cutsceneModule.X = m_module.X;
			m_cutsceneModule.Z = m_module.Z;
			m_cutsceneModule.Theme = m_gameManager.Level.LevelTheme;
			// Resources.Load returns null if nothing is at this path, which would leave the
			// cutscene module without a prefab.
			m_cutsceneModule.Prefab = Resources.Load("Modules/CutsceneRooms/PlayerBossCutscene") as GameObject;

            // The boss's EnemyType is passed in, and IntroCutscene uses it later to pick the setup
            // call and the HUD name.
            StartCoroutine("IntroCutscene", bossType);
		}
		else
		{
			// On a revisit the boss is not spawned. The barrier is removed and the jump pad is
			// enabled at once.
			FinishRoom();
		}
	}

    /// <summary>
    /// Hanuman gets all four spawn sets: rain, fire, and both rock walls. Each transform's current
    /// world position is copied into a new Vector3 array. This must only run when m_boss is a
    /// BossHanuman, or the casts give null.
    /// </summary>
    private void SetupHanuman()
    {
        Vector3[] midasHanumanSpawns = new Vector3[MidasRainSpawns.Length];
        for (int i = 0; i < MidasRainSpawns.Length; ++i)
        {
            midasHanumanSpawns[i] = MidasRainSpawns[i].position;
        }
        (m_boss as BossHanuman).MidasRainSpawns = midasHanumanSpawns;

        Vector3[] chulainnHanumanSpawns = new Vector3[ChulainnFireSpawns.Length];
        for (int i = 0; i < ChulainnFireSpawns.Length; ++i)
        {
            chulainnHanumanSpawns[i] = ChulainnFireSpawns[i].position;
        }
        (m_boss as BossHanuman).ChulainnFireSpawnPoints = chulainnHanumanSpawns;

        Vector3[] gilgameshLeftHanumanSpawns = new Vector3[GilgameshLeftRockSpawns.Length];
        for (int i = 0; i < GilgameshLeftRockSpawns.Length; ++i)
        {
            gilgameshLeftHanumanSpawns[i] = GilgameshLeftRockSpawns[i].position;
        }
        Vector3[] gilgameshRightHanumanSpawns = new Vector3[GilgameshRightRockSpawns.Length];
        for (int i = 0; i < GilgameshRightRockSpawns.Length; ++i)
        {
            gilgameshRightHanumanSpawns[i] = GilgameshRightRockSpawns[i].position;
        }
        (m_boss as BossHanuman).GilgameshLeftWallSpawns = gilgameshLeftHanumanSpawns;
        (m_boss as BossHanuman).GilgameshRightWallSpawns = gilgameshRightHanumanSpawns;
    }

    /// <summary>
    /// Gives a Midas boss the world positions of the rain spawns. It is called only for the Midas
    /// enemy type, so the cast to BossMidas holds.
    /// </summary>
    private void SetupMidas()
    {
        Vector3[] midasRainSpawns = new Vector3[MidasRainSpawns.Length];
        for (int i = 0; i < MidasRainSpawns.Length; ++i)
        {
            midasRainSpawns[i] = MidasRainSpawns[i].position;
        }
        (m_boss as BossMidas).RainSpawns = midasRainSpawns;
    }

    /// <summary>
    /// Gives a Chulainn boss the world positions of the fire spawns. It is called only for the
    /// Chulainn enemy type.
    /// </summary>
    private void SetupChulainn()
    {
        Vector3[] chulainnFireSpawns = new Vector3[ChulainnFireSpawns.Length];
        for (int i = 0; i < ChulainnFireSpawns.Length; ++i)
        {
            chulainnFireSpawns[i] = ChulainnFireSpawns[i].position;
        }
        (m_boss as BossChulainn).FireSpawnPoints = chulainnFireSpawns;
    }

    /// <summary>
    /// Gives a Gilgamesh boss separate left and right wall spawn positions, one array per side. It
    /// is called only for the Gilgamesh enemy type.
    /// </summary>
    private void SetupGilgamesh()
    {
        Vector3[] gilgameshLeftSpawns = new Vector3[GilgameshLeftRockSpawns.Length];
        for (int i = 0; i < GilgameshLeftRockSpawns.Length; ++i)
        {
            gilgameshLeftSpawns[i] = GilgameshLeftRockSpawns[i].position;
        }
        Vector3[] gilgameshRightSpawns = new Vector3[GilgameshRightRockSpawns.Length];
        for (int i = 0; i < GilgameshRightRockSpawns.Length; ++i)
        {
            gilgameshRightSpawns[i] = GilgameshRightRockSpawns[i].position;
        }
        (m_boss as BossGilgamesh).LeftWallSpawns = gilgameshLeftSpawns;
        (m_boss as BossGilgamesh).RightWallSpawns = gilgameshRightSpawns;
    }

    /// <summary>
    /// Reads m_module and m_previouslyVisited, so it relies on Initialize having already run. Every
    /// object tagged Player that has a Player component is reset to idle, placed at the module's
    /// forward spawn position and turned to face right. The order of the loop does not matter.
    /// </summary>
    public void Start()
    {
		GameObject[] Players = GameObject.FindGameObjectsWithTag("Player");
		for(int i = Players.Length - 1; i >= 0; --i)
		{
			Player player = Players[i].GetComponent<Player>();
			if(player)
			{
				player.animation.Play("idle");
				// Playing both the legacy animation and the custom animation puts the player in
				// idle whatever animation path it was using.
				player.PlayCustomAnimation("idle", 0.0f, false);
				player.MoveToOptimalPosition(m_module.GetSpawnPosition(Direction.DIRECTION_Forward), Direction.DIRECTION_None);	
				player.Forward = Character.ForwardDirection.FORWARD_Right;
			}
		}

		// The door is hidden only on a first visit. FinishRoom shows it again once the fight is
		// done.
		if(m_doorToDeactivate != null && !m_previouslyVisited)
		{
		   m_doorToDeactivate.SetActive(false);

		}
    }

    /// <summary>
    /// Blocks until the game state is STATE_Active and then sets STATE_ActiveHUD, so the dialogue
    /// does not start during loading or another state.
    /// </summary>
    IEnumerator IntroCutscene(EnemyType a_bossType)
    {
        while(m_gameManager.State != GameManager.GameState.STATE_Active)
        {
            yield return null;
        }

        m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;

        // The dialogue is chosen by story flags, not by m_currentBoss. If the Gilgamesh player is
        // undefeated, that scene plays; otherwise an undefeated Chulainn player gets theirs. If
        // both are defeated, no dialogue plays.
        if(!StoryManager.GetDefeatedGilgameshPlayer())
        {
            // Yielding on the nested coroutine keeps the boss setup and the HUD waiting until the
            // whole dialogue has finished.
            yield return StartCoroutine("GilgameshCutscene");
        }
        else if(!StoryManager.GetDefeatedChulainnPlayer())
        {
            yield return StartCoroutine("ChulainnCutscene");
        }

        // Waits one frame between the end of the dialogue and the boss setup.
        yield return null;

        // The spawn-point setup runs here, after the dialogue. Only Midas, Chulainn, Gilgamesh and
        // Hanuman need arena positions. The other bosses only get their HUD name.
        switch(a_bossType)
        {
            case EnemyType.ENEMY_BossPlayerMemnon:
                m_gameManager.GUI.ActivateBossHUD(Localize.String("门农"), m_boss);
                break;
            case EnemyType.ENEMY_BossPlayerTheseus:
                m_gameManager.GUI.ActivateBossHUD(Localize.String("提修斯"), m_boss);
                break;
            case EnemyType.ENEMY_BossPlayerMidas:
                SetupMidas();
                m_gameManager.GUI.ActivateBossHUD(Localize.String("Midas"), m_boss);
                break;
            case EnemyType.ENEMY_BossPlayerGhat:
                m_gameManager.GUI.ActivateBossHUD(Localize.String("Ghat"), m_boss);
                break;
            case EnemyType.ENEMY_BossPlayerChulainn:
                SetupChulainn();
                m_gameManager.GUI.ActivateBossHUD(Localize.String("Chulainn"), m_boss);
                break;
            case EnemyType.ENEMY_BossPlayerGilgamesh:
                SetupGilgamesh();
                m_gameManager.GUI.ActivateBossHUD(Localize.String("Gilgamesh"), m_boss);
                break;
            case EnemyType.ENEMY_BossPlayerHanuman:
                SetupHanuman();
                m_gameManager.GUI.ActivateBossHUD(Localize.String("Hanuman"), m_boss);
                break;
            default:
                m_gameManager.GUI.ActivateBossHUD("你的名字在这。", m_boss);
                break;
        }
    }

    /// <summary>
    /// Scans the first NumPlayers entries of ActivePlayers for one that is non-null and has a
    /// Player component. The dialogue is picked from that player's type. A type with no case here,
    /// such as Gilgamesh or Chulainn, plays no dialogue but still sets m_cutscenePlayer.
    /// </summary>
    IEnumerator GilgameshCutscene()
    {
        if(m_gameManager.ActivePlayers != null)
        {
            for(int i = 0; i < m_gameManager.NumPlayers; ++i)
            {
                if(m_gameManager.ActivePlayers[i] != null && m_gameManager.ActivePlayers[i].GetComponent<Player>() != null)
                {
                    m_cutscenePlayer = m_gameManager.ActivePlayers[i].GetComponent<Player>();
                    switch(m_gameManager.ActivePlayers[i].GetComponent<Player>().TypeOfPlayer)
                    {
                        case PlayerType.PLAYER_Memnon:
                            yield return StartCoroutine("GilgameshVsMemnon");
                            break;
                        case PlayerType.PLAYER_Theseus:
                            yield return StartCoroutine("GilgameshVsTheseus");
                            break;
                        case PlayerType.PLAYER_Ghat:
                            yield return StartCoroutine("GilgameshVsGhat");
                            break;
                        case PlayerType.PLAYER_Midas:
                            yield return StartCoroutine("GilgameshVsMidas");
                            break;
                    }

                    // This break sits outside the switch, so it ends the for loop. Only the first
                    // matching player's dialogue ever plays.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Each line is sent to the movie message HUD and then waits on WaitForText before the next
    /// step. An animation placed between two waits starts together with the line that follows it.
    /// </summary>
    IEnumerator GilgameshVsMemnon()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你活下来了。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.PlayCustomAnimation("CS1mem1_wepWaving", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("力量…状态…通过仪式有点可笑…"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这次是什么？"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("只是一个妙计。"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你毁掉了这个世界，现在我来--"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("其实我不在乎。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
    }

    /// <summary>
    /// Shares its first three lines with the other Gilgamesh scenes, then goes on into a longer
    /// exchange that includes animations for both the boss and the player.
    /// </summary>
    IEnumerator GilgameshVsTheseus()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你活下来了。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.PlayCustomAnimation("CS1mem1_wepWaving", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("力量…状态…通过仪式有点可笑…"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这次是什么？"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我在找世界上的罪恶之源。"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("告诉我在哪里。"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        // CrossFade starts the twirl, and CrossFadeQueued plays the idle loop once the twirl
        // finishes, so the boss holds its pose while the next line shows.
        m_boss.animation.CrossFade("CS1the1_twirl", 0.1f);
        m_boss.animation.CrossFadeQueued("CS1the1_twirlIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你没看见我的胡子吗？一直都是我！"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.PlayCustomAnimation("CS1the1_evilLaugh", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("Ahahahahahahaaaa!"), Gilgamesh.GetCharacterIcon());
        // The laugh sound plays together with its line, before the wait for input.
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchLaugh);
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("非常有趣…"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        // The player brandishes and then holds the queued idle until the next line has been
        // accepted, when the unbrandish animation ends the pose.
        m_cutscenePlayer.animation.CrossFade("CS1the1_brandishWep", 0.1f);
        m_cutscenePlayer.animation.CrossFadeQueued("CS1the1_brandishWepIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("如果你不告诉我，我就打到你说为止。"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_cutscenePlayer.PlayCustomAnimation("CS1the1_unbrandish", 0.0f, false);
    }
    /// <summary>
    /// In this version the boss, not the player, plays the brandish and unbrandish animations.
    /// </summary>
    IEnumerator GilgameshVsGhat()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你活下来了。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.PlayCustomAnimation("CS1mem1_wepWaving", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("力量…状态…通过仪式有点可笑…"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这次是什么？"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我只是在找传说中的法术。"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("哈，天哪，我真是为你感到悲哀。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("请不要对我产生敌意。"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("就因为我是个普通人，不想其他人是个半仙。"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("…并不意味着我会下不了手杀你。"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.animation.CrossFade("CS1the1_brandishWep", 0.1f);
        m_boss.animation.CrossFadeQueued("CS1the1_brandishWepIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("那些是挑衅的字眼对吗？"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我倒是很希望我们能马上开打。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.PlayCustomAnimation("CS1the1_unbrandish", 0.0f, false);
    }

    IEnumerator GilgameshVsMidas()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你活下来了。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.PlayCustomAnimation("CS1mem1_wepWaving", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("力量…状态…通过仪式有点可笑…"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这次是什么？"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("力量。绝对是力量。"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("哦…那好吧。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
    }

    /// <summary>
    /// Uses the same selection as GilgameshCutscene but also handles a Gilgamesh player. The break
    /// after the switch likewise limits it to the first valid player.
    /// </summary>
    IEnumerator ChulainnCutscene()
    {
        if(m_gameManager.ActivePlayers != null)
        {
            for(int i = 0; i < m_gameManager.NumPlayers; ++i)
            {
                if(m_gameManager.ActivePlayers[i] != null && m_gameManager.ActivePlayers[i].GetComponent<Player>() != null)
                {
                    m_cutscenePlayer = m_gameManager.ActivePlayers[i].GetComponent<Player>();
                    switch(m_gameManager.ActivePlayers[i].GetComponent<Player>().TypeOfPlayer)
                    {
                        case PlayerType.PLAYER_Memnon:
                            yield return StartCoroutine("ChulainnVsMemnon");
                            break;
                        case PlayerType.PLAYER_Gilgamesh:
                            yield return StartCoroutine("ChulainnVsGilgamesh");
                            break;
                        case PlayerType.PLAYER_Theseus:
                            yield return StartCoroutine("ChulainnVsTheseus");
                            break;
                        case PlayerType.PLAYER_Ghat:
                            yield return StartCoroutine("ChulainnVsGhat");
                            break;
                        case PlayerType.PLAYER_Midas:
                            yield return StartCoroutine("ChulainnVsMidas");
                            break;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A dialogue with text only: each line waits for input before the next is sent.
    /// </summary>
    IEnumerator ChulainnVsMemnon()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("一边去，我只想找星界。"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("为了无谓的力量挣扎毫无意义。"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我同意。然而…"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("…我不会袖手旁观。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你是从星界派来阻止我的吗？"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我不回答任何人。我不是一只狗。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你冲谁叫唤呢？"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("不用你管。是我自己的主意。"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
    }

    /// <summary>
    /// The player's hands-on-hips and brandish animations are set between lines, so each starts as
    /// the following line appears.
    /// </summary>
    IEnumerator ChulainnVsGilgamesh()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("Hail"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("..."), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_cutscenePlayer.PlayCustomAnimation("CS2gil1_handsHips", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("不愿意说是吧？"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我们没什么好说的。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("好，好吧…"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("…显然我们没有共同点--"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("除了制造痛苦的欲望。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_cutscenePlayer.animation.CrossFade("CS1the1_brandishWep", 0.1f);
        m_cutscenePlayer.animation.CrossFadeQueued("CS1the1_brandishWepIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("按你的情况，我确实同意你的说法。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_cutscenePlayer.PlayCustomAnimation("CS1the1_unbrandish", 0.0f, false);
    }

    /// <summary>
    /// The boss's spread-hands animation starts together with the line that follows it.
    /// </summary>
    IEnumerator ChulainnVsTheseus()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("不错的面具"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("..."), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("告诉我去哪里找罪恶之源。"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.PlayCustomAnimation("CS2the1_spreadHands", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我对你来说不够好吗，英雄？"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("上一次玩弄了我的人后悔无及。"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("现在告诉我，不然就杀死你。"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("真是胜者该说的话。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
    }
    /// <summary>
    /// The boss animates partway through, and the player poses just before the last line.
    /// </summary>
    IEnumerator ChulainnVsGhat()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("不好意思，你知不知道…"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("…传说中法术的下落？"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_boss.PlayCustomAnimation("CS2the1_spreadHands", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("Apologies."), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我能给你你自己的内脏代替吗？"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("Hm..."), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("…我想你是在威胁我。"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("Yes."), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_cutscenePlayer.PlayCustomAnimation("CS2gil1_handsHips", 0.0f, false);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("没人想谈。"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
    }
    /// <summary>
    /// The longest Chulainn dialogue, with several player animations and a swing sound that plays
    /// together with one of the lines.
    /// </summary>
    IEnumerator ChulainnVsMidas()
    {
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你不可能逃过的。"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("那么他到底在哪里？"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这至少是你的忧虑。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_cutscenePlayer.animation.CrossFade("CS2mid1_crossArms");
        m_cutscenePlayer.animation.CrossFade("CS2mid1_crossArmsIdle");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这是什么意思？"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_cutscenePlayer.animation.CrossFade("CS2mid1_uncross");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这意味着你该求饶了。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_cutscenePlayer.animation.CrossFade("CS1the1_brandishWep", 0.1f);
        m_cutscenePlayer.animation.CrossFadeQueued("CS1the1_brandishWepIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("闭上你的狗嘴。"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你要把我变成金币？"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("把我留在大厅和你的家人呆在一起？"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        // The flourish and the melee swing sound start together with the line that follows.
        m_cutscenePlayer.animation.CrossFade("CS2mid1_brandishFlourish", 0.1f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("就是这样。"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我是不是说到你的心事了？"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
    }
	
	/// <summary>
	/// Pacing for every dialogue line. It first waits for MessageHUD to report that the message has
	/// finished, then waits one frame, so the accept check never runs in the frame the message
	/// finished. It then waits for an accept press from any input, and waits one more frame so the
	/// caller goes on in a later frame than the press.
	/// </summary>
	IEnumerator WaitForText()
	{
		while(!MessageHUD.CutSceneMessageFinished)
		{
			yield return null;
		}
		yield return null;
		while(!InputManager.PressingAccept(InputType.INPUT_Any))
		{
			yield return null;
		}
		yield return null;
	}
	
	/// <summary>
	/// Adds nothing; it returns whatever the base class gives back.
	/// </summary>
	public override object UnInitialize( )
	{
		return base.UnInitialize( );
	}
	
	/// <summary>
	/// MonoBehavior's Update.
	/// </summary>
	public void Update()
	{
		// Nothing runs before Initialize, after FinishRoom has cleared m_initialized, or while a
		// cutscene transition is pending.
		if(!m_initialized || m_inMovie)
		{
			return;
		}
		// Runs once, because ForceLock is cleared here. Once the boss object is destroyed, the
		// room is unlocked and the boss HUD is hidden.
		if(m_boss == null && m_module.ForceLock)
		{
			m_module.ForceLock = false;
			m_gameManager.GUI.DeactivateBossHUD();
		}
		// The win logic waits until the module allows leaving the room, and it never runs on a
		// revisit.
		if(m_module.RoomChangeAllowed() && !m_previouslyVisited)
		{
			// On the first defeat of the Gilgamesh boss, a snapshot is taken and the cutscene is
			// scheduled after 0.1 seconds, with no loot dropped. m_inMovie blocks Update for that
			// delay.
			if(m_currentBoss == BossType.BOSS_Gilgamesh && !StoryManager.GetDefeatedGilgameshPlayer())
			{
				GameManager.TakeSnapshot();
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				Invoke("GoToCutscene", 0.1f);
				m_inMovie = true;
			}
			else if(m_currentBoss == BossType.BOSS_Chulainn && !StoryManager.GetDefeatedChulainnPlayer())
			{
				// On the first defeat of the Chulainn boss, loot is dropped and the cutscene is
				// scheduled after 0.1 seconds.
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);
				Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);
				Invoke("GoToCutscene", 0.1f);
				m_inMovie = true;
			}
			else
			{
				// Every other outcome resumes the background music for the level theme. A theme
				// without a case here leaves the current music playing.
				switch(m_gameManager.Level.LevelTheme)
				{
					case LevelManager.LevelType.LEVEL_Spring:
						SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true, false);
						break;
					case LevelManager.LevelType.LEVEL_Summer:
						SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true, false);
						break;
					case LevelManager.LevelType.LEVEL_Fall:
						SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true, false);
						break;
					case LevelManager.LevelType.LEVEL_Winter:
						SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true, false);
						break;
					case LevelManager.LevelType.LEVEL_Astral:
						SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true, false);
						break;
				}

				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);
				Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);
				// FinishRoom clears m_initialized, so this branch runs only once.
				FinishRoom();
			}
		}
	}

	/// <summary>
	/// Switches the level to the prepared bonus module and disables this component, so Update stops
	/// running.
	/// </summary>
	private void GoToCutscene()
	{
		m_gameManager.Level.ChangeModuleToBonusRoom(m_cutsceneModule);
        this.enabled = false;
	}
	
	/// <summary>
	/// Shared by a revisit and a normal win. It removes the barrier, enables the jump pad, stops
	/// Update by clearing m_initialized, and shows the door again if one is set.
	/// </summary>
	private void FinishRoom()
	{
		Destroy(FinishBarrier);
        JumpPad.SetActive(true);
        m_initialized = false;

        if (m_doorToDeactivate != null)
        {
            m_doorToDeactivate.SetActive(true);
        }
	}
}
