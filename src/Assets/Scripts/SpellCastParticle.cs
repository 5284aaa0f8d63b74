/*
 * Drives the glow and Kali head effects shown around a character while it casts. Awake finds the
 * Character on the root object, spawns both effect objects and loads the two head textures.
 * InitializeParticle then parents the effects and looks up their child particle systems by name.
 * Each Update turns both effects to the character's facing and starts the glow once per cast. It
 * plays the Kali head only when a Kali aspect applies to spells, and turns looping off when
 * casting ends so the systems run down.
 */
using UnityEngine;

public class SpellCastParticle : MonoBehaviour {
	private void Awake() {
		m_character = transform.root.GetComponent<Character>();
		m_castParticle = ParticleManager.SpawnSpellCastCoreParticle();
		m_kaliParticles = ParticleManager.SpawnKaliSpellHead();
		m_kaliLeftTexture = Resources.Load("AspectObjects/KALI_Left") as Texture2D;
		m_kaliRightTexture = Resources.Load("AspectObjects/KALI_Right") as Texture2D;
		m_setProperties = false;

		InitializeParticle();
	}

	private void InitializeParticle() {
		// The core effect sits at this object's origin. The Kali head is placed 7.2 units above
		// the character and parented to it so it follows the character.
		m_castParticle.transform.parent = transform;
		m_castParticle.transform.localPosition = Vector3.zero;
		if (m_kaliParticles != null) {
			m_kaliParticles.transform.position = m_character.transform.position + UnityEngine.Vector3.up * 7.2f;
			m_kaliParticles.transform.parent = m_character.transform;
		}

		// Facing left is shown by turning the effects 180 degrees about Y.
		if(m_character.Forward == Character.ForwardDirection.FORWARD_Right) {
			m_castParticle.transform.rotation = Quaternion.identity;
			m_kaliParticles.transform.rotation = Quaternion.identity;
		} else {
			m_castParticle.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
			m_kaliParticles.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
		}

		// These lookups use fixed child names, so renaming those children in the particle prefabs
		// makes these lines throw.
		m_spellCastGlowSecondary = m_castParticle.transform.FindChild("FX_SpellCastGlow").particleSystem;
		m_spellCastGlowPrimary = m_spellCastGlowSecondary.transform.FindChild("FX_SpellCastGlowLarge").particleSystem;
		m_kaliHead = m_kaliParticles.transform.FindChild("KALI_Head").particleSystem;
		m_kaliSpellCast = m_kaliHead.transform.FindChild("FX_SpellCastParticles").particleSystem;
		m_kaliSpellCastGlowPrimary = m_kaliSpellCast.transform.FindChild("FX_SpellCastGlowLarge").particleSystem;
		m_kaliSpellCastGlowSecondary = m_kaliSpellCast.transform.FindChild("FX_SpellCastGlow").particleSystem;
	}

	private void Update() {
		if(!m_setProperties) {
			m_setProperties = true;
			m_spellCastGlowPrimary.startColor = m_character.PrimaryColor;
			m_spellCastGlowSecondary.startColor = m_character.SecondaryColor;
		}

		// Rotation and head texture are reapplied every frame so the effects follow the character
		// if it turns mid-cast.
		if(m_character.Forward == Character.ForwardDirection.FORWARD_Right) {
			m_castParticle.transform.rotation = Quaternion.identity;
			m_kaliParticles.transform.rotation = Quaternion.identity;
			m_kaliHead.gameObject.renderer.material.mainTexture = m_kaliRightTexture;
		} else {
			m_castParticle.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
			m_kaliParticles.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
			m_kaliHead.gameObject.renderer.material.mainTexture = m_kaliLeftTexture;
		}

		// The isPlaying check starts the glow once per cast rather than restarting it each frame.
		// Playing the secondary glow also plays the primary glow, which is its child.
		if(m_character != null && m_character.StateMachine.InSpellState && !m_spellCastGlowSecondary.isPlaying) {
			m_spellCastGlowPrimary.loop = true;
			m_spellCastGlowSecondary.loop = true;
			m_spellCastGlowSecondary.Play();

			bool hasAspect = false;

			// With aspect buffs on, any spell slot holding a Kali aspect counts; otherwise only
			// the event aspect is checked.
			if(m_character.AspectBuffsEnabled) {
				for(int i = 0; i < m_character.SpellAspectSlots; ++i) {
					if(m_character.SpellAspects[i] != null) {
						if(m_character.SpellAspects[i] as AspectOfKali != null) {
							hasAspect = true;
							break;
						}
					}
				}
			} else if(m_character.EventAspect != null && m_character.EventAspect as AspectOfKali != null) {
				hasAspect = true;
			}

			if(hasAspect) {
				m_kaliHead.loop = true;
				m_kaliSpellCast.loop = true;
				m_kaliSpellCastGlowPrimary.loop = true;
				m_kaliSpellCastGlowSecondary.loop = true;
				// Playing the head also plays its child cast particles and glows.
				m_kaliHead.Play();
			}
		} else if(m_character != null && !m_character.StateMachine.InSpellState) {
			m_spellCastGlowPrimary.loop = false;
			m_spellCastGlowSecondary.loop = false;
			m_kaliHead.loop = false;
			m_kaliSpellCast.loop = false;
			m_kaliSpellCastGlowPrimary.loop = false;
			m_kaliSpellCastGlowSecondary.loop = false;
		}
	}

	private Character m_character;
	private GameObject m_castParticle;
	private GameObject m_kaliParticles;
	private ParticleSystem m_spellCast;
	private ParticleSystem m_spellCastGlowPrimary;
	private ParticleSystem m_spellCastGlowSecondary;
	private ParticleSystem m_kaliHead;
	private ParticleSystem m_kaliSpellCast;
	private ParticleSystem m_kaliSpellCastGlowPrimary;
	private ParticleSystem m_kaliSpellCastGlowSecondary;
	private Texture2D m_kaliLeftTexture;
	private Texture2D m_kaliRightTexture;

	//set the glow colours once, on the first update
	private bool m_setProperties;
}
