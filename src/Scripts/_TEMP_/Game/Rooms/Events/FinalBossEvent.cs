/*
 * Sets up the final boss room. On a first visit it spawns the boss, gives it the room's attack,
 * path and border positions, locks the module and plays a dialogue cutscene. On a revisit it only
 * disables itself. The cutscene runs PlayCutscene, then DoBossSpeech, which picks a speech from
 * StoryManager.GetAstralBoss, then DoPlayerSpeech, which picks one from the cutscene player's
 * type; every line waits in WaitForText. DoBossSpeech sets m_cutscenePlayer and m_bossIcon, and
 * the player speeches read them, so that order must hold. Update frees the module lock and the
 * boss HUD once the boss reference reads as null.
 */
using System;
using System.Collections;
using UnityEngine;

public class FinalBossEvent : RoomEvent
{
	/// <summary>
	/// Only the transform position of this object is read, as the world-space spawn point for the
	/// boss.
	/// </summary>
	public GameObject BossSpawnPosition;
	/// <summary>
	/// Needs at least three entries: index 0 becomes the boss's top item position, 1 the middle and
	/// 2 the bottom. With fewer entries, a first visit throws an index exception.
	/// </summary>
	public Transform[] ItemAttackPositions;
	/// <summary>
	/// Copied in order into the boss's ItemIdlePath, so the array order is the order of the path.
	/// </summary>
	public Transform[] ItemIdlePath;
	/// <summary>
	/// Copied in order into the boss's WhirlWindPath.
	/// </summary>
	public Transform[] WhirlwindPoints;
	/// <summary>
	/// Gives the boss both its left border (x) and its bottom border (y).
	/// </summary>
	public Transform BottomLeftPoint;
	/// <summary>
	/// Gives the boss both its right border (x) and its top border (y).
	/// </summary>
	public Transform TopRightPoint;
	/// <summary>
	/// Destroyed in Start on every load of the room, whether or not it was visited before.
	/// </summary>
	public GameObject LeftExit;
	/// <summary>
	/// Assigned only on a first visit. Update compares it to null, and for a Unity object that
	/// check is also true once the boss has been destroyed.
	/// </summary>
	private BossFinal m_boss;
	/// <summary>
	/// Set by DoBossSpeech to the first active player that has a Player component. It stays null if
	/// there is none, and then DoPlayerSpeech does nothing.
	/// </summary>
	private Player m_cutscenePlayer;
	/// <summary>
	/// Set only when the astral boss matches one of the seven cases in DoBossSpeech. The player
	/// speeches also use it for the boss's interjected lines.
	/// </summary>
	private Texture2D m_bossIcon;

	public override void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
	{
		// The base call must come first, because m_previouslyVisited, m_module and m_gameManager
		// are read below and are not assigned in this class.
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		if (!m_previouslyVisited)
		{
			// The result is cast with as, so the lines below depend on Spawn returning a BossFinal
			// for this enemy type.
			m_boss = EnemyTypeExtensions.Spawn(EnemyType.ENEMY_FinalBoss, BossSpawnPosition.transform.position) as BossFinal;
			m_module.UpdateCurrentEnemyRoomCount(m_boss.gameObject);
			// Keeps the module locked until Update sees that the boss reference is null.
			m_module.ForceLock = true;
			m_boss.TopItemPosition = ItemAttackPositions[0].position;
			m_boss.MidItemPosition = ItemAttackPositions[1].position;
			m_boss.BottomItemPosition = ItemAttackPositions[2].position;
			m_boss.LeftLevelBorder = BottomLeftPoint.position.x;
			m_boss.BottomLevelBorder = BottomLeftPoint.position.y;
			m_boss.TopLevelBorder = TopRightPoint.position.y;
			m_boss.RightLevelBorder = TopRightPoint.position.x;
			// Vector3 is a struct, so this array holds copies of the positions taken now. Moving
			// the transforms later does not change the boss's path.
			Vector3[] array = new Vector3[ItemIdlePath.Length];

			for (int i = 0; i < ItemIdlePath.Length; i++)
			{
				array[i] = ItemIdlePath[i].position;
			}

			m_boss.ItemIdlePath = array;
			Vector3[] array2 = new Vector3[WhirlwindPoints.Length];

			for (int j = 0; j < WhirlwindPoints.Length; j++)
			{
				array2[j] = WhirlwindPoints[j].position;
			}

			m_boss.WhirlWindPath = array2;
			// The coroutine is started by name, so the string must match the method name. Unity
			// runs it up to its first yield right away, so the game state is set and locked before
			// the camera call below.
			StartCoroutine("PlayCutscene");
			// Pulls the camera focus in to 1.2 for the fight. UnInitialize resets it under the
			// same first-visit condition.
			Camera.main.GetComponent<CameraFollow>().AdjustCameraFocus(1.2f, m_gameManager.Level.CurrentModule, true);
		}
		else
		{
			// Disables the component, so a cleared room never runs Update and never spawns or
			// locks anything again.
			FinishRoom();
		}
	}

	public override object UnInitialize()
	{
		// Uses the same condition as Initialize, so the focus is reset only when it was changed.
		if (!m_previouslyVisited)
		{
			Camera.main.GetComponent<CameraFollow>().ResetCameraFocus(m_gameManager.Level.CurrentModule);
		}

		return base.UnInitialize();
	}

	public void Update()
	{
		// Update can run before Initialize, when m_boss and m_module are not yet set.
		if (!m_initialized)
		{
			return;
		}

		if (m_boss == null)
		{
			// Checking ForceLock makes the unlock and the HUD shutdown happen once. Later frames
			// with a null boss skip this block.
			if (m_module.ForceLock)
			{
				m_module.ForceLock = false;
				m_gameManager.GUI.DeactivateBossHUD();
			}
		}
	}

	private void FinishRoom()
	{
		// Turning the component off stops Unity from calling Update on it.
		enabled = false;
	}

	public void Start()
	{
		Destroy(LeftExit);
	}

	private IEnumerator PlayCutscene()
	{
		// Switching to the HUD state and locking it keeps other code from changing the state
		// during the cutscene. The unlock happens at the end of DoBossSpeech, so the player speech
		// runs with the state already unlocked.
		m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
		m_gameManager.GameStateIsLocked = true;
		// Waits one frame before turning the players.
		yield return null;
		ForceCutsceneFacing();
		// Yielding on a nested StartCoroutine waits until it finishes, which keeps the boss
		// speech, the player speech and the HUD activation in that order.
		yield return StartCoroutine("DoBossSpeech");
		yield return StartCoroutine("DoPlayerSpeech");
		// The boss HUD appears only after both speeches end, and Update removes it when the boss
		// is gone.
		m_gameManager.GUI.ActivateBossHUD(Localize.String("升高") + EnemyTypeExtensions.EnemyName(EnemyType.ENEMY_FinalBoss), m_boss, null);
	}

	private void ForceCutsceneFacing()
	{
		// Indexes ActivePlayers up to NumPlayers and skips empty slots and entries without a
		// Player component. Unlike DoBossSpeech, it does not check the array itself for null.
		for (int i = 0; i < m_gameManager.NumPlayers; i++)
		{
			if (m_gameManager.ActivePlayers[i] != null
				&& m_gameManager.ActivePlayers[i].GetComponent<Player>() != null)
			{
				Player component = m_gameManager.ActivePlayers[i].GetComponent<Player>();
				component.Forward = Character.ForwardDirection.FORWARD_Right;
				// Forcing Idle after setting Forward makes every player stand still and face right
				// while the dialogue plays.
				component.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			}
		}
	}

	private IEnumerator DoBossSpeech()
	{
		if (m_gameManager.ActivePlayers != null)
		{
			for (int i = 0; i < m_gameManager.NumPlayers; i++)
			{
				// Takes the first usable player only, so in a multiplayer game the player speech
				// belongs to the lowest-index player.
				if (m_gameManager.ActivePlayers[i] != null && m_gameManager.ActivePlayers[i].GetComponent<Player>() != null)
				{
					m_cutscenePlayer = m_gameManager.ActivePlayers[i].GetComponent<Player>();
					break;
				}
			}
		}

		yield return null;

		// Only a Chulainn player gets the crossed-arms pose here. DoChulainnPlayerSpeech later
		// plays the matching uncross animation.
		if (m_cutscenePlayer != null && m_cutscenePlayer.TypeOfPlayer == PlayerType.PLAYER_Chulainn)
		{
			m_cutscenePlayer.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
			m_cutscenePlayer.animation.Play("CS2mid1_crossArms");
			m_cutscenePlayer.animation.PlayQueued("CS2mid1_crossArmsIdle");
		}

		// If the astral boss matches no case, no boss speech plays and m_bossIcon stays null for
		// the player speeches.
		switch (StoryManager.GetAstralBoss())
		{
		case BossType.BOSS_Hanuman:
			m_bossIcon = Hanuman.GetCharacterIcon();
			yield return StartCoroutine("DoHanumanBossSpeech");
			break;
		case BossType.BOSS_Memnon:
			m_bossIcon = Memnon.GetCharacterIcon();
			yield return StartCoroutine("DoMemnonBossSpeech");
			break;
		case BossType.BOSS_Gilgamesh:
			m_bossIcon = Gilgamesh.GetCharacterIcon();
			yield return StartCoroutine("DoGilgameshBossSpeech");
			break;
		case BossType.BOSS_Midas:
			m_bossIcon = Midas.GetCharacterIcon();
			yield return StartCoroutine("DoMidasBossSpeech");
			break;
		case BossType.BOSS_Ghat:
			m_bossIcon = Ghat.GetCharacterIcon();
			yield return StartCoroutine("DoGhatBossSpeech");
			break;
		case BossType.BOSS_Chulainn:
			m_bossIcon = Chulainn.GetCharacterIcon();
			yield return StartCoroutine("DoChulainnBossSpeech");
			break;
		case BossType.BOSS_Theseus:
			m_bossIcon = Theseus.GetCharacterIcon();
			yield return StartCoroutine("DoTheseusBossSpeech");
			break;
		}

		// Frees the game state that PlayCutscene locked. This is reached on every path through the
		// switch.
		m_gameManager.GameStateIsLocked = false;
	}

	private IEnumerator DoHanumanBossSpeech()
	{
		string[] array = new string[] {
			Localize.String("你活下来了。"),
			Localize.String("这是这条路的真正尽头，"),
			Localize.String("……而我是尽头的前哨。 "),
			Localize.String("我在岗位上慢慢厌倦了。 "),
			Localize.String("半神引领着野心和宏伟生活; "),
			Localize.String("……这里，我被诅咒看我羡慕的人。"),
			Localize.String("等待乱窜的蚂蚁之一登顶。 "),
			Localize.String("但都没有人被证明值得接替我…"),
			Localize.String("……送我回凡人国度。 "),
			Localize.String("你也不例外。 "),
			Localize.String("赶快离开，回去重新加入蚂蚁的列队。 ")
		};

		// Shows one line at a time with the boss icon and waits for WaitForText before sending the
		// next. The other six boss speeches use the same loop.
		for (int i = 0; i < array.Length; i++)
		{
			m_gameManager.GUI.SendMovieMessageText(array[i], m_bossIcon);
			yield return StartCoroutine("WaitForText");
		}
	}

	private IEnumerator DoMemnonBossSpeech()
	{
		string[] array = new string[] {
			Localize.String("你活下来了。"),
			Localize.String("这是这条路的真正尽头，"),
			Localize.String("……而我是尽头的前哨。 "),
			Localize.String("有趣，你可以拥有世界上全部力量……"),
			Localize.String("……但仍然会被乱窜的蚂蚁阻碍。 "),
			Localize.String("我统治公正，但这循环继续畅通无阻。 "),
			Localize.String("你还相信你可以做的更好？ ")
		};

		// Same one-line-at-a-time loop as DoHanumanBossSpeech.
		for (int i = 0; i < array.Length; i++)
		{
			m_gameManager.GUI.SendMovieMessageText(array[i], m_bossIcon);
			yield return StartCoroutine("WaitForText");
		}
	}

	private IEnumerator DoGilgameshBossSpeech()
	{
		string[] array = new string[] {
			Localize.String("你活下来了。"),
			Localize.String("这是这条路的真正尽头，"),
			Localize.String("……而我是尽头的前哨。 "),
			Localize.String("但我厌倦了高傲的人类生活sivity."),
			Localize.String("我有武器，但没对手。 "),
			Localize.String("来吧，测试它的刀刃。 "),
			Localize.String("从我的束缚中释放我。 "),
			Localize.String("或像蚂蚁一样…"),
			Localize.String("…唉…"),
			Localize.String("…被碾碎。 ")
		};

		// Same loop; the ten lines give ten waits for input.
		for (int i = 0; i < array.Length; i++)
		{
			m_gameManager.GUI.SendMovieMessageText(array[i], m_bossIcon);
			yield return StartCoroutine("WaitForText");
		}
	}

	private IEnumerator DoMidasBossSpeech()
	{
		string[] array = new string[] {
			Localize.String("你活下来了。"),
			Localize.String("这是这条路的真正尽头，"),
			Localize.String("……而我是尽头的前哨。 "),
			Localize.String("这种形态掌控了我的力量。 "),
			Localize.String("你要将其从我身上夺走？ "),
			Localize.String("我理解贪婪，但你太贪了。 "),
			Localize.String("你是只微不足道的蚂蚁。 ")
		};

		for (int i = 0; i < array.Length; i++)
		{
			// Same loop as the other boss speeches.
			m_gameManager.GUI.SendMovieMessageText(array[i], m_bossIcon);
			yield return StartCoroutine("WaitForText");
		}
	}

	private IEnumerator DoGhatBossSpeech()
	{
		string[] array = new string[] {
			Localize.String("你活下来了。"),
			Localize.String("这是这条路的真正尽头，"),
			Localize.String("……而我是尽头的前哨。 "),
			Localize.String("智慧的守护者。 "),
			Localize.String("知识渗透了这地方。 "),
			Localize.String("你只会滥用其中的力量…"),
			Localize.String("…像只胜过相信殖民地，也不信自己的蚂蚁。")
		};

		for (int i = 0; i < array.Length; i++)
		{
			// Same loop as the other boss speeches.
			m_gameManager.GUI.SendMovieMessageText(array[i], m_bossIcon);
			yield return StartCoroutine("WaitForText");
		}
	}

	private IEnumerator DoChulainnBossSpeech()
	{
		string[] array = new string[] {
			Localize.String("你活下来了。"),
			Localize.String("这是这条路的真正尽头，"),
			Localize.String("…你的死亡临近了。 "),
			Localize.String("因为你只是另一只被玩弄的蚂蚁…"),
			Localize.String("…直到我厌倦后将你碾碎。")
		};

		for (int i = 0; i < array.Length; i++)
		{
			// Same loop; this speech has five lines.
			m_gameManager.GUI.SendMovieMessageText(array[i], m_bossIcon);
			yield return StartCoroutine("WaitForText");
		}
	}

	private IEnumerator DoTheseusBossSpeech()
	{
		string[] array = new string[] {
			Localize.String("你活下来了。"),
			Localize.String("这是这条路的真正尽头，"),
			Localize.String("……而我是尽头的前哨。 "),
			Localize.String("这是我通向光荣的道路。在这里我是不朽的。 "),
			Localize.String("没有野兽能站在我面前。 "),
			Localize.String("你想走我这条路，那你必须通过测试。 "),
			Localize.String("驱逐废物是我的职责。 "),
			Localize.String("让我们来看看你的价值，蚂蚁。 ")
		};

		for (int i = 0; i < array.Length; i++)
		{
			// Same loop; this speech has eight lines.
			m_gameManager.GUI.SendMovieMessageText(array[i], m_bossIcon);
			yield return StartCoroutine("WaitForText");
		}
	}

	private IEnumerator DoPlayerSpeech()
	{
		if (m_cutscenePlayer != null)
		{
			// Branches on the cutscene player's type. A type outside these seven cases plays no
			// reply.
			switch (m_cutscenePlayer.TypeOfPlayer)
			{
			case PlayerType.PLAYER_Hanuman:
				yield return StartCoroutine("DoHanumanPlayerSpeech");
				break;
			case PlayerType.PLAYER_Memnon:
				yield return StartCoroutine("DoMemnonPlayerSpeech");
				break;
			case PlayerType.PLAYER_Gilgamesh:
				yield return StartCoroutine("DoGilgameshPlayerSpeech");
				break;
			case PlayerType.PLAYER_Midas:
				yield return StartCoroutine("DoMidasPlayerSpeech");
				break;
			case PlayerType.PLAYER_Ghat:
				yield return StartCoroutine("DoGhatPlayerSpeech");
				break;
			case PlayerType.PLAYER_Chulainn:
				yield return StartCoroutine("DoChulainnPlayerSpeech");
				break;
			case PlayerType.PLAYER_Theseus:
				yield return StartCoroutine("DoTheseusPlayerSpeech");
				break;
			}
		}
	}

	private IEnumerator DoHanumanPlayerSpeech()
	{
		// Each animation starts just before its message is sent, so the pose changes when the line
		// appears. The player's lines use the player's own character icon.
		m_cutscenePlayer.animation.Play("CS2the1_spreadHands");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("要不，我还是算了吧……"), Hanuman.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS2gil1_handsHips");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…但身为半神很难！"), Hanuman.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("我来这的路上差不多死了五次，"), Hanuman.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS1the1_brandishWep");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…最糟糕的是…"), Hanuman.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS2mid1_brandishFlourish");
		// The swing sound plays with the flourish, at volume 0.3.
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing, 0.3f);
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…你们谁都做不出好听的蚂蚁比喻！"), Hanuman.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("所以我狠狠一脚……"), Hanuman.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…正中你柔弱的蚂蚁胸部。 "), Hanuman.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
	}

	private IEnumerator DoMemnonPlayerSpeech()
	{
		// The throat-clear animation and sound start together. CrossFadeQueued then blends into
		// the idle over 0.1 seconds once the clip ends.
		m_cutscenePlayer.animation.Play("CS3mem2_ahem");
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ClearThroat, 0.3f);
		m_cutscenePlayer.animation.CrossFadeQueued("CS3mem2_ahemIdle", 0.1f);
		m_gameManager.GUI.SendMovieMessageText(Localize.String("Ahem,"), Memnon.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("你慢慢变得高傲自满，"), Memnon.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…甚至不需要从这个世界中移除。"), Memnon.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		// Each pose is followed by a queued idle, so the player holds the pose until the next
		// line.
		m_cutscenePlayer.animation.Play("CS3mem2_pose1");
		m_cutscenePlayer.animation.PlayQueued("CS3mem2_pose1idle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…我来这儿…"), Memnon.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS3mem2_pose2");
		m_cutscenePlayer.animation.PlayQueued("CS3mem2_pose2idle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…结束…"), Memnon.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS3mem2_pose3");
		m_cutscenePlayer.animation.PlayQueued("CS3mem2_pose3idle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…你的统治…"), Memnon.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS3mem2_pose4");
		m_cutscenePlayer.animation.PlayQueued("CS3mem2_pose4idle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("...of..."), Memnon.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS3mem2_shout");
		m_cutscenePlayer.animation.PlayQueued("CS3mem2_shoutIdle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("DESTRUCTION!!"), Memnon.GetCharacterIcon());
		// The camera shake starts with the shouted line, before the wait for input, so it plays
		// while the text is shown.
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(1.3f, 2f, false);
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS3mem2_relax");
		m_cutscenePlayer.animation.PlayQueued("CS3mem2_relaxIdle");
		// Lines sent with m_bossIcon are the boss interrupting. They depend on DoBossSpeech having
		// set the icon.
		m_gameManager.GUI.SendMovieMessageText(Localize.String("笨蛋，你指责我失职，不是--"), m_bossIcon);
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS3mem2_shout2");
		m_cutscenePlayer.animation.PlayQueued("CS3mem2_shout2idle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("失职的统治！！！"), Memnon.GetCharacterIcon());
		// A stronger shake (2 instead of 1.3) goes with the second shout.
		Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(2f, 2f, false);
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("别打扰我。"), m_bossIcon);
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS3mem2_rise");
		m_cutscenePlayer.animation.PlayQueued("CS3mem2_riseIdle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("哦，这只是个开始而已。"), Memnon.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
	}

	private IEnumerator DoGilgameshPlayerSpeech()
	{
		// This speech starts its animation with PlayCustomAnimation instead of the animation
		// component, and the yawn sound plays with it.
		m_cutscenePlayer.PlayCustomAnimation("CS3gil2_yawn", 0f, false);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Yawn, 0.3f);
		m_gameManager.GUI.SendMovieMessageText(Localize.String("不在乎。"), Gilgamesh.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…你会为你的傲慢付出代价--"), m_bossIcon);
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("DON'T"), Gilgamesh.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("...care."), Gilgamesh.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("我不是来这听你的独角戏的。"), Gilgamesh.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
	}

	private IEnumerator DoMidasPlayerSpeech()
	{
		// The first two lines here belong to the boss, so they use m_bossIcon before the player
		// answers.
		m_gameManager.GUI.SendMovieMessageText(Localize.String("你特别废，米达斯。"), m_bossIcon);
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("你被贪婪迷失了方向。"), m_bossIcon);
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.animation.Play("CS1the1_brandishWep");
		m_cutscenePlayer.animation.PlayQueued("CS1the1_brandishWepIdle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("迷失方向的是你。"), Midas.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("你是个差劲的哨兵…"), Midas.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("……只看得到扭曲的想法。"), Midas.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("你没意识到我的触摸不是奇思妙想……"), Midas.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("……是工具。达到目的的办法。"), Midas.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		// The flourish and swing sound come with the final line, like the Hanuman and Theseus
		// speeches.
		m_cutscenePlayer.PlayCustomAnimation("CS2mid1_brandishFlourish", 0f, false);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing, 0.3f);
		m_gameManager.GUI.SendMovieMessageText(Localize.String("你的目的。解决这可悲诅咒的目的。"), Midas.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
	}

	private IEnumerator DoGhatPlayerSpeech() {
		m_gameManager.GUI.SendMovieMessageText(Localize.String("在你担任哨兵的日子里……"), Ghat.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…你见过某件神器吗?"), Ghat.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		// The boss's replies are mixed into the exchange using m_bossIcon.
		m_gameManager.GUI.SendMovieMessageText(Localize.String("这跟你没关系。"), m_bossIcon);
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("我明白了。但换成我的话就跟我有关系了?"), Ghat.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("整个世界都有关系了。"), m_bossIcon);
		yield return StartCoroutine("WaitForText");
		// The chin-rub animation and the grunt sound come with the player's short reply.
		m_cutscenePlayer.PlayCustomAnimation("CS2gil2_rubChin", 0f, false);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MenuGhatGrunt, 0.3f);
		m_gameManager.GUI.SendMovieMessageText(Localize.String("Interesting."), Ghat.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("允许我帮你减轻负担。"), Ghat.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
	}

	private IEnumerator DoChulainnPlayerSpeech()
	{
		m_gameManager.GUI.SendMovieMessageText(Localize.String("我希望你是个高超的战斗者……"), Chulainn.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		// Uncrosses the arms that DoBossSpeech crossed for a Chulainn player.
		m_cutscenePlayer.PlayCustomAnimation("CS2mid1_uncross", 0f, false);
		m_gameManager.GUI.SendMovieMessageText(Localize.String("…不光只会纸上谈兵。"), Chulainn.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
	}

	private IEnumerator DoTheseusPlayerSpeech()
	{
		m_gameManager.GUI.SendMovieMessageText(Localize.String("我会替这个世界移除你的暴政，"), Theseus.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("……并达到我最终的荣耀， "), Theseus.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		// The weapon pose is held with a queued idle until the flourish on the last line.
		m_cutscenePlayer.animation.Play("CS1the1_brandishWep");
		m_cutscenePlayer.animation.PlayQueued("CS1the1_brandishWepIdle");
		m_gameManager.GUI.SendMovieMessageText(Localize.String("……只需一记重击。 "), Theseus.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
		m_cutscenePlayer.PlayCustomAnimation("CS2mid1_brandishFlourish", 0f, false);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing, 0.3f);
		m_gameManager.GUI.SendMovieMessageText(Localize.String("准备受死，邪恶的野兽。 "), Theseus.GetCharacterIcon());
		yield return StartCoroutine("WaitForText");
	}

	private IEnumerator WaitForText()
	{
		// First waits, one frame per loop, until MessageHUD reports that the cutscene message has
		// finished.
		while (!MessageHUD.CutSceneMessageFinished)
		{
			yield return null;
		}

		// This extra frame means an accept press is not checked in the same frame the text
		// finishes.
		yield return null;

		// Then waits for an accept press from any input.
		while (!InputManager.PressingAccept(InputType.INPUT_Any))
		{
			yield return null;
		}

		// Returns one frame after the press, so the next message is sent a frame after the press
		// that closed this wait.
		yield return null;
	}
}
