/*
 * Plays the scripted scene that follows a boss fight in this room, with a different dialogue for
 * each player character. Initialize finds the players and picks the active boss from a story flag.
 * Start and Update then run once after it to park player one, hide player two, lock the HUD state
 * and launch DoCutscene. DoCutscene picks one per-character script; each script paces its lines
 * with WaitForText, lowers a particle beacon onto the boss with StartStoryBeacon, and ends with
 * BeaconFlyAway. When the script returns, DoCutscene records the defeat and moves the game on, to
 * a victory level change or to a special room.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// A RoomEvent whose work is spread across Unity callbacks and coroutines. Initialize must run
/// before Start and Update do anything, because both are gated on the inherited m_initialized flag
/// that only Initialize sets.
/// </summary>
public class GilgameshBossCutscene : RoomEvent
{
    /// <summary>
    /// Scene object for the first boss. Initialize deactivates whichever of this and m_Chulainn is
    /// not the current boss, so only one of them stays active.
    /// </summary>
    public GameObject m_Gilgamesh;
    /// <summary>
    /// Scene object for the second boss, used once the story flag says the first boss has been
    /// beaten.
    /// </summary>
    public GameObject m_Chulainn;

    /// <summary>
    /// Looked up by tag and PlayerNum in Initialize. Either one stays null if no matching player
    /// exists. Player one drives every scripted animation and is the only player whose accept input
    /// advances the text.
    /// </summary>
    private Player m_Player1;
    private Player m_Player2;

    /// <summary>
    /// Character component of whichever boss is active. Every dialogue script and both beacon
    /// coroutines animate and move this object.
    /// </summary>
    private Character m_boss;

    /// <summary>
    /// Set by StartStoryBeacon and then moved by BeaconFlyAway. Every script starts the beacon
    /// before the fly-away, which keeps this non-null when BeaconFlyAway reads it.
    /// </summary>
    private GameObject m_pillarParticle;

    /// <summary>
    /// Runs only if Initialize has already set the flag. It snaps player one to the module's
    /// forward spawn point and forces the idle state, so the scene starts from a known pose.
    /// </summary>
    public void Start()
    {
        if (m_initialized)
        {
            // The spawn position comes from the module that Initialize handed to the base class.
            // DIRECTION_None is passed as the second argument.
            m_Player1.MoveToOptimalPosition(m_module.GetSpawnPosition(Direction.DIRECTION_Forward), Direction.DIRECTION_None);
            m_Player1.GetComponent<Player>().StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
        }
    }

    /// <summary>
    /// Collects the player references and chooses the boss, then sets m_initialized so the next
    /// Update starts the cutscene. The saved-data and revisit arguments are only forwarded to the
    /// base class.
    /// </summary>
    public override void Initialize(Module a_module, bool a_previouslyVisited = false, System.Object a_savedData = null)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        // Cleared first so that a player missing from this scene leaves the field null rather than
        // holding an earlier reference.
        m_Player1 = null;
        m_Player2 = null;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // Walks the tagged objects from last to first. If two players share a number, the one at
        // the lower index is assigned last and wins. For example, with PlayerNum 1 at indices 0
        // and 2, index 0 is kept. Objects without a Player component, or with a number other than
        // 1 or 2, are ignored.
        for (int i = players.Length - 1; i >= 0; --i)
        {
            Player p = players[i].GetComponent<Player>();
            if (p)
            {
                if (p.PlayerNum == 1)
                    m_Player1 = p;
                else if (p.PlayerNum == 2)
                    m_Player2 = p;
            }
        }

        // The same story flag is read again in DoCutscene, so the boss chosen here always matches
        // the branch of dialogue that plays.
        if (!StoryManager.GetDefeatedGilgameshPlayer())
        {
            m_boss = m_Gilgamesh.GetComponent<Character>();
            m_Chulainn.SetActive(false);
        }
        else
        {
            m_boss = m_Chulainn.GetComponent<Character>();
            m_Gilgamesh.SetActive(false);
        }

        // Set only after the players and boss are resolved, because Start and Update use those
        // references as soon as they see this flag.
        m_initialized = true;
    }

    /// <summary>
    /// Does its work on the first frame after Initialize and then clears the flag, so the cutscene
    /// is started only once per Initialize.
    /// </summary>
    public void Update()
    {
        if (m_initialized)
        {
            // Switches to the HUD state and locks it there for the length of the cutscene.
            // DoCutscene unlocks it at the end.
            m_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
            m_gameManager.GameStateIsLocked = true;

            // Player two is hidden for the scene. Only the Chulainn branch of DoCutscene turns it
            // back on.
            if (m_Player2 != null)
                m_Player2.gameObject.SetActive(false);

            // Player one is forced to idle and made to face right, so the scripted animations
            // start from the same facing every time.
            m_Player1.GetComponent<Character>().StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
            m_Player1.GetComponent<Character>().Forward = Character.ForwardDirection.FORWARD_Right;

            // Clears direction, input and force so that leftover momentum from the fight cannot
            // carry player one during the scripted walk.
            m_Player1.GetComponent<Movement>().MoveDirection = Vector3.zero;
            m_Player1.GetComponent<Movement>().ForwardInput = 0.0f;
            m_Player1.GetComponent<Movement>().ForwardForce = 0.0f;

            // Coroutines here are started by method name, so renaming any coroutine method breaks
            // these string calls without a compile error.
            StartCoroutine("DoCutscene");
            // Cleared in the same frame the coroutine starts, so later Update calls do nothing.
            m_initialized = false;
        }
    }

    /// <summary>
    /// Chooses the scene from the same story flag Initialize used, then from player one's type.
    /// Each script is awaited, so the story flag and the state and level changes below only happen
    /// after its last line and the fly-away have finished.
    /// </summary>
    private IEnumerator DoCutscene()
    {
        // A short pause after Update so the reset of the player's state and movement has a moment
        // to settle before the script starts.
        yield return new WaitForSeconds(0.25f);

        // If Gilgamesh hasn't been defeated
        if (!StoryManager.GetDefeatedGilgameshPlayer())
        {
            // Gilgamesh introduction
            switch (m_Player1.TypeOfPlayer)
            {
                // This branch has no case for PLAYER_Gilgamesh. For any type without a case, the
                // switch plays nothing and the code goes straight to setting the flag and changing
                // level.
                case PlayerType.PLAYER_Memnon:
                    {
                        yield return StartCoroutine("GilgameshVsMemnon");
                        break;
                    }
                case PlayerType.PLAYER_Theseus:
                    {
                        yield return StartCoroutine("GilgameshVsTheseus");
                        break;
                    }
                case PlayerType.PLAYER_Ghat:
                    {
                        yield return StartCoroutine("GilgameshVsGhat");
                        break;
                    }
                case PlayerType.PLAYER_Midas:
                    {
                        yield return StartCoroutine("GilgameshVsMidas");
                        break;
                    }
            }

            // Recording the defeat here is what makes Initialize pick the other boss the next time
            // this event runs.
            StoryManager.SetDefeatedGilgameshPlayer();
            // The HUD lock taken in Update is released before State is set back to active.
            m_gameManager.GameStateIsLocked = false;
            m_gameManager.State = GameManager.GameState.STATE_Active;
            // Ends the room with a victory level change. Player two is not reactivated on this
            // path.
            m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_Victory);
        }
        else // Chulainn introduction
        {
            // Unlike the first branch, this switch also has a case for a player-one Gilgamesh,
            // with its own script.
            switch (m_Player1.TypeOfPlayer)
            {
                case PlayerType.PLAYER_Memnon:
                    {
                        yield return StartCoroutine("ChulainnVsMemnon");
                        break;
                    }
                case PlayerType.PLAYER_Gilgamesh:
                    {
                        yield return StartCoroutine("ChulainnVsGilgamesh");
                        break;
                    }
                case PlayerType.PLAYER_Theseus:
                    {
                        yield return StartCoroutine("ChulainnVsTheseus");
                        break;
                    }
                case PlayerType.PLAYER_Ghat:
                    {
                        yield return StartCoroutine("ChulainnVsGhat");
                        break;
                    }
                case PlayerType.PLAYER_Midas:
                    {
                        yield return StartCoroutine("ChulainnVsMidas");
                        break;
                    }
            }

            // Records the second boss's defeat once its scene and fly-away are over.
            StoryManager.SetDefeatedChulainnPlayer();

            // Undoes the hiding done in Update before play resumes.
            if (m_Player2 != null)
                m_Player2.gameObject.SetActive(true);
            m_gameManager.GameStateIsLocked = false;
            m_gameManager.State = GameManager.GameState.STATE_Active;
            // Instead of a level change, this path moves to the return special room, entering in
            // the forward direction.
            m_gameManager.Level.ChangeModuleToSpecialRoom(LevelManager.SpecialRooms.SPECIALROOM_Return, Direction.DIRECTION_Forward);
        }
    }

    /// <summary>
    /// Staging shared by all first-boss scripts: the boss lies felled, player one walks up, and
    /// each line is shown and then held by WaitForText until it has finished and the accept input
    /// is seen. Partway through, the beacon is launched without waiting, the boss gets up, and the
    /// script ends by awaiting BeaconFlyAway.
    /// </summary>
    private IEnumerator GilgameshVsMemnon()
    {
        // Setup the scene 
        m_boss.PlayCustomAnimation("CS1mem2_felled", float.PositiveInfinity, false);
        // The idle clip is queued after the walk, so player one settles into it as soon as the
        // walk-up ends.
        m_Player1.animation.Play("CS1mem2_walkUpTo");
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        // The wait equals one play of the walk-up clip, so the first line appears as the walk
        // finishes.
        yield return new WaitForSeconds(m_Player1.animation["CS1mem2_walkUpTo"].length);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("走到尽头，只有更徒劳。 "), Gilgamesh.GetCharacterIcon());
        // Every line is followed by this wait, so the next line or animation only starts after the
        // player has read and accepted the current one.
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("你说清楚。 "), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("这个世界不和谐不是我的错。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("有人将自己封在星体层内了。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // The sigh gesture blends in, and the queued idle brings player one back to rest
        // afterwards without another call.
        m_Player1.animation.CrossFade("CS1mem2_ugh");
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Sigh, 0.3f);
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("唉，星体层。 "), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("很无语，对吧？ "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我只是来这寻找这把武器的， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("…名不符实…嗯，无所谓。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我在这杀死的\"统治者\"身上没有。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我考虑过想办法进入星体， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……但我忙着处理像你这样不知天高地厚的英雄-- "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // A quick 0.1 second blend into the pointing pose, timed with the short reply that
        // follows.
        m_Player1.animation.CrossFade("CS1mem2_pointSword", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("Hey."), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // A slower 0.4 second blend back to idle.
        m_Player1.animation.CrossFade("CS1mem2_movedIdle", 0.4f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("Sorry."), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("不管怎样，现在是你的问题了。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // Started without yield, so the beacon keeps descending frame by frame while the following
        // lines are shown. It also assigns m_pillarParticle before this call returns.
        StartCoroutine("StartStoryBeacon");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("What?"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // The boss blends from the felled pose into standing, then into a hurt idle queued behind
        // it.
        m_boss.animation.CrossFade("CS1mem2_getUp", 0.1f);
        m_boss.animation.CrossFadeQueued("CS1mem2_hurtIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("你废黜了我。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("所以，现在你看着办吧…… "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……这是你的烂摊子了。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("谢谢，你不是没用这么简单了。"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("但愿凡人位面能教你一些谦卑。 "), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        
        m_gameManager.GUI.SendMovieMessageText(Localize.String("我希望这是你表达， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("找到你的武器并铲除我的说法。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("还差得远呢。 "), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("国王万岁。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // Awaited so that DoCutscene does not record the defeat or change level until the boss has
        // risen out of view.
        yield return StartCoroutine("BeaconFlyAway");
    }

    /// <summary>
    /// Same staging and timing as the Memnon script. Only the dialogue and the speaker icons
    /// differ, along with how many lines pass before the beacon starts.
    /// </summary>
    private IEnumerator GilgameshVsTheseus()
    {
        // Setup the scene 
        m_boss.PlayCustomAnimation("CS1mem2_felled", float.PositiveInfinity, false);
        m_Player1.animation.Play("CS1mem2_walkUpTo");
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        yield return new WaitForSeconds(m_Player1.animation["CS1mem2_walkUpTo"].length);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("走到尽头，只有更徒劳。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("你说清楚。 "), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("有人将自己封在星体层内了。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_Player1.animation.CrossFade("CS1mem2_ugh");
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Sigh, 0.3f);
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("唉，星体层。 "), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("很无语，对吧？ "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我只是来这寻找这把武器的， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("…名不符实…嗯，无所谓。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我在这杀死的\"统治者\"身上没有。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我考虑过想办法进入星体， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……但每个人都不停来这儿， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("摆弄着他们的正义感"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……希望获得荣耀的机会。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("这似乎正合我意。"), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // The beacon starts two lines before the boss gets up, so it is already descending when
        // the boss stands.
        StartCoroutine("StartStoryBeacon");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("但别指望永远是这样。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.CrossFade("CS1mem2_getUp", 0.1f);
        m_boss.animation.CrossFadeQueued("CS1mem2_hurtIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("无论如何，感谢替我解决了这些问题。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("你什么意思？ "), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("你现在被困在地狱边缘， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……守卫前进的路， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……无法继续自己立足。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("呢么……星体？ "), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("祝你好运。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        yield return StartCoroutine("BeaconFlyAway");
    }

    /// <summary>
    /// Same staging as the other first-boss scripts, with a shorter exchange before the beacon and
    /// the fly-away.
    /// </summary>
    private IEnumerator GilgameshVsGhat()
    {
        // Setup the scene 
        m_boss.PlayCustomAnimation("CS1mem2_felled", float.PositiveInfinity, false);
        m_Player1.animation.Play("CS1mem2_walkUpTo");
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        yield return new WaitForSeconds(m_Player1.animation["CS1mem2_walkUpTo"].length);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("走到尽头，只有更徒劳。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("Oh?"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("有人将自己封在星体层内了。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_Player1.animation.CrossFade("CS1mem2_ugh");
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Sigh, 0.3f);
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我讨厌星体位面。 "), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("很无语，对吧？ "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我只是来这寻找这把武器的， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("…名不符实…嗯，无所谓。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我在这杀死的\"统治者\"身上没有。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我正在考虑寻想办法进入星体， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……但我这段时间都跟你这笨蛋在纠缠。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // Started without waiting, one line before the boss rises.
        StartCoroutine("StartStoryBeacon");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("优雅的战败啊。"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.CrossFade("CS1mem2_getUp", 0.1f);
        m_boss.animation.CrossFadeQueued("CS1mem2_hurtIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("随便把，现在你自己看着办吧。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我不希望有继承上的错误，但法术可以。"), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("加入俱乐部 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        yield return StartCoroutine("BeaconFlyAway");
    }

    /// <summary>
    /// Same staging as the other first-boss scripts. The opening exchange is longer before the
    /// shared lines begin.
    /// </summary>
    private IEnumerator GilgameshVsMidas()
    {
        // Setup the scene 
        m_boss.PlayCustomAnimation("CS1mem2_felled", float.PositiveInfinity, false);
        m_Player1.animation.Play("CS1mem2_walkUpTo");
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        yield return new WaitForSeconds(m_Player1.animation["CS1mem2_walkUpTo"].length);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("走到尽头，只有更徒劳。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("闭嘴。告诉我如何驾驭神的力量， "), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……因为你已经清楚地尝试过了，白费功夫。 "), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("对不起，你的力量在另一座城堡里。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("What?"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我的意思是这个世界不和谐不是我的错。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("有人将自己封在星体层内了。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_Player1.animation.CrossFade("CS1mem2_ugh");
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Sigh, 0.3f);
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("唉，星体层。 "), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("很无语，对吧？ "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我只是来这寻找这把武器的， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("…名不符实…嗯，无所谓。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我在这杀死的\"统治者\"身上没有。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我正在考虑寻想办法进入星体， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……但每个人都试图篡夺我力量， "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……或地位…… "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……或被你得到。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我们都是有抱负的人，不用否认。 "), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // The beacon starts here and descends during the last five lines.
        StartCoroutine("StartStoryBeacon");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("别抱怨了，小孩，把力量给我。 "), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.CrossFade("CS1mem2_getUp", 0.1f);
        m_boss.animation.CrossFadeQueued("CS1mem2_hurtIdle", 0.1f);
        m_gameManager.GUI.SendMovieMessageText(Localize.String("去星体找。别把我扯进来。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("你真可恨。别只因为你不在乎…… "), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……就不上进。"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("做什么事都要试一试。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        yield return StartCoroutine("BeaconFlyAway");
    }

    /// <summary>
    /// Staging shared by the second-boss scripts: the boss drops from felled to sitting, gestures
    /// with queued returns to the sitting idle, stands with an ascend clip, and then the fly-away
    /// is awaited. The beacon is launched mid-dialogue without waiting.
    /// </summary>
    private IEnumerator ChulainnVsMemnon()
    {
        // Setup the scene 
        m_boss.animation.Play("CS2mem1_felledToSit");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        // A fixed 1.5 second pause, not tied to a clip length, gives the sit-up time to play
        // before the first line.
        yield return new WaitForSeconds(1.5f);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这还没结束。我会追上你的…… "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        
        m_gameManager.GUI.SendMovieMessageText(Localize.String("……然后你就会真正了解痛苦。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // Each gesture is played outright with the sitting idle queued behind it, so the boss
        // returns to sitting once the gesture ends.
        m_boss.animation.Play("CS2mem2_clenchFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("失败只会坚固我的决心。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("那你只能来星体国度找我了。"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // The beacon descends while the boss swings its fist and speaks its threats.
        StartCoroutine("StartStoryBeacon");

        m_boss.animation.Play("CS2mem2_swingFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("哈巴巴会碾碎你……"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        
        m_gameManager.GUI.SendMovieMessageText(Localize.String("……我也很快会找到你。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("Humbaba?"), Memnon.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("嘿嘿嘿……走着瞧。 "), Chulainn.GetCharacterIcon());
        // Called between sending the line and waiting, so the laugh plays while the text appears,
        // not after it is accepted.
        Laughing();
        yield return StartCoroutine("WaitForText");

        // A 0.1 second blend into the clip that stands the boss up.
        m_boss.animation.CrossFade("CS2mem1_sitToAscend", 0.1f);

        // The wait equals one play of the ascend clip, so the fly-away only begins after the boss
        // is on its feet.
        yield return new WaitForSeconds(m_boss.animation["CS2mem1_sitToAscend"].length);

        yield return StartCoroutine("BeaconFlyAway");
    }

    /// <summary>
    /// The variant used when player one is Gilgamesh. It has the same boss staging as the other
    /// second-boss scripts and adds a gesture for player one partway through.
    /// </summary>
    private IEnumerator ChulainnVsGilgamesh()
    {
        // Setup the scene 
        m_boss.animation.Play("CS2mem1_felledToSit");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        yield return new WaitForSeconds(1.5f);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这还没结束。我会追上你的…… "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……然后你就会真正了解痛苦。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.Play("CS2mem2_clenchFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("失败只会坚固我的决心。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("哦，这才像话嘛。"), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        StartCoroutine("StartStoryBeacon");

        m_boss.animation.Play("CS2mem2_swingFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("哈巴巴会碾碎你……"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        
        m_gameManager.GUI.SendMovieMessageText(Localize.String("……我也很快会找到你。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // Player one's gesture is started through PlayCustomAnimation with 0 as the time argument,
        // while the boss's felled pose elsewhere is given PositiveInfinity.
        m_Player1.PlayCustomAnimation("CS2gil2_rubChin", 0, false);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MenuGhatGrunt);

        m_gameManager.GUI.SendMovieMessageText(Localize.String("哈巴巴？我想我能对付他…… "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……我跟他较量过。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("这么说，你就是吉尔伽美什。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("你比看上去更聪明…… "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……但你只是另一个被踩在脚下的障碍。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我会迫使你咽下你那些嚣张的话。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("等着吧。 "), Gilgamesh.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.CrossFade("CS2mem1_sitToAscend", 0.1f);

        yield return new WaitForSeconds(m_boss.animation["CS2mem1_sitToAscend"].length);

        yield return StartCoroutine("BeaconFlyAway");
    }

    /// <summary>
    /// Same staging as the other second-boss scripts. The exchange after the beacon starts is
    /// short, and it ends on the boss's lines.
    /// </summary>
    private IEnumerator ChulainnVsTheseus()
    {
        // Setup the scene 
        m_boss.animation.Play("CS2mem1_felledToSit");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        yield return new WaitForSeconds(1.5f);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这还没结束。我会追上你的…… "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……然后你就会真正了解痛苦。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.Play("CS2mem2_clenchFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("失败只会坚固我的决心。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("排好队。 "), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // The beacon starts here and keeps descending while the fist swing plays.
        StartCoroutine("StartStoryBeacon");

        m_boss.animation.Play("CS2mem2_swingFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("哈巴巴会碾碎你……"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        
        m_gameManager.GUI.SendMovieMessageText(Localize.String("……我也很快会找到你。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("哈巴巴？漫游这个世界的那头野兽？ "), Theseus.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("他守卫着星体国度。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……但他应该对你这样的英雄来说很容易对付。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.CrossFade("CS2mem1_sitToAscend", 0.1f);

        yield return new WaitForSeconds(m_boss.animation["CS2mem1_sitToAscend"].length);

        yield return StartCoroutine("BeaconFlyAway");
    }

    /// <summary>
    /// Same staging as the other second-boss scripts, with a single reply from player one after the
    /// threats.
    /// </summary>
    private IEnumerator ChulainnVsGhat()
    {
        // Setup the scene 
        m_boss.animation.Play("CS2mem1_felledToSit");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        yield return new WaitForSeconds(1.5f);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这还没结束。我会追上你的…… "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("……然后你就会真正了解痛苦。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.Play("CS2mem2_clenchFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("失败只会坚固我的决心。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("不知道什么事扭曲了你的心灵？ "), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // The beacon starts here, in parallel with the following lines.
        StartCoroutine("StartStoryBeacon");

        m_boss.animation.Play("CS2mem2_swingFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("哈巴巴会碾碎你……"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        
        m_gameManager.GUI.SendMovieMessageText(Localize.String("……我也很快会找到你。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("我想时间会证明一切。 "), Ghat.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_boss.animation.CrossFade("CS2mem1_sitToAscend", 0.1f);

        yield return new WaitForSeconds(m_boss.animation["CS2mem1_sitToAscend"].length);
        
        yield return StartCoroutine("BeaconFlyAway");
    }

    /// <summary>
    /// The only second-boss script that also walks player one up, and the only one that plays an
    /// action after the fly-away has finished.
    /// </summary>
    private IEnumerator ChulainnVsMidas()
    {
        // Setup the scene 
        m_Player1.animation.Play("CS1mem2_walkUpTo");
        m_Player1.animation.PlayQueued("CS1mem2_movedIdle");

        m_boss.animation.Play("CS2mem1_felledToSit");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        // Here the opening wait follows the length of player one's walk-up clip rather than the
        // fixed 1.5 seconds used by the other second-boss scripts.
        yield return new WaitForSeconds(m_Player1.animation["CS1mem2_walkUpTo"].length);

        // Begin the cutscene
        m_gameManager.GUI.SendMovieMessageText(Localize.String("这还没结束。我会追上你的…… "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        
        m_gameManager.GUI.SendMovieMessageText(Localize.String("……然后你就会真正了解痛苦。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // The boss's line after this gesture is cut short by player one's reply.
        m_boss.animation.Play("CS2mem2_clenchFist");
        m_boss.animation.PlayQueued("CS2mem1_sitIdle");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("失败只会--"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("安静。你经受住自己的无能了。"), Midas.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        StartCoroutine("StartStoryBeacon");

        // Player one walks and then stops, with the stop queued, while the boss delivers its
        // threats.
        m_Player1.animation.Play("CS2mid2_walk");
        m_Player1.animation.PlayQueued("CS2mid2_stop");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("哈巴巴会碾碎你……"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");
        
        m_gameManager.GUI.SendMovieMessageText(Localize.String("……我也很快会找到你。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("到时你就能与家人重聚了。 "), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        m_gameManager.GUI.SendMovieMessageText(Localize.String("你们都将成为我墙上的战利品。"), Chulainn.GetCharacterIcon());
        yield return StartCoroutine("WaitForText");

        // A 0.1 second blend into the ascend clip, and the fly-away waits for one full play of it.
        m_boss.animation.CrossFade("CS2mem1_sitToAscend", 0.1f);

        yield return new WaitForSeconds(m_boss.animation["CS2mem1_sitToAscend"].length);
        
        // The fly-away is awaited here too. The strike below therefore starts only after the boss
        // has left, and just before DoCutscene resumes and moves to the return room.
        yield return StartCoroutine("BeaconFlyAway");

        // The swing sound and player one's turning strike are started together. Nothing waits for
        // them, since the coroutine ends right after.
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing, 0.3f);
        m_Player1.PlayCustomAnimation("CS2mid2_turnStrike", 0, false);
    }

    /// <summary>
    /// Wraps the single laugh sound so a script can trigger it without breaking its line-and-wait
    /// pattern.
    /// </summary>
    private static void Laughing()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchLaugh);
    }

    /// <summary>
    /// Drops the particle beacon from high above the boss down to the boss's feet. It runs in
    /// parallel with the dialogue, since every script starts it without yield.
    /// </summary>
    private IEnumerator StartStoryBeacon()
    {
        // Horizontal placement follows the boss's hips joint. Both FindChild lookups expect the
        // boss rig to have a child named joints containing Hips.
        Transform _bossTrans = m_boss.transform.FindChild("joints").FindChild("Hips").transform;

        // Spawned 150 units above the hips at the hips' x. The two-argument Vector3 constructor
        // leaves z at 0. The spawned object is stored so BeaconFlyAway can move it later.
        m_pillarParticle = ParticleManager.SpawnStoryBeacon(new Vector3(_bossTrans.position.x, _bossTrans.position.y + 150));
        // Loops once per frame until the beacon is no longer above the boss's root position.
        while (m_pillarParticle.transform.position.y > m_boss.transform.position.y)
        {
            // Each frame x is re-read from the hips and y moves toward one unit below the boss
            // root, by at most 30 units per second. The target lies below the loop's threshold, so
            // the beacon always crosses it. Starting 150 units above hips that sit at the root,
            // the descent takes roughly 5 seconds.
            m_pillarParticle.transform.position = new Vector3(_bossTrans.position.x, Mathf.MoveTowards(m_pillarParticle.transform.position.y, m_boss.transform.position.y - 1.0f, Time.deltaTime * 30.0f));
            yield return null;
        }
    }

    /// <summary>
    /// Lifts the boss out of the room together with the beacon over about 6 seconds, in three
    /// phases measured by one accumulated timer. Every script awaits it last, so its end marks the
    /// end of the scripted scene.
    /// </summary>
    private IEnumerator BeaconFlyAway()
    {
        Transform _bossTrans = m_boss.transform.FindChild("joints").FindChild("Hips").transform;

        // Snaps the beacon to the boss's feet, so it is in place even if the descent in
        // StartStoryBeacon has not finished yet.
        m_pillarParticle.transform.position = new Vector3(_bossTrans.position.x, m_boss.transform.position.y - 1.0f);
        // Gravity is zeroed so the movement component does not pull the boss back down while its
        // position is raised by hand below.
        m_boss.GetComponent<Movement>().m_gravity = 0;
        // The disabled state keeps the boss's own state machine from acting while it is moved.
        m_boss.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Disabled );
        m_boss.animation.CrossFade("rangedIdle_moved", 0.2f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashBreath);

        // Phases by accumulated time: 0 to 0.8 seconds a slow rise, 0.8 to 1.2 seconds a hold, and
        // 1.2 to 6.0 seconds a fast rise of boss and beacon together. Each loop stops on the first
        // frame the timer reaches its bound, so every phase can run up to one frame long.
        float _timer = 0.0f;
        while (_timer < 0.8f)
        {
            // At 2 units per second over 0.8 seconds, the boss rises about 1.6 units while the
            // beacon stays put.
            m_boss.transform.position = new Vector3(m_boss.transform.position.x, m_boss.transform.position.y + Time.deltaTime * 2.0f);
            _timer += Time.deltaTime;
            yield return null;
        }

        // A pause of about 0.4 seconds with nothing moving.
        while (_timer < 1.2f)
        {
            _timer += Time.deltaTime;
            yield return null;
        }

        // Both rise at 20 units per second for about 4.8 seconds, which is roughly 96 units, so
        // they leave together.
        while (_timer < 6.0f)
        {
            m_pillarParticle.transform.position = new Vector3(m_pillarParticle.transform.position.x, m_pillarParticle.transform.position.y + Time.deltaTime * 20.0f);
            m_boss.transform.position = new Vector3(m_boss.transform.position.x, m_boss.transform.position.y + Time.deltaTime * 20.0f);
            _timer += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Holds the calling script until the current message has finished and player one's controller
    /// reports accept. Every spoken line in this class is followed by this wait.
    /// </summary>
    private IEnumerator WaitForText()
    {
        // First waits until the HUD reports the cutscene message has finished.
        while (!MessageHUD.CutSceneMessageFinished)
        {
            yield return null;
        }

        // One frame passes after the message finishes before the accept input is checked.
        yield return null;

        // Only player one's controller can advance the text, which fits player two being hidden.
        while (!InputManager.PressingAccept(m_Player1.ControllerType))
        {
            yield return null;
        }

        // The wait ends one frame after accept is seen, so the caller's next line or animation
        // starts on a later frame than the press.
        yield return null;
    }
}
