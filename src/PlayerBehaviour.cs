/*
 * Common behaviour for a playable character. Each frame it reads input from the PlayerController
 * above it, dispatches basic, special and melee attacks and potion use, and regenerates mana; each
 * physics step it moves along the controller's direction, shaped by an acceleration curve. Attacks
 * are paid in mana at the player's current level, with any shortfall taken at half rate from
 * health, and each payment pauses regeneration for a second. Damage starts a knockback and
 * immunity routine that ignores enemy collisions and flashes the sprite, and death loads the Lose
 * scene three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerBehaviour : Actor
{ 
    [HideInInspector] public Player player;
    [SerializeField] private AnimationCurve acceleration;
    protected PlayerController controller;

    //ATTACKS
    [SerializeField] protected string orbAttackClip;
    [SerializeField] protected string meleeAnimationClip;
    public AudioClip basicSound;
    [HideInInspector] public bool canAim = true;
    [HideInInspector] public bool canMelee = true;

    public AudioSource sfxSource;
    public AudioClip takeDamageAudio;
    public AudioClip deathAudio;
    public AudioClip meleAudio;

    /// <summary>
    /// Enemy colliders ignored during immunity; RestoreIgnoredCollisions re-enables and clears
    /// them.
    /// </summary>
    private List<Collider2D> colsIgnored = new List<Collider2D>();

    private bool canRegenerateMana = true;
    /// <summary>
    /// Seconds toward the next +5 mana tick.
    /// </summary>
    float manaRegenTimer;
    public bool canSpecialAttack = true;


    #region Potion_Colisions
    GameObject potion_message;
    protected void pot_message()
    {
        Instantiate(potion_message, transform.position, Quaternion.identity);
    }
    #endregion
    public override void TakeDamage(Vector3 _origin, int _damage, string _damageObjName, float _knockback = 0.0f)
    {
        if (canTakeDamage)
        {

            base.TakeDamage(_origin, _damage, _damageObjName, _knockback);
            // Clears any flash left from an earlier immunity before a new one starts.
            GetComponentInChildren<Renderer>().material.SetFloat(Shader.PropertyToID("_FlashAmount"), 0f);
            StartCoroutine(DamageRoutine(_origin, _damage, _knockback));
            Debug.Log("Player received damage " + _damage);

            sfxSource.clip = takeDamageAudio;
            sfxSource.Play();
            if (CheckIfDead())
            {
                PlayDeath();
            }
        }
    }
    private void PlayDeath()
    {
        sfxSource.clip = deathAudio;
        sfxSource.Play();
        anim.Play("Die");
        controller.receiveInput = false;
        // LoseTime runs 3 seconds later.
        Invoke("LoseTime", 3);
    }
    private void LoseTime()
    {
        try
        {
            // The build index is stored before the Lose scene loads; any exception is ignored so
            // the load still happens.
            SelectionManager.lastScenePlayed = SceneManager.GetActiveScene().buildIndex;
        }
        catch
        {

        }
        SceneManager.LoadScene("Lose");
    }

    #region MonoBehaviour Callbacks

    protected override void Awake()
    {
        potion_message = Resources.Load<GameObject>("Prefabs/potion_message");
        anim = GetComponentInChildren<Animator>();
        // player stays null unless a Player exists among the parents, and the attack methods read
        // the level through it.
        controller = GetComponentInParent<PlayerController>();
        if (GetComponentInParent<Player>() != null)
        {
            player = GetComponentInParent<Player>();
        }

    }
    private void Update()
    {
        // Basic attacks are gated here and again in subclasses. Special attacks are not gated
        // here, so each override checks canSpecialAttack.
        if (controller.AttackPressed() && canAttack)//PARA ATAQUE NORMAL
        {
            BasicAttack();
        }
        if (controller.SpecialPressed())
        {
            SpecialAttack();
        }
        if (controller.MeleePressed() && canMelee)//PARA ATAQUE CUERPO A CUERPO
        {
            // Restarting keeps a single melee cooldown running. canMelee is cleared right after
            // the start, so the coroutine sets it back 0.7 s later.
            StopCoroutine("MeleeAttack");
            StartCoroutine("MeleeAttack");
            canMelee = false;
        }
        if (controller.LeftItemButtonPressed())//USAR POCION IZQUIERDA
        {
            
            // At full health the potion isn't used and a message spawns instead. Below full, slot
            // 0 is used through the game manager's active player, and the shared cont_pot counter
            // drops by one without going below zero.
            if (health == stats.maxHealth) 
            {
                pot_message();
            }
            if(health != stats.maxHealth)
            {
                GameManagerScript.gameManager.activePlayerReference.UseItem(0);
                if (GameManagerScript.gameManager.GetComponent<ItemList>().cont_pot >= 1)
                {
                    GameManagerScript.gameManager.GetComponent<ItemList>().cont_pot -= 1;
                }
            }
            
        }
        if (controller.RightItemButtonPressed())//USAR POCION DERECHA
        {
            if (health == stats.maxHealth)
            {
                pot_message();
            }
            if (health != stats.maxHealth)
            {
                GameManagerScript.gameManager.activePlayerReference.UseItem(1);
                if (GameManagerScript.gameManager.GetComponent<ItemList>().cont_pot >= 1)
                {
                    GameManagerScript.gameManager.GetComponent<ItemList>().cont_pot -= 1;
                }
            }
            

        }

        if (canRegenerateMana)//REGENERAR MANA
        {
            manaRegenTimer += Time.deltaTime;
            // Resetting to zero drops any overshoot. At 60 fps a tick needs five frames (0.083 s),
            // about 60 mana per second rather than 71.
            if (manaRegenTimer >= 0.07f)
            {
                mana += 5;
                manaRegenTimer = 0;
            }
        }

        if (isImmune)
        {
            // The sine of time times 30 makes the flash cycle about every 0.21 seconds while
            // immune.
            GetComponentInChildren<Renderer>().material.SetFloat(Shader.PropertyToID("_FlashAmount"), Mathf.Sin(Time.time * 30));
        }


    }
    private void OnCollisionStay2D(Collision2D _col)
    {
        // While immune, touching enemies stop colliding with the player so it can pass through
        // them.
        if (_col.gameObject.CompareTag("Enemy"))
        {
            if (isImmune)
            {
                try
                {
                    Physics2D.IgnoreCollision(_col.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
                    colsIgnored.Add(_col.gameObject.GetComponent<Collider2D>());
                }
                catch
                {

                }
            }
        }
    }
    private void FixedUpdate()
    {
        if (canMove)
        {
            // Speed is scaled by the acceleration curve, sampled at the controller's
            // accelerationTimer.
            transform.Translate(controller.playerDir * stats.speed * acceleration.Evaluate(controller.accelerationTimer) * Time.deltaTime);
        }
    }
    private void OnEnable()
    {
        CameraFollow cameraFollow = GameObject.Find("Camera Rig").GetComponent<CameraFollow>();
        // Retargets the camera to this character's Aim child when it has no target or is following
        // a child of another player character.
        if (cameraFollow.target == null || cameraFollow.target.transform.parent.CompareTag("Player"))
        {
            cameraFollow.SetTarget(transform.Find("Aim").gameObject);
        }
        GetComponentInChildren<Renderer>().material.SetFloat(Shader.PropertyToID("_FlashAmount"), 0f);
        // Coroutines stop when the object is disabled, so flags and collisions they would have
        // restored are reset here.
        canTakeDamage = true;
        isImmune = false;
        RestoreIgnoredCollisions();
        canRegenerateMana = true;
        canMelee = true;
        canSpecialAttack = true;
    }

    #endregion
    /// <summary>
    /// Immunity lasts 0.3 s plus immuneTime; with immuneTime 1 the player moves again after 0.3 s
    /// and is immune for 1.3 s.
    /// </summary>
    private IEnumerator DamageRoutine(Vector3 _source, int _dmg, float _knockback)
    {
        canMove = false;
        canTakeDamage = false;
        isImmune = true;
        GameManagerScript.gameManager.DoFlashScreen();

        if (!canMove)
            GetComponent<Rigidbody2D>().AddForce((transform.position - _source).normalized * _knockback, ForceMode2D.Impulse);

        yield return new WaitForSeconds(0.3f);
        // Zeroing velocity ends the knockback slide before control returns.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        canMove = true;

        yield return new WaitForSeconds(immuneTime);


        RestoreIgnoredCollisions();
        canTakeDamage = true;
        isImmune = false;
        GetComponentInChildren<Renderer>().material.SetFloat(Shader.PropertyToID("_FlashAmount"), 0f);
    }
    private void RestoreIgnoredCollisions()
    {
        foreach (Collider2D col in colsIgnored)
        {
            Physics2D.IgnoreCollision(col, GetComponent<Collider2D>(), false);
        }
        colsIgnored.Clear();
    }
    public virtual void BasicAttack() 
    {
        // Shortfall example: cost 30 with 11 mana leaves mana at 0 and takes (30 - 11) / 2 = 9
        // health, by integer division.
        if(mana >= player.currentSet.setLevels[player.playerLevel - 1].basicAttack.manaConsumption)
        {
            mana -= player.currentSet.setLevels[player.playerLevel - 1].basicAttack.manaConsumption;
        }
        else
        {
            int remainingCost =  player.currentSet.setLevels[player.playerLevel - 1].basicAttack.manaConsumption - mana;
            mana = 0;
            health -= (remainingCost/2);
            GameManagerScript.gameManager.DoRedFlashScreen();
            CheckIfDeadFromAttackCost();

        }
        canRegenerateMana = false;
        // Restarting the coroutine makes the one-second pause count from the latest attack.
        StopCoroutine("ActivateManaRegen");
        StartCoroutine("ActivateManaRegen", 1f);

    }
    public virtual void SpecialAttack()
    {
        if (mana >= player.currentSet.setLevels[player.playerLevel - 1].specialAttack.manaConsumption)
        {
            mana -= player.currentSet.setLevels[player.playerLevel - 1].specialAttack.manaConsumption;
        }
        else
        {
            int remainingCost = player.currentSet.setLevels[player.playerLevel - 1].specialAttack.manaConsumption - mana;
            mana = 0;
            health -= (remainingCost/2);
            GameManagerScript.gameManager.DoRedFlashScreen();
            CheckIfDeadFromAttackCost();

        }
        canRegenerateMana = false;
        // Same pause as the basic attack, so the two kinds of attack share one regeneration timer.
        StopCoroutine("ActivateManaRegen");
        StartCoroutine("ActivateManaRegen", 1f);

    }
    // Paying with health can kill, so the death that TakeDamage plays runs here too.
    private void CheckIfDeadFromAttackCost()
    {
        if (CheckIfDead())
        {
            Die(name);
            PlayDeath();
        }
    }
    #region Melee Attack


    private IEnumerator MeleeAttack()
    {
        // Plays the melee animation and sound; canMelee returns after 0.7 s.
        anim.Play(meleeAnimationClip);
        sfxSource.clip = meleAudio;
        sfxSource.Play();
        yield return new WaitForSeconds(0.7f);
        canMelee = true;
    }
    #endregion



    private IEnumerator ActivateManaRegen(float _time)
    {
        // Started with 1 second by both attack methods.
        yield return new WaitForSeconds(_time);
        canRegenerateMana = true;
    }

}
