/*
 * Drives a boss fight on top of Enemy's targeting, navigation and knockback. Awake fills two
 * attack slots with per-level damage and timings. FixedUpdate chases the target and counts toward
 * the next attack, but only while bossState is Moving. Attack plays a sound and starts a named
 * coroutine, which moves bossState through Attacking or Resting and back to Moving, so the chase
 * pauses while an attack runs. Die decrements the game manager's shared boss counter, and when it
 * reaches zero it freezes the player, saves level completion and schedules scene changes with
 * Invoke by method name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossEnemy : Enemy
{
    /// <summary>
    /// Chooses the damage values in Awake and which attack coroutine Attack starts.
    /// </summary>
    private enum BossLevel
    {
        First,
        Second,
    }
    /// <summary>
    /// FixedUpdate chases and advances the attack timer only in Moving; the attack coroutines
    /// switch to Attacking or Resting and end by setting Moving again.
    /// </summary>
    private enum BossState
    {
        Moving,
        Resting,
        Attacking,
    }

    [Header("Values")]
    [SerializeField] private string attack1ObjName;
    [SerializeField] private string attack2ObjName;

    /// <summary>
    /// Indices passed to ObjectPooler.GetPooledObject to pick the projectile type for each attack.
    /// </summary>
    [SerializeField] private int attack1PoolIndex;
    [SerializeField] private int attack2PoolIndex;

    [Header("References")]
    [SerializeField] private GameObject characterInstanciated;
    public GameObject treasure;
    public Transform treasure_pos;
    [SerializeField] private BossLevel bossLevel;
    [SerializeField] private BossState bossState;
    /// <summary>
    /// FixedUpdate only ever fires slot 0; both slots get their values in Awake.
    /// </summary>
    BossAttack[] attacks = new BossAttack[2];
    /// <summary>
    /// Seconds of engaged movement since the last attack, compared against attackTimer, which
    /// starts at 3 and is re-rolled after each attack.
    /// </summary>
    private float currentAttackTimer;
    private float attackTimer = 3;

    [SerializeField] private AudioClip dieSound;
    [SerializeField] private AudioClip bossMelee;

    /// <summary>
    /// Found by name in Awake and used in Die on level 3 to point the camera at another object.
    /// </summary>
    private GameObject camera_follow;

    protected override void Awake()
    {

        camera_follow = GameObject.Find("Camera Rig");
        base.Awake();

        // First gives the slots 15 and 30 damage, Second gives 20 and 30; both levels share the
        // 0.5 s wind-up and recovery set after the switch.
        switch(bossLevel)
        {
            case BossLevel.First:
                attacks[0].projectileInPoolIndex = attack1PoolIndex;
                attacks[0].damage = 15;
                attacks[1].projectileInPoolIndex = attack2PoolIndex;
                attacks[1].damage = 30;
            break;
            case BossLevel.Second:
                attacks[0].projectileInPoolIndex = attack1PoolIndex;
                attacks[0].damage = 20;
                attacks[1].projectileInPoolIndex = attack2PoolIndex;
                attacks[1].damage = 30;
            break;
        }

        attacks[0].preAttackTime = 0.5f;
        attacks[0].postAttackTime = 0.5f; 
        attacks[1].preAttackTime = 0.5f;
        attacks[1].postAttackTime = 0.5f;
    }

    void FixedUpdate()
    {
        // Set on every physics step, which overrides the 0.1 set in Enemy.Start, so the boss stops
        // about 2.5 units from its target.
        navMesh.stoppingDistance = 2.5f;

        // canMove is false while Enemy.Knockback runs, so the boss neither steers nor charges an
        // attack while being pushed.
        if(CheckIfDead() == true || canMove == false)
            return;

        if (target != null)
        {
            // Scaled to detectionRadius; this vector also aims the projectiles in DoAttack and is
            // drawn by the gizmo.
            eyesDirection = (target.transform.position - transform.position).normalized * stats.detectionRadius;

            RaycastHit2D checkCollision = Physics2D.Raycast(transform.position, eyesDirection, stats.detectionRadius);

            // Physics2D.Raycast reports the first collider hit, so an obstacle between boss and
            // player stops engagement from being set here.
            if (checkCollision.collider != null && checkCollision.collider.CompareTag("Player"))
                state = EnemyState.Engage;

            if (state == EnemyState.Engage && bossState == BossState.Moving)
            {
                navMesh.SetDestination(target.transform.position);

                state = EnemyState.Engage;
                
                // Inside FixedUpdate Time.deltaTime returns the fixed step, so this counts real
                // seconds of engaged movement; with a 0.02 s step, about 150 steps pass before the
                // first attack.
                currentAttackTimer += Time.deltaTime;

                if (currentAttackTimer > attackTimer)
                {
                    Attack(attacks[0]);
                    currentAttackTimer = 0;
                    // The float overload is used, so the next delay is any value from 3 to 5
                    // seconds.
                    attackTimer = Random.Range(3, 5f);
                }
            }
        }
    }

    public override void TakeDamage(Vector3 _origin, int _damage, string _damageObjName, float _knockback = 0)
    {
        base.TakeDamage(_origin, _damage, _damageObjName, _knockback);
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        // Runs on every physics step of contact, each time calling the player's TakeDamage with 15
        // damage and knockback 1.
        if (other.transform.CompareTag("Player"))
            other.transform.GetComponent<PlayerBehaviour>().TakeDamage(transform.position, 15, name, 1f);
    }

    public override void Die(string _obj)
    {
        Debug.Log(isDead);
        // Guards against a second death; the whole reward and level-end sequence below depends on
        // running once.
        if (isDead == false)
        {
            base.Die(_obj);

            if(belongsToWave == true)
                    WaveSpawner.instance.WaveSpawnerEnemyCountUpdate();
            
            GetComponentInChildren<Animator>().SetBool("IsDead", true);
            RewardPlayerMoney();
            // Errors here, such as an unassigned treasure prefab or position, are swallowed so the
            // rest of the death sequence still runs.
            try 
            {
                Instantiate(treasure, treasure_pos.position, Quaternion.identity);
            }
            catch 
            {
            }

            GetComponent<AudioSource>().clip = dieSound;
            GetComponent<AudioSource>().Play();

            // Shared across all bosses in the scene; the level ends only when the last one dies.
            GameManagerScript.gameManager.remainingBosses--;

            if (GameManagerScript.gameManager.remainingBosses <= 0)
            {
                try
                {
                    // Disabling the controller and zeroing playerDir and the animator direction
                    // leaves the player standing still; any failure is logged instead of aborting
                    // the sequence.
                    GameManagerScript.gameManager.activePlayerReference.GetComponent<PlayerController>().enabled = false;
                    GameManagerScript.gameManager.activePlayerReference.GetComponent<PlayerController>().playerDir = Vector2.zero;

                    GameManagerScript.gameManager.activePlayerReference.GetComponentInChildren<Animator>().SetInteger("direction", 0);
                }
                catch
                {
                    Debug.Log("codigo rojo Charlie");
                }

                // Levels 1 and 2 outside level 3 show the character only if the save data says the
                // level was not passed before, record completion with 1000, then load the Win
                // scene after 6.5 s.
                if (bossLevel == BossLevel.First && !GameManagerScript.gameManager.isLvl3)
                {
                    if(!SelectionManager.currentData.lvl1Passed)
                    {
                        Invoke("InstanciateCharacter", 3f);
                    }
                    
                    SaveLoadManager.CompleteLevel1(1000);
                    Invoke("EndGame", 6.5f);
                }
                else if (bossLevel == BossLevel.Second && !GameManagerScript.gameManager.isLvl3)
                {
                    if(!SelectionManager.currentData.lvl2Passed)
                    {
                        Invoke("InstanciateCharacter", 3f);
                    }
                    
                    SaveLoadManager.CompleteLevel2(1000);
                    Invoke("EndGame", 6.5f);
                }

                // Checked separately from bossLevel, so on level 3 this branch runs whatever
                // bossLevel is set to.
                if (GameManagerScript.gameManager.isLvl3)
                {
                    SaveLoadManager.CompleteLevel3(1200);
                    camera_follow.GetComponent<CameraFollow>().SetTarget(GameObject.Find("Althanos"));
                    if (AlthanosController.instance != null)
                        AlthanosController.instance.Animate(AlthanosController.AnimState.Defeat);
                    // The screen shake comes one second before the Credits scene loads.
                    Invoke("EndShake", 5);
                    Invoke("Credits", 6);

                }
            }
        }
    }

    private void EndGame()
    {
        SceneManager.LoadScene("Win");
    }

    private void EndShake()
    {
        GameManagerScript.gameManager.DoScreenShake(0.3f);
    }

    private void Credits()
    {
        SceneManager.LoadScene("Credits");
    }

    /// <summary>
    /// Spawns the character 0.7 units below the boss with its controller and Player components
    /// disabled so it stays in place, then hides the boss by giving its sprite a fully transparent
    /// color.
    /// </summary>
    private void InstanciateCharacter()
    {

        if (!GameManagerScript.gameManager.isLvl3)
        {
            GameObject _char = Instantiate(characterInstanciated, transform.position + Vector3.down * 0.7f, Quaternion.identity);
            _char.GetComponent<PlayerController>().enabled = false;
            _char.GetComponent<Player>().enabled = false;
        }

        GetComponentInChildren<SpriteRenderer>().color = new Color(0,0,0,0);


    }

    /// <summary>
    /// The coroutine is started by its method name, the string form that passes one argument;
    /// renaming a coroutine means updating the string here.
    /// </summary>
    private void Attack(BossAttack _attack)
    {
        int rand = Random.Range(0, 1);

        GetComponent<AudioSource>().clip = bossMelee;
        GetComponent<AudioSource>().Play();

        switch (bossLevel)
        {
            case BossLevel.First:

                if(rand == 0)
                    StartCoroutine("DoAttack", _attack);
                else
                    StartCoroutine("DoAttack2", _attack);
                break;
            case BossLevel.Second:
                StartCoroutine("DoAttack3", _attack);
            break;
        }
    }

    /// <summary>
    /// Left empty, so the boss never jumps to a wave spawn point when it leaves the play area.
    /// </summary>
    public override void TryRespawn()
    {

    }

    /// <summary>
    /// Wind-up with animator Attack at -1, then Attack 1, a screen shake and a fan of six pooled
    /// projectiles from the boss position, then recovery before chasing again.
    /// </summary>
    private IEnumerator DoAttack(BossAttack _attack)
    {
        anim.SetInteger("Attack", -1);
        bossState = BossState.Attacking;

        yield return new WaitForSeconds(_attack.preAttackTime);
        anim.SetInteger("Attack", 1);
       
        GameManagerScript.gameManager.DoScreenShake(0.3f);

        int rotation = 1;
        for (int i = 0; i < 6; i++)
        {
            GameObject projectile = ObjectPooler.SharedInstance.GetPooledObject(_attack.projectileInPoolIndex);
            projectile.SetActive(true);

            // Every projectile takes its damage from attacks[0] and is marked as enemy fire.
            projectile.GetComponent<SimpleBullet>().damage = attacks[0].damage;
            projectile.GetComponent<SimpleBullet>().comesFromPlayer = false;
            projectile.transform.position = this.transform.position;
            // rotation flips sign each pass and grows by 16 after each positive flip, giving
            // offsets -1, 17, -17, 33, -33 and 49 degrees around the aim line.
            rotation *= -1;
            if(rotation > 0)
                rotation += 16;
            // Atan2(x, y) measures the angle from the +y axis, and scaling by -180/PI turns it
            // into a Z rotation that points the projectile's local up along eyesDirection; for
            // eyesDirection (1,0) this gives -90 degrees.
            projectile.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(eyesDirection.x, eyesDirection.y) / Mathf.PI * -180 + rotation);

        }

        // Resting keeps FixedUpdate from chasing during postAttackTime.
        bossState = BossState.Resting;
        yield return new WaitForSeconds(_attack.postAttackTime);
        anim.SetInteger("Attack", 0);
        bossState = BossState.Moving;
    }
    /// <summary>
    /// Same wind-up, shake and recovery as DoAttack but fires no projectiles.
    /// </summary>
    private IEnumerator DoAttack2(BossAttack _attack)
    {
        anim.SetInteger("Attack", -1);

        yield return new WaitForSeconds(_attack.preAttackTime);
        anim.SetInteger("Attack", 1);
        
        GameManagerScript.gameManager.DoScreenShake(0.3f);

        yield return new WaitForSeconds(_attack.postAttackTime);
        
        anim.SetInteger("Attack", 0);
        bossState = BossState.Moving;
    }

    /// <summary>
    /// Level-two burst of 24 projectiles, each with a random speed from 2 to 6.
    /// </summary>
    private IEnumerator DoAttack3(BossAttack _attack)
    {
        anim.SetInteger("Attack", -1);
        bossState = BossState.Attacking;

        yield return new WaitForSeconds(_attack.preAttackTime);
        anim.SetInteger("Attack", 1);
       
        GameManagerScript.gameManager.DoScreenShake(0.3f);

        int rotation = 0;
        for (int i = 0; i < 24; i++)
        {
            GameObject projectile = ObjectPooler.SharedInstance.GetPooledObject(_attack.projectileInPoolIndex);
            projectile.SetActive(true);

            projectile.GetComponent<SimpleBullet>().damage = attacks[0].damage;
            projectile.GetComponent<SimpleBullet>().comesFromPlayer = false;
            projectile.GetComponent<SimpleBullet>().bulletSpeed = Random.Range(2, 6f);
            projectile.transform.position = this.transform.position;
            // The step uses integer division plus an int jitter from -2 to 1, so before jitter the
            // angles run 360, 540, 660, 750 and so on, independent of where the player is.
            rotation += (360 / (i + 1)) + Random.Range(-2, 2);
            projectile.transform.rotation = Quaternion.Euler(0, 0, rotation);
        }

        bossState = BossState.Resting;
        yield return new WaitForSeconds(_attack.postAttackTime);
        anim.SetInteger("Attack", 0);
        bossState = BossState.Moving;
    }
}
