/*
 * Base behaviour shared by the enemy types, built on Actor. Start sets up the 2D navmesh agent
 * from stats, loads the money popup prefab and caches the audio source. Update looks for a player
 * to target when none is active, counts time spent outside the play area to trigger TryRespawn,
 * and re-enables the agent after knockback. DoKnockback starts the Knockback coroutine, which
 * suspends movement and the agent, pushes the rigidbody, then restores them; subclasses also use
 * RewardPlayerMoney, EraseEvidence and eyesDirection.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using TMPro;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CapsuleCollider2D))]
[RequireComponent(typeof(NavMeshAgent2D))]
[RequireComponent(typeof(AudioSource))]
public class Enemy : Actor
{
    /// <summary>
    /// Subclass FixedUpdate methods only chase and attack while Engage, which is also the default.
    /// </summary>
    public enum EnemyState
    {
        Idle,
        Engage,
    }

    protected AudioSource sourceAudio;

    public GameObject target;
    public EnemyState state = EnemyState.Engage;
    /// <summary>
    /// When false, TryRespawn returns at once and the enemy is never moved to a spawn point.
    /// </summary>
    public bool shouldRespawn = true;
    public bool belongsToWave;
    
    [HideInInspector] public Vector3 eyesDirection;
    /// <summary>
    /// True only while Knockback runs, so Update does not turn the agent back on mid-push.
    /// </summary>
    [SerializeField] protected bool isBeingPushed;

    protected NavMeshAgent2D navMesh;
    private GameObject moneyRewardFeedback;

    //Animation Clip Names:
    [Header("Animation Clips")]
    [SerializeField] protected string dieAnimation = "enemy_die";
    [SerializeField] protected string specialDieAnimation = "enemy_Explode";
    /// <summary>
    /// Seconds spent outside the play area, counted in the inherited currentRespawnTimer, before a
    /// respawn is attempted.
    /// </summary>
    private float respawnTimer = 2;
    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        navMesh = GetComponent<NavMeshAgent2D>();
        navMesh.speed = stats.speed;
        // Default stop distance; BossEnemy sets its own each physics step.
        navMesh.stoppingDistance = 0.1f;

        moneyRewardFeedback = Resources.Load<GameObject>("Prefabs/MoneyFeedback");

        sourceAudio = GetComponent<AudioSource>();

    }
    // Update is called once per frame
    void Update()
    {

        // Searched again on every frame while there is no active target; if no object named Player
        // exists or it has no PlayerBehaviour child, the exception is swallowed and target stays
        // empty.
        if (target == null || target.activeSelf == false)
        {
            try
            {
                target = GameObject.Find("Player").transform.GetComponentInChildren<PlayerBehaviour>().gameObject;
            }catch{

            }
        }

        UpdateMaterial();
        
        
        // The timer grows only while isInPlayArea is false.
        if(isInPlayArea == false)
            currentRespawnTimer += Time.deltaTime;
        
        if(currentRespawnTimer > respawnTimer && state == EnemyState.Engage)
            TryRespawn();
        
        // Brings the agent back once a living enemy is no longer being pushed.
        if(navMesh.enabled == false && CheckIfDead() == false && !isBeingPushed)
            navMesh.enabled = true;
    }

    public void DoKnockback(Vector3 _originPos, float _magnitude, float _time)
    {
        // Points away from the hit origin: an enemy at (3,4) hit from (0,0) with magnitude 1 gets
        // the push (0.6,0.8).
        Vector3 _result = (transform.position - _originPos).normalized * _magnitude;
        StartCoroutine(Knockback(_time, _result));
    }

    public virtual void TryRespawn()
    {
        if (shouldRespawn == false) return;

        int available = WaveSpawner.instance.spawnPoints.Count;

        // An empty spawn list leaves the enemy where it is.
        if (available > 0)
        {
            // With int arguments the upper bound is exclusive, so any spawn point can be picked.
            transform.position = WaveSpawner.instance.spawnPoints[Random.Range(0, available)].transform.position;
        }
    }

    protected void RewardPlayerMoney()
    {
        // Adds stats.moneyDrop to the player and spawns a popup reading, for a drop of 25, "25G".
        GameManagerScript.gameManager.activePlayerReference.money += stats.moneyDrop;
        GameObject feedback = Instantiate(moneyRewardFeedback, transform.position, Quaternion.identity);
        feedback.GetComponentInChildren<TextMeshPro>().text = stats.moneyDrop + "G";
    }

    protected virtual void OnDrawGizmos()
    {
        //Code for debugging visuals
        Gizmos.color = Color.red;
        if (target && !CheckIfDead())
        {
            Gizmos.DrawRay(transform.position, eyesDirection);
        }
    }

    protected void EraseEvidence()
    {
        // Deactivates rather than destroys; subclasses call it with Invoke by name.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// For _time 0.3 the enemy slides for 0.3 s, stands still for 0.15 s, then the agent is
    /// re-enabled and warped to the current position so it steers from where the push left it.
    /// </summary>
    IEnumerator Knockback(float _time, Vector3 _result)
    {
        canMove = false;
        navMesh.enabled = false;
        isBeingPushed = true;
        
        rgb.velocity = Vector3.zero;

        rgb.AddForce(_result, ForceMode2D.Impulse);
        
        yield return new WaitForSeconds(_time);

        rgb.velocity = Vector3.zero;
        
        yield return new WaitForSeconds(_time/2);

        navMesh.enabled = true;
        navMesh.Warp(transform.position);
        
        isBeingPushed = false;
        canMove = true;

        // An enemy that died during the push keeps its agent off.
        if(CheckIfDead())
            navMesh.enabled = false;
        
    }

}
