/*
 * Base behaviour for breakable, throwable objects. Awake caches the game manager and the
 * renderer's material and main texture. Start fetches the current level module, finds and detaches
 * the SeasonalContainer root, and registers that root with the module when the object is not
 * persistent. TakeDamage either launches the object with a capped impulse or, when there is no
 * momentum, subtracts health; subclasses hook in through the virtual trigger and death methods.
 */
using UnityEngine;

public class DynamicObject : MonoBehaviour
{
    public int m_health = 100;
    public float m_power = 50f;
    public bool m_persistent = true;
    public bool m_shouldLaunch = true;
    public bool m_breakOnTerrain = true;
    protected GameManager m_gameManager;
    protected GameObject m_gameObjectRoot;
    protected DynamicObjectType m_type;
    protected Module m_levelModule;
    protected Texture m_normalTexture;
    protected Material m_material;
    protected bool m_thrown;
    protected Character m_launchedBy;
    /// <summary>
    /// Multiplies incoming momentum before the force cap is applied.
    /// </summary>
    private float m_launchScale = 1.7f;

    public enum DynamicObjectType
    {
            TYPE_Invalid,
            TYPE_Exploder,
            TYPE_Pot,
            TYPE_Egg,
            TYPE_Rock,
            TYPE_Max
    }

	// Use this for initialization
    protected virtual void Awake()
    {
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        m_material = renderer.material;
        m_normalTexture = m_material.GetTexture("_MainTex");
	}
    protected virtual void Start()
    {
        m_levelModule = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule;
        m_launchedBy = null;
        m_gameObjectRoot = gameObject;
        // Runs after m_gameObjectRoot is set to this object, so that stays the root when no
        // container ancestor exists.
        FindRootOfObject();
        if (!m_persistent)
        {
            m_levelModule.UpdatePersistentObjectList(m_gameObjectRoot, true);
        }
    }

	// Update is called once per frame
    protected virtual void Update()
    {
	}

    //helper to find the sctual root object.
    void FindRootOfObject()
    {
        GameObject currentObject = gameObject;

        // Checks this object first, then each parent; reaching the top without a match returns
        // early, leaving the root and hierarchy unchanged.
        while (!currentObject.CompareTag("SeasonalContainer"))
        {
            if (currentObject.transform.parent != null) { 
                currentObject = currentObject.transform.parent.gameObject;}
            else
            {    return;}
        }

        m_gameObjectRoot = currentObject;
        // Detaches the container so it sits at the scene's top level.
        m_gameObjectRoot.transform.parent = null;
    }

    public virtual void TakeDamage(int a_damageAmount, Vector3 a_momentum, Character a_damageSource)
    {
        // Example: momentum (30, 40, 0) has magnitude 50, times 1.7 gives 85, capped to 50.
        float force = Mathf.Min((a_momentum * m_launchScale).magnitude, 50.0f);

        // A dead object ignores plain damage but can still be launched.
        if(m_health <= 0 && a_momentum == Vector3.zero)
        {
            return;
        }

        if (force > 0.0f)
        {
            if (a_damageSource != null)
            {
                m_launchedBy = a_damageSource;
            }

            //We need to get rid of the capsule collider when launched because it can conflict with other colliders.
            if (m_type != DynamicObjectType.TYPE_Pot)
            {
                transform.collider.enabled = false;
                // Pots keep their collider; for other types, EnableCollider turns it back on after
                // 0.1 seconds.
                Invoke("EnableCollider", 0.1f);
            }
            

            rigidbody.AddForce(a_momentum.normalized * force, ForceMode.Impulse);
            // A launch deals no damage, so health only drops on hits with zero momentum.
            a_damageAmount = 0;
            m_thrown = true;

            if (m_type == DynamicObjectType.TYPE_Egg)
            {
                transform.gameObject.layer = Layer.SpellProjectiles;
            }

            if (m_type == DynamicObjectType.TYPE_Pot)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit);
            }
        }
        else
        {
            // A hit without momentum clears the recorded launcher.
            m_launchedBy = null;
        }

        m_health -= a_damageAmount;
    }

    protected virtual void OnTriggerEnter(Collider a_other)
    {
    }

    void OnTriggerExit(Collider a_other)
    {
        
    }

    protected virtual void OnTriggerStay(Collider a_collider)
    {
     
    }

    protected void EnableCollider()
    {
        transform.collider.enabled = true; 
    }

    protected virtual void ObjectDeath(bool a_thrown, GameObject a_victim = null)
    {

    }
    
    //Use this to reposition objects that are part of the module.
    public void MoveToOptimalPosition()
    {
        float xPos = transform.position.x;
        float yPos = 0.0f;
        RaycastHit hitInfo;

        //Find the height of the terrain (hopefully) at z=0;
        if (Physics.Raycast(new Vector3(xPos, transform.position.y, 0.0f), Vector3.down, out hitInfo, float.PositiveInfinity))
        {
            yPos = hitInfo.point.y;
        }
    

        //Set the position. Assume that we are aiming for a z-value of zero.
        transform.position = new Vector3(xPos, yPos, 0.0f);
    }
}
