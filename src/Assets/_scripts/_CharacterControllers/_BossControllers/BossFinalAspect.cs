/*
 * Drives the final boss's aspect attacks. Each public Cast method starts a coroutine by name. That
 * coroutine fades a summoned aspect object in, waits a windup, runs one effect coroutine, fades
 * the aspect out, usually pauses, and then hands a_finishCallback to base.Callback. The effect
 * coroutines share the spells built in Start and swap m_equippedSpell, so SpawnSpell fires the
 * matching projectile. The Fortuna cast runs one of the other effects at random and remembers its
 * pick in m_lastFortunaAttack, which the Shamash effect also writes. TakeDamage adds a red
 * particle flash and a rate-limited hit sound for damage-over-time and aspect damage.
 */
using System;
using System.Collections;
using UnityEngine;
using XInputDotNetPure;

public class BossFinalAspect : BossFinalItem
{
    // Fields
    private const int SKADI_PROJECTILES = 3;
    private const int AGNI_PROJECTILES = 3;
    private const float SHAMASH_FIRE_LIFETIME = 7.0f;
    private const float SERKET_POISON_LIFETIME = 3.2f;
    /// <summary>
    /// Horizontal spacing between Shamash fire columns; DoShamashEffect uses the literal 6.421638f
    /// and its half, 3.210819f.
    /// </summary>
    private const float FIRE_WIDTH = 6.421638f;
    private const float LOKI_CONFUSE_TIME = 4.0f;
    private const float WAIT_TIME = 0.3f;
    private const float AGNI_WINDUP = 1.5f;
    private const float SKADI_WINDUP = 1.5f;
    private const float RAIJIN_WINDUP = 1.5f;
    private const float SHAMASH_WINDUP = 1.5f;
    private const float SERKET_WINDUP = 0.75f;
    private const float ITZLI_WINDUP = 1.5f;
    private const float KAMOHO_WINDUP = 0.75f;
    private const float LOKI_WINDUP = 1.25f;
    private const float FORTUNA_WINDUP = 1.25f;
    public GameObject m_agniAspect;
    public GameObject m_skadiAspect;
    public GameObject m_raijinAspect;
    public GameObject m_shamashAspect;
    public GameObject m_serketAspect;
    public GameObject m_itzliAspect;
    public GameObject m_kamohoAspect;
    public GameObject m_lokiAspect;
    public GameObject m_fortunaAspect;
    public GameObject m_serketPoisonPrefab;
    public GameObject m_boulderSpellPrefab;
    public GameObject m_skadiSpellPrefab;
    public GameObject m_agniSpellPrefab;
    public GameObject m_kamohoHazardPrefab;
    public GameObject m_shamashFirePrefab;
    private Spell m_bulletSpell;
    private Spell m_skadiSpell;
    private Spell m_agniSpell;
    private Spell m_boulderSpell;
    /// <summary>
    /// Index (0 to 6) of the Shamash column left without fire, chosen anew on each Shamash effect.
    /// </summary>
    private int m_shamashHole;
    /// <summary>
    /// The effect index Fortuna last ran, used so the next Fortuna roll differs from it; -1 means
    /// no pick yet, and DoShamashEffect sets it to 3 (Shamash's own case).
    /// </summary>
    private int m_lastFortunaAttack;
    /// <summary>
    /// Gate for the effect-damage hit sound: true for one second after it plays, cleared by
    /// WaitForSFX through Invoke.
    /// </summary>
    private bool m_damagedByEffect;

    protected override void Start()
    {
        // Slot count and Fortuna state are set before base.Start runs.
        this.m_spellAspectSlots = 3;
        this.m_shamashHole = 0;
        this.m_lastFortunaAttack = -1;
        base.Start();
        // The start spell goes through EquipSpell, which leaves it in m_equippedSpell; the next
        // line keeps that instance as the default bullet spell.
        this.EquipSpell(UnityEngine.Object.Instantiate(this.m_startSpell, Vector3.zero, this.m_startSpell.transform.rotation) as GameObject, true);
        this.m_bulletSpell = this.m_equippedSpell;
        // Each special spell is instantiated once here and equipped to this boss with false, then
        // reused by every later cast instead of being created per attack.
        this.m_boulderSpell = (UnityEngine.Object.Instantiate(this.m_boulderSpellPrefab, base.transform.position, Quaternion.identity) as GameObject).GetComponent<Spell>();
        this.m_boulderSpell.EquipSpell(this, false);
        this.m_skadiSpell = (UnityEngine.Object.Instantiate(this.m_skadiSpellPrefab, base.transform.position, Quaternion.identity) as GameObject).GetComponent<Spell>();
        this.m_skadiSpell.EquipSpell(this, false);
        this.m_skadiSpell.Type = Spell.SpellType.SPELL_FinalBossSkadi;
        this.m_agniSpell = (UnityEngine.Object.Instantiate(this.m_agniSpellPrefab, base.transform.position, Quaternion.identity) as GameObject).GetComponent<Spell>();
        this.m_agniSpell.EquipSpell(this, false);
        // Restore the bullet spell as the equipped one so ordinary attacks use it until an effect
        // swaps it.
        this.m_equippedSpell = this.m_bulletSpell;
    }

    public void CastAgni(Action a_finishCallback)
    {
        // Starting the coroutine by its string name passes the callback as the single argument;
        // the other Cast methods follow the same pattern.
        base.StartCoroutine("DoCastAgni", a_finishCallback);
    }

    public void CastSkadi(Action a_finishCallback)
    {
        base.StartCoroutine("DoCastSkadi", a_finishCallback);
    }

    public void CastRaijin(Action a_finishCallback)
    {
        base.StartCoroutine("DoCastRaijin", a_finishCallback);
    }

    public void CastShamash(Action a_finishCallback)
    {
        base.StartCoroutine("DoCastShamash", a_finishCallback);
    }

    public void CastSerket(Action a_finishCallback)
    {
        base.StartCoroutine("DoCastSerket", a_finishCallback);
    }

    public void CastItzli(Action a_finishCallback)
    {
        base.StartCoroutine("DoCastItzli", a_finishCallback);
    }

    public void CastKamoho(Action a_finishCallback)
    {
        base.StartCoroutine("DoCastKamoho", a_finishCallback);
    }

    public void CastLoki(Action a_finishCallback)
    {
        base.StartCoroutine("DoCastLoki", a_finishCallback);
    }

    public void CastFortuna(Action a_finishCallback)
    {
        base.StartCoroutine("DoCastFortuna", a_finishCallback);
    }

    /// <summary>
    /// Fixed sequence shared by most casts: fade in, windup, effect, fade out, WAIT_TIME pause,
    /// then the finish callback. Each yield on StartCoroutine waits for that coroutine to finish
    /// before the next step.
    /// </summary>
    private IEnumerator DoCastAgni(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Agni);
        yield return new WaitForSeconds(AGNI_WINDUP);
        yield return base.StartCoroutine("DoAgniEffect");
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Agni);
        yield return new WaitForSeconds(WAIT_TIME);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator DoAgniEffect()
    {
        // When m_isMad is set, each effect first passes three times the negated melee damage to
        // DealConfusionDamage, e.g. melee damage 10 gives -30.
        if (this.m_isMad)
        {
            base.DealConfusionDamage(base.m_equippedMelee.Damage * -3);
        }
        // Swapping m_equippedSpell makes SpawnSpell fire the Agni spell. It is not switched back
        // afterwards, so the equipped spell stays whichever one an effect set last.
        this.m_equippedSpell = this.m_agniSpell;
        this.m_equippedSpell.Type = Spell.SpellType.SPELL_FinalBossAgni;
        // Slot 0 holds an AspectOfAgni only while the three shots are fired, and is cleared after
        // the final 0.4 second wait.
        this.m_spellAspects[0] = new AspectOfAgni();
        for (int i = 0; i < 3; i++)
        {
            // Players are looked up again before every shot and shuffled, so each of the three
            // shots aims at a randomly chosen player that exists at that moment.
            GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
            targets.Shuffle();
            // Aim at the player's collider centre when it has one, otherwise at its transform
            // position; both are measured from the boss's collider centre.
            if (targets[0].collider != null)
            {
                this.SpawnSpell(base.collider.bounds.center, Vector3.Normalize(targets[0].collider.bounds.center - base.collider.bounds.center));
            }
            else
            {
                this.SpawnSpell(base.collider.bounds.center, Vector3.Normalize(targets[0].transform.position - base.collider.bounds.center));
            }
            yield return new WaitForSeconds(0.4f);
        }
        yield return new WaitForSeconds(0.4f);
        this.m_spellAspects[0] = null;
        yield break;
    }

    private IEnumerator DoCastSkadi(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Skadi);
        yield return new WaitForSeconds(SKADI_WINDUP);
        yield return base.StartCoroutine("DoSkadiEffect");
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Skadi);
        yield return new WaitForSeconds(WAIT_TIME);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator DoSkadiEffect()
    {
        if (this.m_isMad)
        {
            base.DealConfusionDamage(base.m_equippedMelee.Damage * -3);
        }
        this.m_equippedSpell = this.m_skadiSpell;
        for (int i = 0; i < 3; i++)
        {
            Vector3 targetDir = Vector3.zero;
            // A random point that coincides with the boss's centre normalises to the zero vector,
            // so new points are rolled until the direction is non-zero.
            while (targetDir == Vector3.zero)
            {
                // Target is a random point inside the level borders on the z = 0 plane, not a
                // player.
                Vector3 target = new Vector3(UnityEngine.Random.Range(this.m_boss.LeftLevelBorder, this.m_boss.RightLevelBorder), UnityEngine.Random.Range(this.m_boss.BottomLevelBorder, this.m_boss.TopLevelBorder), 0f);
                targetDir = Vector3.Normalize(target - base.collider.bounds.center);
            }
            GameObject spell = this.SpawnSpell(base.collider.bounds.center, targetDir);
            // An empty child object is parented to the projectile at its local origin, so the
            // BossFinalSkadiExplosion component travels with it and gets this boss as Source.
            GameObject explosive = new GameObject("冰爆 ");
            ParticleManager.SpawnSkadiTrail(spell);
            explosive.transform.parent = spell.transform;
            explosive.transform.localPosition = Vector3.zero;
            explosive.AddComponent<BossFinalSkadiExplosion>().Source = this;
            // Shots are spaced by the inherited PARRY_TIME rather than a local constant.
            yield return new WaitForSeconds(PARRY_TIME);
        }
        yield return new WaitForSeconds(WAIT_TIME);
        yield break;
    }

    private IEnumerator DoCastRaijin(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Raijin);
        yield return new WaitForSeconds(RAIJIN_WINDUP);
        yield return base.StartCoroutine("DoRaijinEffect");
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Raijin);
        yield return new WaitForSeconds(WAIT_TIME);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator DoRaijinEffect()
    {
        if (this.m_isMad)
        {
            base.DealConfusionDamage(base.m_equippedMelee.Damage * -3);
        }
        // A vertical strike column sweeps from the right border leftwards to the point one quarter
        // of the way across from the left border. Example: borders 0 and 40 end at 10. The sweep
        // steps through x = 40, 39, ... 11, which is 30 steps of 0.05 seconds, or 1.5 seconds.
        float lightningPosition = this.m_boss.RightLevelBorder;
        float endLightingPosition = this.m_boss.LeftLevelBorder + (this.m_boss.RightLevelBorder - this.m_boss.LeftLevelBorder) * 0.25f;
        bool spawnLightningNextFrame = true;
        while (lightningPosition > endLightingPosition)
        {
            // The lightning particle and sound alternate on and off each step, so the 30-step
            // example shows 15 bolts (x = 40, 38, ... 12) while damage is checked on every step.
            if (spawnLightningNextFrame)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaiginBody);
                ParticleManager.SpawnRaijinLightningParticle(new Vector3(lightningPosition, this.m_boss.TopLevelBorder - 16f));
            }
            spawnLightningNextFrame = !spawnLightningNextFrame;
            // RaycastAll goes straight down from the top border through the whole level and
            // ignores the PlayerDash layer. A character in the column takes 100 lightning damage
            // once per step it overlaps, so a wide collider can be hit on several consecutive
            // steps.
            RaycastHit[] hitInfos = Physics.RaycastAll(new Vector3(lightningPosition, this.m_boss.TopLevelBorder), Vector3.down, float.PositiveInfinity, ~(1 << Layer.PlayerDash));
            for (int i = hitInfos.Length - 1; i >= 0; i--)
            {
                Character hitCharacter = hitInfos[i].transform.GetComponent<Character>();
                // Only characters the FactionManager reports as enemies of this boss are damaged;
                // other colliders and non-characters in the column are skipped.
                if (hitCharacter != null && FactionManager.IsEnemy(this, hitCharacter))
                {
                    hitCharacter.TakeDamage(this, DamageType.DAMAGE_Lightning, 100, 0, Vector3.zero, 0f, true, true);
                }
            }
            lightningPosition = Mathf.MoveTowards(lightningPosition, endLightingPosition, 1f);
            yield return new WaitForSeconds(0.05f);
        }
        yield break;
    }

    private IEnumerator DoCastShamash(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Shamash);
        // Shamash uses its own timing, a 0.5 second windup and a 1.8 second closing pause, instead
        // of SHAMASH_WINDUP and WAIT_TIME. The longer pause lets the fires fall while the sequence
        // finishes.
        yield return new WaitForSeconds(0.5f);
        yield return base.StartCoroutine("DoShamashEffect");
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Shamash);
        yield return new WaitForSeconds(1.8f);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator DoShamashEffect()
    {
        if (this.m_isMad)
        {
            base.DealConfusionDamage(base.m_equippedMelee.Damage * -3);
        }
        this.m_shamashHole = UnityEngine.Random.Range(0, 7);
        // Recording case 3 here keeps a following Fortuna roll from choosing the Shamash effect
        // again.
        this.m_lastFortunaAttack = 3;
        // Seven slots are walked left to right, starting half a column width in from the left
        // border.
        Vector3 spawnPos = new Vector3(this.m_boss.LeftLevelBorder + 3.210819f, this.m_boss.TopLevelBorder, 0f);
        for (int i = 0; i < 7; i++)
        {
            // Each slot except the hole gets a fire with gravity off, so it hangs at the top
            // border until its own ActivateShamashFlames coroutine turns gravity on.
            if (i != this.m_shamashHole)
            {
                Fire fire = (UnityEngine.Object.Instantiate(this.m_shamashFirePrefab, spawnPos, Quaternion.identity) as GameObject).GetComponent<Fire>();
                fire.m_lifetime = 7f;
                fire.rigidbody.useGravity = false;
                base.StartCoroutine("ActivateShamashFlames", fire);
                ParticleManager.SpawnShamashBurstParticle(spawnPos);
            }
            else
            {
                // The hole adds an extra half width. Example with hole 2: fires at L+3.21 and
                // L+9.63, the next at L+25.69, so the gap is 2.5 widths and every later fire
                // shifts right by half a width. Six fires are spawned in all.
                spawnPos.x += 3.210819f;
            }
            spawnPos.x += 6.421638f;
        }
        // The effect ends after one frame. The fires keep running on their own coroutines while
        // the aspect fades out.
        yield return null;
        yield break;
    }

    private IEnumerator ActivateShamashFlames(Fire a_fire)
    {
        // Each fire waits SHAMASH_WINDUP (1.5 seconds) after spawning before it starts to fall.
        yield return new WaitForSeconds(SHAMASH_WINDUP);
        a_fire.rigidbody.useGravity = true;
        yield break;
    }

    private IEnumerator DoCastSerket(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Serket);
        yield return new WaitForSeconds(SERKET_WINDUP);
        yield return base.StartCoroutine("DoSerketEffect");
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Serket);
        yield return new WaitForSeconds(WAIT_TIME);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator DoSerketEffect()
    {
        if (this.m_isMad)
        {
            base.DealConfusionDamage(base.m_equippedMelee.Damage * -3);
        }
        // Two random points on the floor line are marked with particles and a sound first, giving
        // players PARRY_RECOVER_TIME to see where the poison will appear.
        Vector3 spawn = new Vector3(UnityEngine.Random.Range(this.m_boss.LeftLevelBorder, this.m_boss.RightLevelBorder), this.m_boss.BottomLevelBorder, 0f);
        ParticleManager.SpawnDragonFloorParticle(spawn);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
        Vector3 spawn2 = new Vector3(UnityEngine.Random.Range(this.m_boss.LeftLevelBorder, this.m_boss.RightLevelBorder), this.m_boss.BottomLevelBorder, 0f);
        ParticleManager.SpawnDragonFloorParticle(spawn2);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
        // After the warning delay, the poison clouds spawn at exactly the two marked points and
        // last SERKET_POISON_LIFETIME seconds each.
        yield return new WaitForSeconds(PARRY_RECOVER_TIME);
        (UnityEngine.Object.Instantiate(this.m_serketPoisonPrefab, spawn, Quaternion.identity) as GameObject).GetComponent<PoisonCloud>().m_lifetime = SERKET_POISON_LIFETIME;
        (UnityEngine.Object.Instantiate(this.m_serketPoisonPrefab, spawn2, Quaternion.identity) as GameObject).GetComponent<PoisonCloud>().m_lifetime = SERKET_POISON_LIFETIME;
        yield break;
    }

    private IEnumerator DoCastItzli(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Itzli);
        yield return new WaitForSeconds(ITZLI_WINDUP);
        yield return base.StartCoroutine("DoItzliEffect");
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Itzli);
        yield return new WaitForSeconds(WAIT_TIME);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator DoItzliEffect()
    {
        if (this.m_isMad)
        {
            base.DealConfusionDamage(base.m_equippedMelee.Damage * -3);
        }
        yield return new WaitForSeconds(0.4f);
        // Unlike Agni, the player list is gathered once before the volley and only reshuffled for
        // each of the three boulders, so a player who leaves or joins mid-volley is not reflected.
        this.m_equippedSpell = this.m_boulderSpell;
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < 3; i++)
        {
            targets.Shuffle();
            if (targets[0].collider != null)
            {
                this.SpawnSpell(base.collider.bounds.center, Vector3.Normalize(targets[0].collider.bounds.center - base.collider.bounds.center));
            }
            else
            {
                this.SpawnSpell(base.collider.bounds.center, Vector3.Normalize(targets[0].transform.position - base.collider.bounds.center));
            }
            yield return new WaitForSeconds(0.4f);
        }
        yield break;
    }

    private IEnumerator DoCastKamoho(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Kamoho);
        yield return new WaitForSeconds(KAMOHO_WINDUP);
        yield return base.StartCoroutine("DoKamohoEffect");
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Kamoho);
        yield return new WaitForSeconds(WAIT_TIME);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator DoKamohoEffect()
    {
        if (this.m_isMad)
        {
            base.DealConfusionDamage(base.m_equippedMelee.Damage * -3);
        }
        yield return new WaitForSeconds(WAIT_TIME);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalAspectKomohoWave);
        (UnityEngine.Object.Instantiate(this.m_kamohoHazardPrefab, new Vector3(this.m_boss.transform.position.x + 5f, this.m_boss.BottomLevelBorder, 0f), Quaternion.identity) as GameObject).GetComponent<BossFinalKamohoAttack>().Source = this;
        yield return new WaitForSeconds(WAIT_TIME);
        yield break;
    }

    private IEnumerator DoCastLoki(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Loki);
        yield return new WaitForSeconds(LOKI_WINDUP);
        yield return base.StartCoroutine("DoLokiEffect");
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Loki);
        yield return new WaitForSeconds(WAIT_TIME);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator DoLokiEffect()
    {
        if (this.m_isMad)
        {
            base.DealConfusionDamage(base.m_equippedMelee.Damage * -3);
        }
        // Shake the main camera, then give every Player-tagged object that has a Character
        // component a 4 second mad effect.
        Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(0.7f, 1.7f, false);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalAspectLyssaShake);
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
        for (int i = targets.Length - 1; i >= 0; i--)
        {
            Character targetCharacter = targets[i].GetComponent<Character>();
            if (targetCharacter != null)
            {
                targetCharacter.GiveMadEffect(4f);
            }
        }
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchZap);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaiginBody);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUnD_LyssaBody);
        yield return new WaitForSeconds(0.5f);
        yield break;
    }

    private IEnumerator DoCastFortuna(Action a_finishCallback)
    {
        yield return base.StartCoroutine("FadeInAspect", Aspect.AspectType.ASPECT_Fortuna);
        yield return new WaitForSeconds(FORTUNA_WINDUP);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fortuna);
        int i;
        // The first roll covers 0 to 7. Any roll equal to m_lastFortunaAttack is rerolled from 0
        // to 6 until it differs. Example: last pick 3 and a roll of 3 loops until it gets
        // something else, e.g. 5.
        for (i = UnityEngine.Random.Range(0, 8); i == this.m_lastFortunaAttack; i = UnityEngine.Random.Range(0, 7))
        {
        }
        this.m_lastFortunaAttack = i;
        // Each case runs the same effect coroutine as the matching single-aspect cast, without
        // that aspect's fade or windup; only the Fortuna aspect is shown.
        switch (i)
        {
            case 0:
                yield return base.StartCoroutine("DoAgniEffect");
                break;
            case 1:
                yield return base.StartCoroutine("DoSkadiEffect");
                break;
            case 2:
                yield return base.StartCoroutine("DoRaijinEffect");
                break;
            case 3:
                yield return base.StartCoroutine("DoShamashEffect");
                break;
            case 4:
                yield return base.StartCoroutine("DoSerketEffect");
                break;
            case 5:
                yield return base.StartCoroutine("DoItzliEffect");
                break;
            case 6:
                yield return base.StartCoroutine("DoKamohoEffect");
                break;
        }
        // Fortuna hands back control right after its fade out, with no WAIT_TIME pause.
        yield return base.StartCoroutine("FadeOutAspect", Aspect.AspectType.ASPECT_Fortuna);
        base.Callback(a_finishCallback);
        yield break;
    }

    private IEnumerator FadeInAspect(Aspect.AspectType a_type)
    {
        // _mat2 is filled only for Itzli, whose first child has its own material that must fade in
        // step with the parent.
        Material _mat = null;
        Material _mat2 = null;
        bool _particle = false;
        bool _raijin = false;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalAspectDissolveIn);
        switch (a_type)
        {
            case Aspect.AspectType.ASPECT_Agni:
                this.m_agniAspect.SetActive(true);
                // Unity's renderer.material gives this renderer its own material instance, so the
                // fade values set below change only this aspect object.
                _mat = this.m_agniAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Skadi:
                this.m_skadiAspect.SetActive(true);
                _mat = this.m_skadiAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Raijin:
                this.m_raijinAspect.SetActive(true);
                // Raijin is shown through its child particle systems instead of a material fade,
                // so no material is fetched for it.
                _raijin = true;
                break;
            case Aspect.AspectType.ASPECT_Shamash:
                this.m_shamashAspect.SetActive(true);
                _mat = this.m_shamashAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Serket:
                this.m_serketAspect.SetActive(true);
                _mat = this.m_serketAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Itzli:
                this.m_itzliAspect.SetActive(true);
                _mat = this.m_itzliAspect.renderer.material;
                _mat2 = this.m_itzliAspect.transform.GetChild(0).renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Loki:
                this.m_lokiAspect.SetActive(true);
                _mat = this.m_lokiAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Fortuna:
                this.m_fortunaAspect.SetActive(true);
                _mat = this.m_fortunaAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Kamoho:
                this.m_kamohoAspect.SetActive(true);
                _mat = this.m_kamohoAspect.renderer.material;
                // Kamoho fades the alpha of _TintColor instead of a _Dissolve value.
                _particle = true;
                break;
        }
        if (_raijin)
        {
            // Raijin fades in by playing every child particle system and then waiting a fixed 0.5
            // seconds.
            ParticleSystem[] _particles = this.m_raijinAspect.GetComponentsInChildren<ParticleSystem>();
            int _each = 0;
            while (_each < _particles.Length)
            {
                ParticleSystem _p = _particles[_each];
                _p.Play();
                _each++;
            }
            yield return new WaitForSeconds(0.5f);
        }
        else if (!_particle)
        {
            float _dissolve = 0f;
            // _Dissolve rises at 2 units per second, taking about half a second. It stops once it
            // passes 1.01, so the final value lands a little above 1.
            while (_dissolve < 1.01f)
            {
                _dissolve += Time.deltaTime * 2f;
                _mat.SetFloat("_Dissolve", _dissolve);
                if (_mat2 != null)
                {
                    _mat2.SetFloat("_Dissolve", _dissolve);
                }
                yield return null;
            }
        }
        else
        {
            float _fade = 0f;
            while (_fade < 1f)
            {
                // Alpha rises at the same 2 per second and stops once it reaches 1 or more.
                _fade += Time.deltaTime * 2f;
                Color _col = _mat.GetColor("_TintColor");
                _col.a = _fade;
                _mat.SetColor("_TintColor", _col);
                if (_mat2 != null)
                {
                    _mat2.SetColor("_TintColor", _col);
                }
                yield return null;
            }
        }
        yield break;
    }

    private IEnumerator FadeOutAspect(Aspect.AspectType a_type)
    {
        // _obj is kept so the aspect can be deactivated once its fade has finished.
        GameObject _obj = null;
        Material _mat = null;
        Material _mat2 = null;
        bool _particle = false;
        bool _raijin = false;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossFinalAspectDissolveOut);
        switch (a_type)
        {
            case Aspect.AspectType.ASPECT_Agni:
                _obj = this.m_agniAspect;
                _mat = this.m_agniAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Skadi:
                _obj = this.m_skadiAspect;
                _mat = this.m_skadiAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Raijin:
                _obj = this.m_raijinAspect;
                _raijin = true;
                break;
            case Aspect.AspectType.ASPECT_Shamash:
                _obj = this.m_shamashAspect;
                _mat = this.m_shamashAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Serket:
                _obj = this.m_serketAspect;
                _mat = this.m_serketAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Itzli:
                _obj = this.m_itzliAspect;
                _mat = this.m_itzliAspect.renderer.material;
                _mat2 = this.m_itzliAspect.transform.GetChild(0).renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Loki:
                _obj = this.m_lokiAspect;
                _mat = this.m_lokiAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Fortuna:
                _obj = this.m_fortunaAspect;
                _mat = this.m_fortunaAspect.renderer.material;
                break;
            case Aspect.AspectType.ASPECT_Kamoho:
                _obj = this.m_kamohoAspect;
                _mat = this.m_kamohoAspect.renderer.material;
                _particle = true;
                break;
        }
        if (_raijin)
        {
            ParticleSystem[] _particles = this.m_raijinAspect.GetComponentsInChildren<ParticleSystem>();
            int _each = 0;
            while (_each < _particles.Length)
            {
                ParticleSystem _p = _particles[_each];
                _p.Stop();
                _each++;
            }
            // Stopping the particle systems lets emitted particles die off during the fixed 0.5
            // second wait before the object is deactivated.
            yield return new WaitForSeconds(0.5f);
        }
        else if (!_particle)
        {
            // Reverse of the fade-in: _Dissolve starts at 1.01 and falls at 2 per second until it
            // drops below -0.01.
            float _dissolve = 1.01f;
            while (_dissolve > -0.01f)
            {
                _dissolve -= Time.deltaTime * 2f;
                _mat.SetFloat("_Dissolve", _dissolve);
                if (_mat2 != null)
                {
                    _mat2.SetFloat("_Dissolve", _dissolve);
                }
                yield return null;
            }
        }
        else
        {
            // Tint alpha also starts at 1.01 rather than the 1 the fade-in stopped at, and falls
            // until it is below -0.01.
            float _fade = 1.01f;
            while (_fade > -0.01f)
            {
                _fade -= Time.deltaTime * 2f;
                Color _col = _mat.GetColor("_TintColor");
                _col.a = _fade;
                _mat.SetColor("_TintColor", _col);
                if (_mat2 != null)
                {
                    _mat2.SetColor("_TintColor", _col);
                }
                yield return null;
            }
        }
        // Every branch ends by deactivating the aspect object, so the next FadeInAspect for that
        // type can activate it again.
        _obj.SetActive(false);
        yield break;
    }

    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch, bool a_causeAirFlinch)
    {
        // Base damage handling runs first, so the health checks below see health after this hit.
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
        base.StartCoroutine("FlashRed");
        if (this.m_currentHealth > 0)
        {
            // While alive, the smack sound plays for fire or poison damage-over-time, generic
            // aspect damage or generic breath damage. After it plays, the gate stays set for one
            // second, so repeated ticks within that second stay silent.
            if (!this.m_damagedByEffect)
            {
                if (a_type == DamageType.DAMAGE_FireDOT || a_type == DamageType.DAMAGE_PoisonDOT || a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath)
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
                    this.m_damagedByEffect = true;
                    base.Invoke("WaitForSFX", 1f);
                }
            }
        }
        else if (this.m_currentHealth <= 0 && (a_type == DamageType.DAMAGE_FireDOT || a_type == DamageType.DAMAGE_PoisonDOT || a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath))
        {
            SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
        }
    }

    private void WaitForSFX()
    {
        this.m_damagedByEffect = false;
    }

    private IEnumerator FlashRed()
    {
        // The _Particle/FX_Spirit child is looked up and checked again before each change, so the
        // flash does nothing on an object without it. The particle start colour is red for
        // PARRY_TIME seconds, then white.
        if (base.transform.FindChild("_Particle") != null && base.transform.FindChild("_Particle").FindChild("FX_Spirit") != null)
        {
            base.transform.FindChild("_Particle").FindChild("FX_Spirit").particleSystem.startColor = Color.red;
        }
        yield return new WaitForSeconds(PARRY_TIME);
        if (base.transform.FindChild("_Particle") != null && base.transform.FindChild("_Particle").FindChild("FX_Spirit") != null)
        {
            base.transform.FindChild("_Particle").FindChild("FX_Spirit").particleSystem.startColor = Color.white;
        }
        yield break;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The explosion sound plays after base.OnDestroy whenever this boss object is destroyed.
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
    }
}
