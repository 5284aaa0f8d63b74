/*
 * Drives a segmented boss built as a linked chain of pieces. The first piece builds the chain in
 * Awake from prefabs that each name the next, and the loop there gives every later piece that
 * first piece as its head. The head runs a path: StartPath picks a named path and direction,
 * SetPath hands the same point array down the chain, and the FollowPath coroutine calls
 * AdvanceOnPath each frame. AdvanceOnPath recurses down the chain with a growing offset so each
 * piece trails the one ahead. Move speed, fast mode, the invulnerability timer and the
 * ignored-source list are read from the head by every piece. A dying body piece splices itself out
 * and damages the head, and a dying head kills the rest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DragonPiece : Enemy
{
	//-------------------//
	//INTERNAL DATA VARS //
	//-------------------//
    private const float m_invulnerabilityTime = 0.5f;
    /// <summary>
    /// Used two ways: as units per second in DoTweenOffset, and as the swing in degrees of each
    /// body piece's wiggle.
    /// </summary>
    private const float m_reconnectSpeed = 25.0f;
	private const float FASTMODE_MOVESPEED_MODIFIER = 1.5f;
	
	
	
	
	
	
	//---------------------//
	//EXTERNAL SET DATA	   //
	//---------------------//
	public int 				m_eMaxHealth;
    /// <summary>
    /// When set, Awake spawns the next piece from this prefab; the last piece leaves it empty.
    /// </summary>
    public GameObject 		m_nextDragonPiecePrefab;
    /// <summary>
    /// Copied into m_offset by every SetPath, so each run restarts with this trail distance.
    /// </summary>
    public float 			m_initialOffset;
    public GameObject 		m_damageZone;
    public int 				m_damage;
    public DamageType 		m_damageType;
        
    public Transform[] 		m_gruntGrabPoints;




	//------------------------------------//
	//EXTERNAL DATA VARS (SET INTERNALLY) //
	//------------------------------------//
	private Enemy[] 		m_grunts;
    /// <summary>
    /// Parallel to m_grunts; true once that rider is released in AdvanceOnPath, after which it is
    /// no longer pinned to its grab point.
    /// </summary>
    private bool[] 			m_gruntsJumped;

    /// <summary>
    /// Path distance the next piece trails this one; AdvanceOnPath adds it to the running offset it
    /// passes down.
    /// </summary>
    private float 			m_offset;
    private DragonPiece 	m_head;
    private DragonPiece 	m_next;
    private DragonPiece 	m_previous;

    private string 			m_pathName;
    private Vector3[] 		m_path;
    private float 			m_pathLength;
    /// <summary>
    /// Progress in path units, from 0 up to m_pathLength plus this piece's accumulated offset.
    /// </summary>
    private float 			m_pathPosition;
    private bool 			m_pathReversed;

    /// <summary>
    /// Only the head's list is checked, by TakeDamage on any piece.
    /// </summary>
    private List<object> 	m_ignoredSources;
    private float 			m_invulnerabilityTimer;

    private Transform 		m_renderer;
    private float 			m_initialRendererY;

    /// <summary>
    /// Parallel arrays that must be set before the head's Start, which folds them into
    /// m_pathWarningDictionary.
    /// </summary>
    private string[] 		m_pathWarningKeys;
    private Vector3[]		m_pathWarningValues;
    private Dictionary<string, Vector3> m_pathWarningDictionary;

    private bool 			m_firstPath;
    private Action 			m_cinematicCallback;

    /// <summary>
    /// Stay 0 unless set; FollowPath tests the warning position against them.
    /// </summary>
    private float 			m_leftBoundary;
    private float 			m_rightBoundary;
    private float 			m_topBoundary;
    private float			m_bottomBoundary;

	public bool				m_fastMode;
	
	
	
	
	
	
	///*** INHERITANCE METHODS YUCK♥ ***/
	protected override void Awake()
	{
		base.Awake();
	    // Instantiate runs the spawned piece's Awake at once, so it builds its own successors
	    // first; the loop below then sets this piece as head of every later piece.
	    if(m_nextDragonPiecePrefab != null)
	    {
	        m_head = this;
	        GameObject nextPiece = Instantiate(m_nextDragonPiecePrefab, transform.position + (Vector3.left * m_offset), Quaternion.identity) as GameObject;
	        m_next = nextPiece.GetComponent<DragonPiece>();
	        m_next.PreviousPiece = this;
	        for(DragonPiece tempPiece = m_next; tempPiece != null; tempPiece = tempPiece.NextPiece)
	            tempPiece.Head = this;
	    }
	        
	    // Sized here so StartPath and AdvanceOnPath can index riders by grab point.
	    m_grunts = new Enemy[m_gruntGrabPoints.Length];
	    m_gruntsJumped = new bool[m_grunts.Length];
	    m_resistsFlinching = true;
	    m_resistsExternalMovementForces = true;
	    m_resistsComboKnockback = true;
	    m_isBoss = true;
	    m_magnetic = false;
	    m_ignoredSources = new List<object>();
	    m_renderer = transform.FindChild("Renderer");
	    // Baseline height that body pieces bob around; a child named Renderer must exist.
	    m_initialRendererY = m_renderer.localPosition.y;
	    m_firstPath = true;
	    m_cinematicCallback = null;
	}
	
	protected override void Start()
	{
		base.Start();
	    // Fast mode is a coin flip made once by the first piece, forced on from level 9; all
	    // pieces read the head's value.
	    if(this == m_head)
	    {
	    	m_fastMode = (DravalixMath.FiftyFifty()) ? true : false;
	    	if(m_gameManager.LevelNum >= 9)
	    		m_fastMode = true;
	    }
	    if(m_head.m_fastMode)
	    	m_renderer.renderer.material.SetColor("_Color", Color.red);
	    
	    
	    m_isBoss = true;
	    m_maxHealth = m_eMaxHealth;
	    m_currentHealth = m_maxHealth;
	    EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
	    m_movement.CanRotateFreely = true;
	    m_resistsFlinching = true;
	    m_resistsExternalMovementForces = true;
	    m_resistsComboKnockback = true;
	    
	    
	    // Each piece registers its successor with the room's enemy count.
	    if(m_next != null)
			m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(m_next.gameObject);
	        
	    DamageZone dZone = m_damageZone.GetComponent<DamageZone>();
	    dZone.Source = this;
	    dZone.DamageType = m_damageType;
	    dZone.Damage = m_damage;
	    dZone.HitSound = SoundType.SOUND_AgniExplosion;
	    if(IsHead)
	    {
	        // Filled from the last index down, so if two keys match after lower-casing, the
	        // earlier one wins.
	        m_pathWarningDictionary = new Dictionary<string, Vector3>();
	        for(int i = m_pathWarningKeys.Length-1; i >= 0; i--)
	            m_pathWarningDictionary[m_pathWarningKeys[i].ToLower()] = m_pathWarningValues[i];
	            
			if(m_fastMode)
				m_movement.m_moveSpeed *= FASTMODE_MOVESPEED_MODIFIER;
	    }
	}
	
	protected override void Update()
	{
		base.Update();
	    if(IsHead)
	    {
	        // StartPath sets this to 0, so launch hits land again from the first head Update after
	        // it goes below zero.
	        m_invulnerabilityTimer -= Time.deltaTime;
	        
	        //particles and camerashake while drilling
	        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.right, 2.0f);
	        // AdvanceOnPath turns the head so transform.right points along the path, so this ray
	        // looks two units ahead; only the first particle trigger found, scanning the hits from
	        // the end, is told.
	        for(int i = hits.Length-1; i >= 0; i--)
	        {
	            DragonParticleTrigger particleTrigger = hits[i].transform.GetComponent<DragonParticleTrigger>();
	            if(particleTrigger != null)
	            {
	                particleTrigger.StartBurrowEffect(hits[i].point, transform.right);
	                break;
	            }
	        }
	    }
	}





	//----------------------------//
	//THE MVP OF THE SHOW = IEnum //
	//----------------------------//
    public void StartPath(string a_pathName, Action a_callbackFunction, bool a_forceUnreversed = false, bool a_forceReversed = false)
    {
        // a_forceUnreversed wins when both force flags are set.
        bool reversed = (UnityEngine.Random.Range(0, 2) == 1);
        if(a_forceUnreversed)
            reversed = false;
        else if(a_forceReversed)
            reversed = true;
        // Must come before the coroutine, whose first step reads m_pathName and m_pathReversed.
        SetPath(a_pathName, reversed);
        StartCoroutine("FollowPath", a_callbackFunction);

        m_invulnerabilityTimer = 0.0f;
        m_ignoredSources.Clear();  
        
        if(m_gruntGrabPoints.Length > 0)
        {
            // New riders spawn only when every slot is empty; a destroyed grunt compares equal to
            // null under Unity's equality, so its slot counts as empty.
            bool needsGrunts = false;
            for(int i = 0; i < m_grunts.Length; i++)
            {
                if(m_grunts[i] != null)
                {
                    needsGrunts = true;
                    break;
                }
            }
            
            if(!needsGrunts)
            {
                for(int i = 0; i < m_gruntGrabPoints.Length; i++)
                {
                    Vector3 homeDirection;
                    if(!reversed)
                        homeDirection = Vector3.left;
                    else
                        homeDirection = Vector3.right;
                    
                    // Integer Random.Range excludes its top: outside fast mode the roll is 0 to 6,
                    // so one rider in seven is a shield type; fast mode below level 9 keeps 0, so
                    // every rider is a plain grunt; from level 9 the roll is 0 to 8, a shield type
                    // one time in three.
                    int bossSpawnType = 0;
                    if(!m_head.m_fastMode)
                    	bossSpawnType = UnityEngine.Random.Range(0,7); // bosses only get "weak" enemies
                    else	
						if(m_gameManager.LevelNum >= 9)
							bossSpawnType = UnityEngine.Random.Range(0,9);

                    Enemy newGrunt = null;

                    switch(bossSpawnType)
                    {
                        case 0:
                        case 1:
                        case 2:
                            //grunt
                            newGrunt = (Instantiate(Resources.Load(EnemyType.ENEMY_Grunt.ResourcePath()), m_gruntGrabPoints[i].position, Quaternion.LookRotation(homeDirection)) as GameObject).GetComponent<Enemy>();
                            break;
                        case 3:
                        case 4:
                        case 5:
                            //grunt mage
                            newGrunt = (Instantiate(Resources.Load(EnemyType.ENEMY_GruntMage.ResourcePath()), m_gruntGrabPoints[i].position, Quaternion.LookRotation(homeDirection)) as GameObject).GetComponent<Enemy>();
                            break;
                        case 6:
                        case 7:
                        case 8:
                            if (DravalixMath.FiftyFifty())
                            {
                                //shield grunt
                                newGrunt = (Instantiate(Resources.Load(EnemyType.ENEMY_ShieldGrunt.ResourcePath()), m_gruntGrabPoints[i].position, Quaternion.LookRotation(homeDirection)) as GameObject).GetComponent<Enemy>();
                            }
                            else
                            {
                                //shield mage
                                newGrunt = (Instantiate(Resources.Load(EnemyType.ENEMY_ShieldGruntMage.ResourcePath()), m_gruntGrabPoints[i].position, Quaternion.LookRotation(homeDirection)) as GameObject).GetComponent<Enemy>();
                            }
                            break;
					}
					    
                    // State, movement and controller stay off so AdvanceOnPath can set the rider's
                    // position each frame until it releases it.
                    newGrunt.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Disabled);
                    newGrunt.animation.Play("ride");
                    // Level plus 3, capped at 9: level 4 gives 7, level 6 and up give 9.
                    newGrunt.DifficultyLevel = Mathf.Min(m_gameManager.LevelNum + 3, 9); 
                    newGrunt.GetComponent<Movement>().enabled = false;
                    newGrunt.GetComponent<CharacterController>().enabled = false;
                    StartCoroutine("ChangeGruntAttributes", newGrunt);
                    m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(newGrunt.gameObject);

                    m_grunts[i] = newGrunt;
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath, (UnityEngine.Random.Range(.1f, .3f) + 1.0f));
                    m_gruntsJumped[i] = false;
                }
            }
        }
    }

    /// <summary>
    /// Loads the named path, measures it once, rewinds progress and restores the starting offset,
    /// then hands the same array and length to the next piece.
    /// </summary>
    public void SetPath(string a_pathName, bool a_reversed)
    {
		m_pathName = a_pathName;

        if(!a_reversed)
            m_path = iTweenPath.GetPath(a_pathName);
        else
            m_path = iTweenPath.GetPathReversed(a_pathName);
        m_pathReversed = a_reversed;
        
        m_pathLength = iTween.PathLength(m_path);
        m_pathPosition = 0.0f;
        m_offset = m_initialOffset;
        if(m_next != null)
            m_next.SetPath(m_path, m_pathLength);
    }

    /// <summary>
    /// Used for pieces after the first; it leaves the path name and direction alone, which is why
    /// those are read from the head.
    /// </summary>
    public void SetPath(Vector3[] a_path, float a_length)
    {
        m_path = a_path;
        m_pathLength = a_length;
        m_pathPosition = 0.0f;
        m_offset = m_initialOffset;
        if(m_next != null)
            m_next.SetPath(a_path, a_length);
    }

    /// <summary>
    /// a_offset is the total trail distance of the pieces ahead. With trail distances of 3, the
    /// head gets 0, the second 3, the third 6, and each waits at the path start until its position
    /// passes that. The tail's result comes back up: true while the run continues.
    /// </summary>
    public bool AdvanceOnPath(float a_offset)
    {

        float currVal = Mathf.Clamp01((m_pathPosition - a_offset) / m_pathLength);
        Vector3 pos = iTween.PointOnPath(m_path, currVal + .01f);
        // Converts world speed into path units: a hundredth of the path spans m_pathLength * 0.01
        // path units but only this world distance. Length 100 and a look-ahead point 0.5 away give
        // a scale of 2, so move speed 10 advances 20 path units per second.
        float scaledMoveSpeed = m_pathLength * 0.01f / (transform.position - pos).magnitude; // should never divide by 0, hopefully

        // Every piece uses the head's speed, so speed changes on the head carry the whole chain;
        // at this target the clamped fraction is exactly 1.
        m_pathPosition = Mathf.MoveTowards(m_pathPosition, m_pathLength + a_offset, m_head.m_movement.m_moveSpeed * scaledMoveSpeed * Time.deltaTime);

        currVal = Mathf.Clamp01((m_pathPosition - a_offset) / m_pathLength);
        iTween.PutOnPath(gameObject, m_path, currVal);
        // The head is then turned -90 degrees so its right axis points at the next point; Update's
        // raycast relies on that.
        transform.LookAt(iTween.PointOnPath(m_path, currVal+.01f));
        if(IsHead)
            transform.Rotate(new Vector3(0,-90.0f,0));

            
        //ride grunts into battle
        for(int i = 0; i < m_grunts.Length; i++)
        {
            if(m_grunts[i] != null && !m_gruntsJumped[i])
            {

                // A rider is released while the piece is within 2 units of x = 0 and less than 45
                // units above the room's bottom boundary.
                if(Mathf.Abs(transform.position.x) < 2.0f)
                {
                    if(transform.position.y > m_gameManager.Level.CurrentModule.BottomBoundary)
                    {
                        if(transform.position.y < m_gameManager.Level.CurrentModule.BottomBoundary + 45.0f)
                        {
                            m_grunts[i].GetComponent<Movement>().enabled = true;
                            m_grunts[i].GetComponent<CharacterController>().enabled = true;
                            m_grunts[i].StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Knockback);
                            m_gruntsJumped[i] = true;
                            if(m_grunts[i].transform.FindChild("Renderer") != null)
                                m_grunts[i].transform.FindChild("Renderer").gameObject.layer = Layer.Enemies;
                            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt, UnityEngine.Random.Range(.1f, .3f));
                            continue;
                        }
                    }
                }

                // Unreleased riders are pinned to their grab point each frame.
                m_grunts[i].transform.position = m_gruntGrabPoints[i].transform.position;
            }
        }

        if(!IsHead)
        {
            //hover battery up and down
            m_renderer.transform.localPosition = new Vector3(m_renderer.localPosition.x, m_initialRendererY + (Mathf.Sin(Time.timeSinceLevelLoad *10 + a_offset) * 0.3f), m_renderer.localPosition.z);

            //wrinkle the body back and forth
            m_renderer.localRotation = Quaternion.Euler(0, 270.0f, 0);
            m_renderer.Rotate(Vector3.right, Mathf.Sin(Time.timeSinceLevelLoad *10 + a_offset) * m_reconnectSpeed);
        }

        if(m_next != null)
            return m_next.AdvanceOnPath(a_offset + m_offset);
            
        // Reached only by the tail; the run ends within 0.1 path units of its target.
        return (m_pathPosition < (m_pathLength + a_offset - .1f));

    }

    /// <summary>
    /// Shows a warning where the dragon will come out, waits 0.35 seconds, then advances the chain
    /// each frame until the tail finishes. A missing key throws KeyNotFoundException. After the
    /// first run it waits until CinematicDoneMessage stores a callback, calls it once, then pauses
    /// 0.3 seconds.
    /// </summary>
    IEnumerator FollowPath(Action a_callbackFunction)
    {   
    	Vector3 _particlePosition = Vector3.zero;	
        if(!m_pathReversed)
        {
            _particlePosition = m_pathWarningDictionary[m_pathName.ToLower()];
            ParticleManager.SpawnDragonFloorParticle(m_pathWarningDictionary[m_pathName.ToLower()]);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
        }
        else
        {
            _particlePosition = m_pathWarningDictionary[m_pathName.ToLower()+"reversed"];
            ParticleManager.SpawnDragonFloorParticle(m_pathWarningDictionary[m_pathName.ToLower()+"reversed"]);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
        }
        
		// Checks the boundaries in the order bottom, top, left, right, each within one unit; a
		// position near none gets a floor particle and a logged warning.
		if(Mathf.Abs(_particlePosition.y - m_bottomBoundary) < 1.0f)
			ParticleManager.SpawnDragonFloorParticle(_particlePosition);
		else if(Mathf.Abs(_particlePosition.y - m_topBoundary) < 1.0f)
			ParticleManager.SpawnDragonCeilingParticle(_particlePosition);
		else if(Mathf.Abs(_particlePosition.x - m_leftBoundary) < 1.0f)
			ParticleManager.SpawnDragonLeftWallParticle(_particlePosition);
		else if(Mathf.Abs(_particlePosition.x - m_rightBoundary) < 1.0f)
			ParticleManager.SpawnDragonRightWallParticle(_particlePosition);
		else
		{
			ParticleManager.SpawnDragonFloorParticle(_particlePosition);
			Debug.LogWarning("不知道在哪面墙表面上");
		}

        yield return new WaitForSeconds(0.35f);

        while(AdvanceOnPath(0.0f))
            yield return null;
            
        if(m_firstPath)
        {
            while(m_cinematicCallback == null)
                yield return null;
            m_firstPath = false;
            m_cinematicCallback();
            yield return new WaitForSeconds(0.3f);
        }
        
        if(a_callbackFunction != null)
            a_callbackFunction();
    }

    IEnumerator ChangeGruntAttributes(Enemy _grunt)
    {
        // Two frames of waiting put these changes after the rider's own Start.
        yield return null;
        yield return null;

        // AdvanceOnPath sets this renderer to the Enemies layer on release.
        if(_grunt.transform.FindChild("Renderer") != null)
            _grunt.transform.FindChild("Renderer").gameObject.layer = Layer.Default;

        if(_grunt.transform.FindChild("ChildCollider").GetComponent<EnemyLaunchCollider>() != null)
        {
            _grunt.transform.FindChild("ChildCollider").GetComponent<EnemyLaunchCollider>().m_enemyLaunchedCollisionDamage = 50;
        }

        _grunt.m_maxStagger = 20;
        _grunt.CurrentStagger = 20;
        _grunt.m_staggerRegenRate = 2.0f;
        // A 100-health grunt gets 300 at level 4 and 200 at level 3.
        if (m_gameManager.LevelNum > 3)
        {
            _grunt.MaxHealth = _grunt.MaxHealth * 3;
        }
        else
        {
            _grunt.MaxHealth = _grunt.MaxHealth * 2;
        }
        _grunt.AdjustHealth(1000000);

        // Matches the facing given in StartPath.
        if(m_pathReversed)
            _grunt.Forward = Character.ForwardDirection.FORWARD_Right;
        else
            _grunt.Forward = Character.ForwardDirection.FORWARD_Left;
    }

    public override bool Killed(Vector3 a_momentum)
    {
        if(base.Killed(a_momentum))
        {
            Destroy(m_damageZone);
            if(IsHead)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonDeath);
                // Deals each later piece its current health as dismemberment damage.
                for(DragonPiece piece = m_next; piece != null; piece = piece.NextPiece)
                    piece.TakeDamage(this, DamageType.DAMAGE_Dismemberment, piece.CurrentHealth, 0, Vector3.zero, 0.0f, false, false);
                    
				if(m_fastMode)
                	PersistentManager.SetBossDefeated(BossType.BOSS_BurrowerAlt);
                else
                	PersistentManager.SetBossDefeated(BossType.BOSS_Burrower);
                	
            	UnlockManager.UnlockSpirit(UnlockType.UNLOCK_TheBurrower);
                UnlockManager.UnlockWeapon(UnlockType.UNLOCK_CrystalMace);     
            }
            else if(m_head != null)
            {
                // Splicing adds this piece's trail distance to the piece ahead, so the piece
                // behind keeps its total offset: with distances of 3, it stays 6 behind. The 2000
                // damage to the head also raises the chain's speed.
                if(m_next != null)
                    m_next.PreviousPiece = m_previous;
                m_previous.NextPiece = m_next;
                m_previous.TweenOffset(m_offset);
                m_head.TakeDamage(this, DamageType.DAMAGE_Dismemberment, 2000, 0, Vector3.zero, 0.0f, false, false);
            }
            return true;
        }
        return false;
    }

    protected override void Ragdoll(Vector3 a_momentum)
    {
        base.Ragdoll(a_momentum);    
        if(IsHead)
        {
            transform.position.Scale(new Vector3(1,1,0)); // force down
            transform.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
            transform.gameObject.layer = Layer.Corpse;
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 20.0f);
            transform.rigidbody.AddTorque(UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(2.0f, 5.0f), ForceMode.Impulse);
            gameObject.layer = Layer.Extensions;
        }
    }

    public void TweenOffset(float a_offset)
    {
        m_offset += a_offset; // The part didn't remove itself fast enough before the next frame was calculated, so we don't want the path to affect it again.
    }

    /// <summary>
    /// Shrinks m_offset at m_reconnectSpeed units per second; an offset of 3 takes about 0.12
    /// seconds.
    /// </summary>
    IEnumerator DoTweenOffset(float a_offset)
    {
        float offsetCounter = a_offset;
        while(offsetCounter > 0.0f)
        {
            float adjustment = Mathf.Min(Time.deltaTime * m_reconnectSpeed, offsetCounter);
            m_offset -= adjustment;
            offsetCounter -= adjustment;
            yield return null;
        }
    }

    /// <summary>
    /// Only launch and dismemberment damage reach the base class; other types are dropped.
    /// </summary>
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        if(a_damageSource is Player && a_type == DamageType.DAMAGE_Melee)
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerWeaponHit);

        switch(a_type)
        {
            case DamageType.DAMAGE_GenericLaunch:
            case DamageType.DAMAGE_FrozenLaunch:
                // A launch hit on a body piece blocks launch hits on every piece for 0.5 seconds
                // and blocks that source for a second; a hit on the head starts neither.
                if(!Head.m_ignoredSources.Contains(a_damageSource) && Head.m_invulnerabilityTimer < 0.0f)
                {
                    if(!IsHead)
                    {
                        Head.m_invulnerabilityTimer = m_invulnerabilityTime;
                        Head.AddIgnoreSource(a_damageSource);
                    }
                    base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonHurt);
                }
                break;
            case DamageType.DAMAGE_Dismemberment:
                // Compounds on the head: after three lost pieces the chain moves at about 1.52
                // times its speed.
                m_movement.m_moveSpeed *= 1.15f;
                base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
                break;
        }

    }
    
    public override void CinematicDoneMessage(Action a_callbackFunction)
    {
        base.CinematicDoneMessage(a_callbackFunction);
        // FollowPath waits for this after the first run.
        m_cinematicCallback = a_callbackFunction;
    }

    /// <summary>
    /// A source added twice starts two timers; RemoveIgnoreSource removes every copy when the first
    /// fires.
    /// </summary>
    public void AddIgnoreSource(object a_damageSource)
    {
        m_ignoredSources.Add(a_damageSource);
        StartCoroutine("RemoveIgnoreSource", a_damageSource);
    }

    IEnumerator RemoveIgnoreSource(object a_damageSource)
    {
        yield return new WaitForSeconds(1.0f);
        while(m_ignoredSources.Contains(a_damageSource))
            m_ignoredSources.Remove(a_damageSource);
    }

    public bool IsHead
    {
        // A spliced-out piece updates its neighbours' links, so the head stays the piece with no
        // previous piece.
        get{ return m_previous == null; }
    }

    public bool IsTail
    {
        get{ return m_next == null; }
    }

    public DragonPiece Head
    {
        get{ return m_head; }
        set{ m_head = value; }
    }

    public DragonPiece NextPiece
    {
        get{ return m_next; }
        set{ m_next = value; }
    }

    public DragonPiece PreviousPiece
    {
        get{ return m_previous; }
        set{ m_previous = value; }
    }

    public float PathPosition
    {
        get{ return m_pathPosition; }
        set{ m_pathPosition = value;}
    }

    public bool PathReversed
    {
        // Read from the head because SetPath(Vector3[], float) never sets these.
        get{ return m_head.m_pathReversed; }
    }

    public string PathName
    {
        get{ return m_head.m_pathName; }
    }

    public Enemy[] Grunts
    {
        get{ return m_grunts; }
    }

    public string[] PathWarningKeys
    {
        get{ return m_pathWarningKeys; }
        set{ m_pathWarningKeys = value; }
    }

    public Vector3[] PathWarningValues
    {
        get{ return m_pathWarningValues; }
        set{ m_pathWarningValues = value; }
    }

    public float LeftBoundary
    {
        get{ return m_leftBoundary; }
        set{ m_leftBoundary = value; }
    }

    public float RightBoundary
    {
        get{ return m_rightBoundary; }
        set{ m_rightBoundary = value; }
    }

    public float BottomBoundary
    {
        get{ return m_bottomBoundary; }
        set{ m_bottomBoundary = value; }
    }

    public float TopBoundary
    {
        get{ return m_topBoundary; }
        set{ m_topBoundary = value; }
    }
}
