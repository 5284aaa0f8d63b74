/*
 * Shows an end-of-demo screen that fades in, draws four stacked text bands, and on the first
 * accept or start press asks the game manager for the post-victory level change. Awake caches the
 * manager before Start and Update use it, and a single flag keeps the request from repeating.
 */
using UnityEngine;

public class VictoryScreen : MonoBehaviour
{
		private const string VICTORY_MESSAGE = "Congratulations on reaching the end of the\nAscendant Beta v0.3!\n\nEven more content including\nnew Bosses, levels, enemies\nand much more coming soon.";
		private const string PROMO_MESSAGE = "Get the latest Ascendant news and updates by\nfollowing us on Twitter, Facebook, and studio.example\nDon't forget to vote on Steam Greenlight!";

		public GUIStyle m_textStyle;
		private GameManager m_gameManager;

		/// <summary>
		/// Set in Start and cleared on the first press, so ChangeLevel is requested once even while
		/// the button stays held over later frames.
		/// </summary>
		private bool m_canChangeLevel;

		void Awake()
		{
				// Needs an object tagged GameManager in the scene; if none exists the lookup
				// returns null and the GetComponent call throws.
				m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		}

		void Start()
		{
				m_canChangeLevel = true;
				GetComponent<Fade>().FadeIn(1.5f, null, 0f, true);
		}

		void Update()
		{
				if(m_canChangeLevel)
				{
						if(InputManager.PressingAcceptAny() || InputManager.PressingStartAny())
						{
								m_canChangeLevel = false;
								m_gameManager.ChangeLevel(GameManager.LevelChangeType.CHANGE_PostVictory);
						}
				}
		}

		private void OnGUI()
		{
				// The shared style's font size is changed before each label, so each label uses
				// the size set just above it. The four rectangles split the screen height into
				// bands of 30%, 30%, 25% and 15%; on a 1080-pixel-high screen the title band is
				// 324 pixels tall.
				m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(100);
				GUI.Label(new Rect(0,0,Screen.width,0.3f*Screen.height),"Victory!",m_textStyle);

				m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(60);
				GUI.Label(new Rect(0,0.3f*Screen.height,Screen.width,0.3f*Screen.height),"恭喜到达\n封神测试版0.3结尾！\n\n新的任务，关卡，敌人\n等\n新内容即将更新。",m_textStyle);

				m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(34);
				GUI.Label(new Rect(0,0.6f*Screen.height,Screen.width,0.25f*Screen.height),"\n通过以下Twitter, Facebook, 和studio.example途径获得封神最新消息和更新版本。\n不要忘记在青睐之光上投票哦！",m_textStyle);

				m_textStyle.fontSize = m_gameManager.GUI.GetDynamicTextSize(22);
				GUI.Label(new Rect(0,0.85f*Screen.height,Screen.width,0.15f*Screen.height),"按开始跳过",m_textStyle);
		}
}
