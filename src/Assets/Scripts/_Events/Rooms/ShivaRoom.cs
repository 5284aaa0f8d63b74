/*
 * On the first visit only, records the room as visited, spawns a shop spell at the first point and
 * a second reward at the other, then shows the greeting.
 */
using UnityEngine;

public class ShivaRoom : RoomEvent {
	
	string m_greetingMessage = Localize.String("湿婆神的赏赐");
	
	public Transform m_itemSpawnPointOne;
	public Transform m_itemSpawnPointTwo;
	
	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            PersistentManager.SetEventRoomVisited(EventType.EVENT_Shiva);
			PopulateRoomItems();
            m_gameManager.GUI.SendMessageText(m_greetingMessage, false);
		}
    }
	
	void PopulateRoomItems()
	{
		LootManager.GetShopSpell(m_gameManager.LevelNum, m_itemSpawnPointOne.position, false, false);
		// About a 5 percent roll puts the Shiva item at the second point with the win sound;
		// otherwise a second shop spell appears there.
		if(Random.Range(0.0f, 1.0f) <= 0.05f) {
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
			LootManager.GetShiva(m_itemSpawnPointTwo.position, false, false);
		} else {
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
			LootManager.GetShopSpell(m_gameManager.LevelNum, m_itemSpawnPointTwo.position, false, false);
		}
	}
}
