/*
 * Ranged enemy that engages when a raycast of detectionRadius toward its target hits the player,
 * or when it is damaged. While engaged and idle, each physics step walks it toward the player and
 * starts either a five-shot burst or, once the summon timer exceeds summonTime, a summoning round.
 * Both coroutines set isAttacking before their first wait, so only one runs at a time, and
 * summonedRef caps tracked summons at maxSummonned. On death the summons it tracks are hidden or
 * killed, and the wave spawner is told if it was a wave enemy.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NecromancerBehaviour : Enemy
{
    /// <summary>
    /// Set at the start of Shooting and Summon and cleared when they finish alive; FixedUpdate
    /// starts no attack while it is true.
    /// </summary>
    private bool isAttacking;
    [SerializeField] private AudioClip attackMageClip;
    [SerializeField] private AudioClip invokeClip;

    [SerializeField] private int projectileType = 5;
    [SerializeField] private float summonTime = 10f;
    /// <summary>
    /// Seconds since the last completed summoning round; it grows every physics step while a target
    /// exists, shooting included.
    /// </summary>
    private float currentSummonTime;
    [SerializeField] private GameObject summoned;
    [SerializeField] private float betweensummon = 0.5f;
    [SerializeField] private int maxSummonned = 10;
    public List<GameObject> summonedRef = new List<GameObject>();


    #region MonoBehaviour Callbacks
    private void FixedUpdate()
    {
        if (CheckIfDead())
        {
            return;
        }

        if (target != null)
        {
            // Scaled by detectionRadius, but Shooting later reads it only for its angle.
            eyesDirection = (target.transform.position - transform.position).normalized * stats.detectionRadius;

            RaycastHit2D detectPlayer = Physics2D.Raycast(transform.position, eyesDirection, stats.detectionRadius);

            if (detectPlayer.collider != null)
            {
                if (detectPlayer.collider.CompareTag("Player"))
                {
                    state = EnemyState.Engage;
                }
            }



            currentSummonTime += Time.deltaTime;
            if (state == EnemyState.Engage && !isAttacking)
            {
                MoveTowardsDestination(target.transform.position - transform.position);

                navMesh.SetDestination(target.transform.position);

                // With the roster full neither coroutine starts, so the necromancer only walks.
                if (summonedRef.Count >= maxSummonned)
                {
                    return;
                }
                // A burst takes 1.5 s of wind-up plus five shots 0.5 s apart, 4 s in all. With
                // summonTime 10, back-to-back bursts pass the timer during the third, so the
                // summon follows it.
                if (currentSummonTime > summonTime)
                {
                    StartCoroutine("Summon");
                }
                else
                {
                    StartCoroutine("Shooting");
                }


            }
        }

    }
    #endregion

    public override void TakeDamage(Vector3 _origin, int _damage, string _damageObjName, float _knockback = 0f)
    {
        base.TakeDamage(_origin, _damage, _damageObjName, _knockback);
        // Cases match the damaging object's name; other sources get no extra knockback here. Any
        // hit also forces Engage, even if the player was never seen.
        switch (_damageObjName)
        {
            case "Thala_Projectile":
                DoKnockback(_origin, 0.1f, 0.085f);
                break;
            case "Zuri_Projectile":
                DoKnockback(_origin, 1f, 0.3f);
                break;

            default:
                break;
        }
        DoFlashEffect();
        state = EnemyState.Engage;

    }

    private void MoveTowardsDestination(Vector3 _direction)
    {
        transform.Translate(_direction.normalized * stats.speed * Time.deltaTime);
    }
    public override void Die(string _causeOfDeath)
    {
        // Guarded so repeat calls do nothing once isDead is set.
        if (!isDead)
        {
            base.Die(_causeOfDeath);
            StopCoroutine("Shooting");
            anim.Play(dieAnimation);
            Invoke("EraseEvidence", 10f);
            RewardPlayerMoney();
            try
            {
                // Iterates a copy so summonedRef may change during the loop. Summons at zero
                // health are only hidden, and living ones die with this object's name as cause. An
                // exception ends the loop, but the wave update below still runs.
                foreach (var summon in summonedRef.ToArray())
                {
                    if (summon.GetComponent<Actor>().health <= 0)
                    {
                        summon.SetActive(false);
                    }
                    else
                    {
                        summon.GetComponent<Enemy>().Die(transform.name);
                    }
                }
            }
            catch
            {

            }
            if (belongsToWave)
            {
                WaveSpawner.instance.WaveSpawnerEnemyCountUpdate();
            }
        }
    }

    private IEnumerator Shooting()
    {
        isAttacking = true;
        canMove = false;
        yield return new WaitForSeconds(1);
        anim.SetBool("isAttacking", true);
        yield return new WaitForSeconds(0.5f);

        // A death during the wind-up skips every shot.
        if (!CheckIfDead())
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject projectile = ObjectPooler.SharedInstance.GetPooledObject(projectileType);
                projectile.SetActive(true);
                try
                {
                    sourceAudio.clip = attackMageClip;
                    sourceAudio.Play();

                }
                catch
                {

                }
                projectile.transform.position = this.transform.position;
                // eyesDirection is refreshed each physics step, so each shot aims where the target
                // was when it fires.
                projectile.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(eyesDirection.x, eyesDirection.y) / Mathf.PI * -180);
                yield return new WaitForSeconds(0.5f);
            }
            isAttacking = false;
            canMove = true;
            anim.SetBool("isAttacking", false);
        }

    }
    private IEnumerator Summon()
    {
        isAttacking = true;
        canMove = false;
        yield return new WaitForSeconds(1);
        anim.SetBool("isAttacking", true);
        yield return new WaitForSeconds(0.5f);

        // Position stays frozen for the whole summoning round.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        GetComponent<Rigidbody2D>().freezeRotation = true;
        if (!CheckIfDead())
        {
            sourceAudio.clip = invokeClip;
            sourceAudio.Play();
            for (int i = 0; i < 5; i++)
            {
                // Rechecked before each spawn, so death or a full roster mid-round stops further
                // summons. Each spawn waits betweensummon first, 2.5 s for five at the default
                // 0.5.
                if (!CheckIfDead() && summonedRef.Count < maxSummonned)
                {
                    yield return new WaitForSeconds(betweensummon);
                    // Random point within one unit of the necromancer.
                    Vector2 placeToSummon = UnityEngine.Random.insideUnitCircle + new Vector2(transform.position.x, transform.position.y);
                    GameObject summ = Instantiate(summoned, placeToSummon, Quaternion.identity);
                    summ.GetComponent<Enemy>().belongsToWave = false;
                    try
                    {
                        // A prefab without NecroLancerBehaviour makes GetComponent return null.
                        // The resulting exception is logged, and the summon is still tracked.
                        summ.GetComponent<NecroLancerBehaviour>().necromancerRef = this;
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }

                    summonedRef.Add(summ);
                }

            }
            // The timer resets only after a round that began with the necromancer alive.
            currentSummonTime = 0;
            isAttacking = false;
            canMove = true;
            // Setting constraints to None also clears the rotation freeze, so it is set again.
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            GetComponent<Rigidbody2D>().freezeRotation = true;
            anim.SetBool("isAttacking", false);
        }

    }
}
