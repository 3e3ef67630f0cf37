/*
 * Melee minion that chases, deals contact damage and takes knockback the same way KnightBehaviour
 * does, and is tied to the NecromancerBehaviour that owns it. FixedUpdate engages on a raycast hit
 * on the player, steers the agent to the target and animates from displacement sampled every 0.1
 * s. On death it also removes itself from its necromancer's summonedRef list, so necromancerRef
 * has to be assigned from code before Die can run.
 */
using UnityEngine;

public class NecroLancerBehaviour : Enemy
{
    [HideInInspector] public GameObject causeOfDeath;
    private Vector3 movingDirection;

    /// <summary>
    /// A diagonal animation needs both normalized components past 0.5; a straight one needs a
    /// single component past 0.86.
    /// </summary>
    private const float diagonalLimit = 0.5f;
    private const float orthogonalLimit = 0.86f;

    /// <summary>
    /// Hidden from the Inspector, so it can only be set from code; Die dereferences it.
    /// </summary>
    [HideInInspector] public NecromancerBehaviour necromancerRef;

    private Vector3 oldPosition;
    /// <summary>
    /// Sampling interval, in seconds, for the reference position behind the animation direction.
    /// </summary>
    private float directionCurrentTimer, directionMaxTimer = 0.1f;

    private void FixedUpdate()
    {
        if (CheckIfDead() == true || canMove == false)
            return;

        if (target != null)
        {
            eyesDirection = (target.transform.position - transform.position).normalized * stats.detectionRadius;

            RaycastHit2D checkCollision = Physics2D.Raycast(transform.position, eyesDirection, stats.detectionRadius);

            if (checkCollision.collider != null && checkCollision.collider.CompareTag("Player"))
                state = EnemyState.Engage;

            if (state == EnemyState.Engage)
            {
                directionCurrentTimer += Time.deltaTime;

                // Each time more than 0.1 s has passed, the current position becomes the new
                // reference and the timer restarts from zero.
                if (directionCurrentTimer > directionMaxTimer)
                {
                    oldPosition = transform.position;
                    directionCurrentTimer = 0;
                    
                }

                // Displacement since the last sample; zero just after a resample, which leaves the
                // current animation unchanged.
                Vector2 direction = new Vector2(transform.position.x - oldPosition.x, transform.position.y - oldPosition.y);
                SetMoveAnimations(new Vector3(direction.x, direction.y, 0f));

                navMesh.SetDestination(target.transform.position);
                anim.SetBool("chasing", true);
                state = EnemyState.Engage;
            }
        }
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        // 15 damage with knockback 1 to the player on every contact step; 1000 to destructible
        // objects, breaking them at once.
        if (other.transform.CompareTag("Player"))
            other.transform.GetComponent<PlayerBehaviour>().TakeDamage(transform.position, 15, name, 1f);
        else if (other.transform.CompareTag("DestructibleObj"))
            other.transform.GetComponent<Destructible>().TakeDamage(transform.position, 1000, name, 1f);
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            // Stops leftover sliding after separating from another enemy.
            rgb.velocity = Vector3.zero;
        }
    }

    public override void TakeDamage(Vector3 _origin, int _damage, string _damageObjName, float _knockback = 0)
    {
        base.TakeDamage(_origin, _damage, _damageObjName ,_knockback);

        // Only the two named projectiles cause knockback; every hit still flashes and forces
        // Engage.
        switch (_damageObjName)
        {
            case "Thala_Projectile":
                DoKnockback(_origin, .1f, .085f);
                break; 
            case "Zuri_Projectile":
                DoKnockback(_origin, 1f, .3f);
                break;
        }
        
        DoFlashEffect();

        state = EnemyState.Engage;
    }

    public override void Die(string _causeOfDeath)
    {
        if (isDead == false)
        {
            base.Die(_causeOfDeath);
            anim.Play(dieAnimation);
            if(belongsToWave == true)
                WaveSpawner.instance.WaveSpawnerEnemyCountUpdate();
            // Hidden after 10 seconds, which leaves time for the death animation to play.
            Invoke("EraseEvidence", 10);

            RewardPlayerMoney();

            // Keeps the necromancer's summonedRef list to living minions; this call throws if
            // necromancerRef was never set.
            necromancerRef.summonedRef.Remove(gameObject);
        }
    }

        /// <summary>
        /// For displacement (-3,-3) the normalized vector is about (-0.71,-0.71), a down-left
        /// diagonal, so direction 3 with Blend 1; (0,-2) normalizes to (0,-1) and gets straight
        /// down, direction 3 with Blend 0. Mixed vectors such as (0.8,0.6) pass no diagonal or
        /// straight test and change nothing.
        /// </summary>
        private void SetMoveAnimations(Vector3 _direction)
    {
        #region Diagonals

        if (_direction.normalized.x > diagonalLimit && _direction.normalized.y > diagonalLimit)
        {
            anim.SetInteger("direction", 1);
            anim.SetFloat("Blend", 1);

            return;
        }

        if (_direction.normalized.x > diagonalLimit && _direction.normalized.y < -diagonalLimit)
        {
            anim.SetInteger("direction", 2);
            anim.SetFloat("Blend", 1);

            return;
        }

        if (_direction.normalized.x < -diagonalLimit && _direction.normalized.y < -diagonalLimit)
        {
            anim.SetInteger("direction", 3);
            anim.SetFloat("Blend", 1);

            return;
        }

        if (_direction.normalized.x < -diagonalLimit && _direction.normalized.y > diagonalLimit)
        {
            anim.SetInteger("direction", 4);
            anim.SetFloat("Blend", 1);

            return;
        }
        #endregion

        #region Straights
        if (_direction.normalized.x > orthogonalLimit)
        {
            anim.SetInteger("direction", 2);
            anim.SetFloat("Blend", 0);
        }
        else if (_direction.normalized.x < -orthogonalLimit)
        {
            anim.SetInteger("direction", 4);
            anim.SetFloat("Blend", 0);
        }
        else if (_direction.normalized.y > orthogonalLimit)
        {
            anim.SetInteger("direction", 1);
            anim.SetFloat("Blend", 0);
        }
        else if (_direction.normalized.y < -orthogonalLimit)
        {
            anim.SetInteger("direction", 3);
            anim.SetFloat("Blend", 0);
        }

        #endregion
    }
}
