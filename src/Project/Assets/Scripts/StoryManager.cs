/*
 * Tracks story progress in PlayerPrefs and plays the cutscene movies that follow boss fights. Each
 * boss has a flag stored as a 0/1 int, and setting it also unlocks that boss's spirit and, for two
 * bosses, a playable character. GetWinterOneBoss reads these flags to choose an opponent, while
 * the movie coroutines drive the GameManager, the camera Fade and the shared s_movieActive and
 * s_activeMovie state that DrawStory reads on each GUI pass.
 */
using System.Collections;
using UnityEngine;

public static class StoryManager
{
	private const string MEMNON_STORY_KEY = "MNSK";
	private const string THESEUS_STORY_KEY = "TSSK";
	private const string GILGAMESH_STORY_KEY = "GMSK";
	private const string CHULAINN_STORY_KEY = "CNSK";
	private const string GHAT_STORY_KEY = "GTSK";
	private const string MIDAS_STORY_KEY = "MDSK";
	private const string HANUMAN_STORY_KEY = "HMSK";
	private const string CURRENT_GOD_STORY_KEY = "CGSK";
	private const float MOVIE_FADE_TIME = 0.2f;
	
	public delegate void StoryCallback();
	
	/// <summary>
	/// Static initializers run when the class is first used, so an object tagged GameManager must
	/// already be in the scene at that point.
	/// </summary>
	private static GameManager s_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	private static bool s_movieActive = false;
	private static MovieTexture s_activeMovie = null;
	
	private static MovieTexture s_winterOneGilgameshMovie = Resources.Load("CutScenes/Test") as MovieTexture;
	private static MovieTexture s_winterOneChulainnMovie = Resources.Load("CutScenes/Test") as MovieTexture;
	
	//******************
	//*
	//* DrawStory

	public static void DrawStory()
	{
		// GUI.DrawTexture only draws during an OnGUI pass, so this is meant to be called from one;
		// it covers the full screen while a movie is flagged active.
		if (s_movieActive)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), s_activeMovie);
		}
	}
	
	//******************
	//*
	//* GetWinterOneBoss
	
	public static BossType GetWinterOneBoss(BossType a_playerOne, BossType a_playerTwo = BossType.BOSS_Invalid)
	{
		//Winter One is Gil & Chul
		if (!GetDefeatedGilgameshPlayer())
		{
			// The two fixed bosses come first, Gilgamesh before Chulainn, until both are beaten.
			return BossType.BOSS_Gilgamesh;
		}
		if (!GetDefeatedChulainnPlayer())
		{
			return BossType.BOSS_Chulainn;
		}
		
		//They won the two already, returning a random of the rest that wasn't chosen by either player
		BossType b = BossType.BOSS_Invalid;
		
		do
		{
			// Integer Random.Range excludes its max, so values 23 to 29 are drawn, and a draw is
			// repeated while it matches either player's boss or the astral boss; with player one
			// on 25 and the astral boss at its default 29, draws of 25 or 29 are retried.
			b = (BossType)Random.Range(23, 30);
		}
		while (b == a_playerOne || b == a_playerTwo || b == GetAstralBoss());
		
		return b;
	}
	
	//******************
	//*
	//* GetDefeatedXPlayer
	
	public static bool GetDefeatedMemnonPlayer()
	{
		// Any nonzero stored value counts as defeated; a missing key reads as 0.
		return (PlayerPrefs.GetInt(MEMNON_STORY_KEY, 0) != 0);
	}
	
	public static bool GetDefeatedTheseusPlayer()
	{
		return (PlayerPrefs.GetInt(THESEUS_STORY_KEY, 0) != 0);
	}
	
	public static bool GetDefeatedGilgameshPlayer()
	{
		return (PlayerPrefs.GetInt(GILGAMESH_STORY_KEY, 0) != 0);
	}
	
	public static bool GetDefeatedChulainnPlayer()
	{
		return (PlayerPrefs.GetInt(CHULAINN_STORY_KEY, 0) != 0);
	}
	
	public static bool GetDefeatedGhatPlayer()
	{
		return (PlayerPrefs.GetInt(GHAT_STORY_KEY, 0) != 0);
	}
	
	public static bool GetDefeatedMidasPlayer()
	{
		return (PlayerPrefs.GetInt(MIDAS_STORY_KEY, 0) != 0);
	}
	
	public static bool GetDefeatedHanumanPlayer()
	{
		return (PlayerPrefs.GetInt(HANUMAN_STORY_KEY, 0) != 0);
	}
	
	//******************
	//*
	//* SetDefeatedXPlayer
	
	public static void SetDefeatedMemnonPlayer()
	{
		// PlayerPrefs.SetInt alone does not write to disk; Unity stores preferences on a normal
		// quit or an explicit Save.
		PlayerPrefs.SetInt(MEMNON_STORY_KEY, 1);
		
		UnlockManager.UnlockSpirit(UnlockType.UNLOCK_SpiritMemnon);
	}
	
	public static void SetDefeatedTheseusPlayer()
	{
		PlayerPrefs.SetInt(THESEUS_STORY_KEY, 1);
		
		UnlockManager.UnlockSpirit(UnlockType.UNLOCK_SpiritTheseus);
	}

	public static void SetDefeatedGilgameshPlayer()
	{
		PlayerPrefs.SetInt(GILGAMESH_STORY_KEY, 1);
		
		// Gilgamesh and Chulainn also unlock a playable character, besides the spirit each boss
		// unlocks.
		UnlockManager.UnlockPlayer(UnlockType.UNLOCK_GilgameshPlayer);
		
		UnlockManager.UnlockSpirit(UnlockType.UNLOCK_SpiritGilgamesh);
	}
	
	public static void SetDefeatedChulainnPlayer()
	{
		PlayerPrefs.SetInt(CHULAINN_STORY_KEY, 1);
		
		UnlockManager.UnlockPlayer(UnlockType.UNLOCK_ChulainnPlayer);
		
		UnlockManager.UnlockSpirit(UnlockType.UNLOCK_SpiritChulainn);
	}
	
	public static void SetDefeatedGhatPlayer()
	{
		PlayerPrefs.SetInt(GHAT_STORY_KEY, 1);
		
		UnlockManager.UnlockSpirit(UnlockType.UNLOCK_SpiritGhat);
	}
	
	public static void SetDefeatedMidasPlayer()
	{
		PlayerPrefs.SetInt(MIDAS_STORY_KEY, 1);
		
		UnlockManager.UnlockSpirit(UnlockType.UNLOCK_SpiritMidas);
	}
	
	public static void SetDefeatedHanumanPlayer()
	{
		PlayerPrefs.SetInt(HANUMAN_STORY_KEY, 1);
		
		UnlockManager.UnlockSpirit(UnlockType.UNLOCK_SpiritHanuman);
	}
	
	//******************
	//*
	//* Access Keys
	
	public static BossType GetAstralBoss()
	{
		// With nothing stored this returns the boss type whose value is 29, which GetWinterOneBoss
		// then excludes from its draw.
		return (BossType)PlayerPrefs.GetInt(CURRENT_GOD_STORY_KEY, 29);
	}
	
	//******************
	//*
	//* Set Keys

	public static void SetAstralBoss(BossType a_type)
	{
		// Stored as the enum's integer value, the same form GetAstralBoss casts back.
		PlayerPrefs.SetInt(CURRENT_GOD_STORY_KEY, ((int)a_type));
	}
	
	//******************
	//*
	//* PlayWinterOneGilgameshMovie
	
	public static IEnumerator PlayWinterOneGilgameshMovie(StoryCallback a_callback = null)
	{
		//Make sure gil is unlocked!
		SetDefeatedGilgameshPlayer();
		
		// The defeat flag is already set above, so the unlock stands even if the movie is skipped;
		// leaving the active state also stops Fire triggers from dealing damage.
		s_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
		s_gameManager.GUI.DeactivateScreenHUD();
		
		// Time is slowed to a tenth for a short WaitForSeconds, then restored to normal before the
		// movie starts.
		s_gameManager.SetTimeScale(0.1f, 0);
		yield return new WaitForSeconds(0.1f);
		s_gameManager.SetTimeScale(1.0f, 0);
		
		s_activeMovie = s_winterOneGilgameshMovie;
		
		// Stop before Play rewinds the shared movie, so a repeat viewing starts from the
		// beginning.
		s_activeMovie.Stop();
		s_activeMovie.Play();

		// Fades out, waits the 0.2 s fade, then begins fading in; s_movieActive is set only after
		// that, so DrawStory starts drawing the movie while the screen is dark.
		Camera.main.GetComponent<Fade>().FadeOut(MOVIE_FADE_TIME, null, 0, true);
		yield return new WaitForSeconds(MOVIE_FADE_TIME);
		Camera.main.GetComponent<Fade>().FadeIn(MOVIE_FADE_TIME, null, 0, true);
		
		s_movieActive = true;
		
		// Checks once per frame until the movie ends or any player presses start, which skips the
		// rest.
		while (s_activeMovie.isPlaying)
		{
			if (InputManager.PressingStartAny())
			{
				break;
			}
			
			yield return null;
		}
		
		// After fading out and clearing the flag, this version leaves by changing level to Victory
		// instead of restoring the HUD.
		Camera.main.GetComponent<Fade>().FadeOut(MOVIE_FADE_TIME, null, 0, true);
		yield return new WaitForSeconds(MOVIE_FADE_TIME);
		s_movieActive = false;
		
		s_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_Victory);
	}
	
	//******************
	//*
	//* PlayWinterOneChulainnMovie
	
	public static IEnumerator PlayWinterOneChulainnMovie(StoryCallback a_callback = null)
	{
		//Make sure chulainn is unlocked!
		SetDefeatedChulainnPlayer();
		
		s_gameManager.State = GameManager.GameState.STATE_ActiveHUD;
		s_gameManager.GUI.DeactivateScreenHUD();
		
		s_gameManager.SetTimeScale(0.1f, 0);
		yield return new WaitForSeconds(0.1f);
		s_gameManager.SetTimeScale(1.0f, 0);
		
		s_activeMovie = s_winterOneChulainnMovie;
		
		s_activeMovie.Stop();
		s_activeMovie.Play();

		Camera.main.GetComponent<Fade>().FadeOut(MOVIE_FADE_TIME, null, 0, true);
		yield return new WaitForSeconds(MOVIE_FADE_TIME);
		Camera.main.GetComponent<Fade>().FadeIn(MOVIE_FADE_TIME, null, 0, true);
		
		s_movieActive = true;
		
		while (s_activeMovie.isPlaying)
		{
			if (InputManager.PressingStartAny())
			{
				break;
			}
			
			yield return null;
		}
		
		Camera.main.GetComponent<Fade>().FadeOut(MOVIE_FADE_TIME, null, 0, true);
		yield return new WaitForSeconds(MOVIE_FADE_TIME);
		s_movieActive = false;
		
		// Unlike the Gilgamesh movie, this one fades back into the running level and restores the
		// active state and HUD.
		Camera.main.GetComponent<Fade>().FadeIn(MOVIE_FADE_TIME, null, 0, true);
		yield return new WaitForSeconds(MOVIE_FADE_TIME);
		s_gameManager.State = GameManager.GameState.STATE_Active;
		s_gameManager.GUI.ActivateScreenHUD();
		
		// The callback is optional and runs only after the HUD is back.
		if (a_callback != null)
		{
			a_callback();
		}
	}
}
