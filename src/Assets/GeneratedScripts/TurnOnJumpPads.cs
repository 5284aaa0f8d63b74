/*
 * Activates the room's jump pads with a new jump height. On a revisit this happens at once; on a
 * first visit it waits until the module allows leaving the room, after which the component
 * disables itself.
 */
using UnityEngine;

public class TurnOnJumpPads : RoomEvent 
{	
	public JumpPad[] m_Jumppad;
	
	private bool m_active;	
	
	public int m_NewJumpHeight = 220;

	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);		
		
		if(a_previouslyVisited)
		{
			EnableJumpPads();
		}
		else
		{
			m_active = true;
		}
	}

    protected void Update()
    {
		if(!m_active)
		{
			return;
		}

        if (m_module.RoomChangeAllowed())
        { 
			EnableJumpPads();
		}
	}
	
	private void EnableJumpPads()
	{
		//Turn Jump Pads On and Change the Jump Height
		foreach (JumpPad jumppad in m_Jumppad) 
		{
			jumppad.gameObject.SetActive(true);
			jumppad.m_jumpHeight =  m_NewJumpHeight;
			// Disabling the component stops further Update calls, so the pads are switched on
			// once.
			enabled = false;
		}
	}
}
