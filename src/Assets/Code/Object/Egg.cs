using UnityEngine;

// An egg laid by the flies (MamaFly, SisterFly, SonOfGrunty, the Sisters aspect): it hatches when m_hatchTimer runs out.
public class Egg : DynamicObject
{
	public float m_hatchTimer = 3.0f;
	public GameObject m_hatchling;
	public int EggFaction = FactionManager.EnemyFaction;

	protected override void Start()
	{
		base.Start();
		m_type = DynamicObjectType.TYPE_Egg;
	}

	protected override void Update()
	{
		base.Update();

		m_hatchTimer -= Time.deltaTime;
		if (m_hatchTimer <= 0.0f)
		{
			Hatch();
		}
	}

	// Lets the hatchling out, on the egg's side, and breaks the egg.
	private void Hatch()
	{
		if (m_hatchling != null)
		{
			GameObject _hatchling = Instantiate(m_hatchling, transform.position, Quaternion.identity) as GameObject;
			Character _character = _hatchling.GetComponentInChildren<Character>();
			if (_character != null)
			{
				_character.Faction = EggFaction;
			}
		}

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EggBreak);
		Destroy(m_gameObjectRoot);
	}
}
