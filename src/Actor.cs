/*
 * Base component for characters and breakable objects. It holds health and mana capped at the
 * stats maxima, drives a hit flash through the renderer's shader, and tracks whether the object is
 * inside a "PlayableArea" trigger. Awake caches the animator and Rigidbody2D, and Start fills
 * health and mana from stats, so stats must be assigned before Start runs. TakeDamage lowers
 * health and calls Die once health reaches zero or less. Die stops physics, collision and
 * navigation and clears the action flags, and subclasses override these methods and the React
 * hooks.
 */
using UnityEngine;

public class Actor : MonoBehaviour
{
    [HideInInspector]
    public Animator anim;
    protected Rigidbody2D rgb;
    protected Collider2D col;
    public GeneralStats stats;

    [HideInInspector]
    public bool canMove = true;
    [HideInInspector]
    public bool canAttack = true;
    public bool canTakeDamage = true;
    [HideInInspector]
    public float immuneTime = 1f;

    protected bool isImmune = false;
    protected bool isInPlayArea = false;
    protected bool isDead = false;

    #region Variables
    [HideInInspector]
    [SerializeField]
    protected float flashDecreaseSpeed = 3;
    [Header("Flash Effect")]
    [Range(0, 1)]
    [HideInInspector]
    public float flashAmmount = 0;

    /// <summary>
    /// The value 10 holds only until Start overwrites it with stats.maxHealth.
    /// </summary>
    private int _health = 10;
    private int _mana = 10;
    /// <summary>
    /// Reset to zero by the trigger callbacks while inside a PlayableArea; nothing here advances
    /// it.
    /// </summary>
    protected float currentRespawnTimer = 0;
    protected float fireStatusAmmount = 0;
    protected float iceStatusAmmount = 0;
    protected float electricStatusAmmount = 0;

    #endregion
    #region Properties
    public int health
    {
        set
        {
            // Only the upper bound is clamped, so health can go negative: 3 health taking 5 damage
            // stores -2, which CheckIfDead still counts as dead.
            _health = (value > stats.maxHealth) ? stats.maxHealth : value;
        }
        get
        {
            return _health;
        }
    }
    public int mana
    {
        set
        {
            _mana = (value > stats.maxMana) ? stats.maxMana : value;
        }
        get
        {
            return _mana;
        }
    }

    #endregion
    #region Functions
    protected virtual void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        rgb = GetComponent<Rigidbody2D>();
    }
    protected virtual void Start()
    {
        health = stats.maxHealth;
        mana = stats.maxMana;
    }

    /// <summary>
    /// Meant to run every frame. It sends flashAmmount to the "_FlashAmount" shader property, then
    /// lowers it by flashDecreaseSpeed per second, so a flash of 1 at speed 3 fades in about a
    /// third of a second.
    /// </summary>
    protected void UpdateMaterial()
    {
        if (GetComponentInChildren<Renderer>().material != null)
        {
            GetComponentInChildren<Renderer>().material.SetFloat(Shader.PropertyToID("_FlashAmount"), flashAmmount);
        }
        if (flashAmmount > 0f)
        {
            flashAmmount -= flashDecreaseSpeed * Time.deltaTime;
        }
    }
    /// <summary>
    /// Checks neither canTakeDamage nor isImmune; overrides apply those gates before calling this.
    /// </summary>
    public virtual void TakeDamage(Vector3 _origin, int _damage, string _damageObjName, float _knockback = 0)
    {
        health -= _damage;
        if(CheckIfDead())
        {
            Die(_damageObjName);
        }
    }
    protected virtual void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.CompareTag("PlayableArea"))
        {
            isInPlayArea = true;
            currentRespawnTimer = 0;
        }
    }
    protected virtual void OnTriggerStay2D(Collider2D _other)
    {
        if (_other.CompareTag("PlayableArea"))
        {
            isInPlayArea = true;
            currentRespawnTimer = 0;
        }
    }
    /// <summary>
    /// Leaving any one PlayableArea trigger clears the flag, and Stay on another trigger sets it
    /// again on the next physics step.
    /// </summary>
    protected virtual void OnTriggerExit2D(Collider2D _other)
    {
        if (_other.CompareTag("PlayableArea"))
        {
            isInPlayArea = false;
        }
    }
    protected bool CheckIfDead()
    {
        if (health <= 0)
        {
            return true;
        }
        return false;
    }
    protected void CheckStatus()
    {
        if(fireStatusAmmount >= 100 && iceStatusAmmount <= 0 && electricStatusAmmount <= 0)
        {
        }
        else if(iceStatusAmmount >= 100 && fireStatusAmmount <= 0 && electricStatusAmmount <= 0)
        {
        }
        else if (electricStatusAmmount >= 100 && fireStatusAmmount <= 0 && iceStatusAmmount <= 0)
        {
        }
    }
    public void DoFlashEffect()
    {
        flashAmmount = 1;
    }
    /// <summary>
    /// The isDead guard makes only the first call take effect. Only one collider kind is disabled,
    /// and a CapsuleCollider2D wins over a BoxCollider2D.
    /// </summary>
    public virtual void Die(string _damageObjName)
    {
        if (!isDead)
        {
            if (GetComponent<Rigidbody2D>() != null)
            {
                GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            }
            if (GetComponent<CapsuleCollider2D>() != null)
            {
                GetComponent<CapsuleCollider2D>().enabled = false;
            } else if (GetComponent<BoxCollider2D>() != null)
            {
                GetComponent<BoxCollider2D>().enabled = false;
            }
            if (GetComponent<NavMeshAgent2D>() != null)
            {
                GetComponent<NavMeshAgent2D>().enabled = false;
            }
            canMove = false;
            canAttack = false;
            canTakeDamage = false;
            isDead = true;
        }
    }

    /// <summary>
    /// Empty hooks for subclasses to react to elemental and knockback effects.
    /// </summary>
    public virtual void FireReact()
    {

    }
    public virtual void IceReact()
    {

    }
    public virtual void ElectricReact()
    {

    }
    public virtual void KnockBackReact()
    {

    }

    #endregion
}
