/*
 * Ranged enemy that walks toward its target and fires volleys of pooled projectiles. While engaged
 * and not attacking, FixedUpdate moves the enemy, updates the agent destination and starts the
 * Shooting coroutine. Shooting sets isAttacking, which blocks those steps, waits 1.5 s, fires five
 * shots half a second apart, then clears the flag. Die stops the coroutine and picks a death
 * animation from the cause string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MageBehaviour : Enemy
{
    /// <summary>
    /// Keeps a single Shooting coroutine running at a time, because FixedUpdate starts one only
    /// while this is false.
    /// </summary>
    bool isAttacking = false;

    /// <summary>
    /// Pool index passed to GetPooledObject for the mage's projectiles.
    /// </summary>
    [SerializeField] private int projectileType = 5;
    [SerializeField] AudioClip attackMageClip;

    private void FixedUpdate()
    {
        // Unlike the other enemy types, this check ignores canMove, so knockback does not stop it
        // from moving or starting a volley.
        if(CheckIfDead() == true)
            return;

        if (target != null)
        {
            eyesDirection = (target.transform.position - transform.position).normalized * stats.detectionRadius;

            RaycastHit2D checkCollision = Physics2D.Raycast(transform.position, eyesDirection, stats.detectionRadius);

            if (checkCollision.collider != null && checkCollision.collider.CompareTag("Player"))
                state = EnemyState.Engage;

            if (state == EnemyState.Engage && !isAttacking)
            {
                MoveTowardsDestination(target.transform.position - transform.position);

                navMesh.SetDestination(target.transform.position);

                // Started by name, so the StopCoroutine("Shooting") call in Die can find it.
                StartCoroutine("Shooting");
            }

        }

    }

    public override void TakeDamage(Vector3 _origin, int _damage, string _damageObjName, float _knockback = 0)
    {
        base.TakeDamage(_origin, _damage, _damageObjName, _knockback);

        // Same knockback table as the melee enemies: 0.1 for "Thala_Projectile", 1.0 over 0.3 s
        // for "Zuri_Projectile".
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

    void MoveTowardsDestination(Vector3 _direction)
    {
        // Moves by speed times the step length per call, in addition to the agent's own steering.
        transform.Translate(_direction.normalized * stats.speed * Time.deltaTime);
    }

    public override void Die(string _causeOfDeath)
    {
        if (isDead == false)
        {
            base.Die(_causeOfDeath);
            StopCoroutine("Shooting");
            // "FireBullet" and unknown causes use dieAnimation and "special_fireball" uses
            // specialDieAnimation; only the default case schedules EraseEvidence, after 10
            // seconds.
            switch (_causeOfDeath)
            {
                case "FireBullet":
                    anim.Play(dieAnimation);
                    break;
                case "special_fireball":
                    anim.Play(specialDieAnimation);
                    break;
                default:
                    anim.Play(dieAnimation);
                    Invoke("EraseEvidence", 10f);
                    break;
            }

            RewardPlayerMoney();

            if(belongsToWave == true)
                    WaveSpawner.instance.WaveSpawnerEnemyCountUpdate();
        }

    }

    IEnumerator Shooting()
    {
        isAttacking = true;
        anim.SetBool("isAttacking", true);
        
        yield return new WaitForSeconds(1.5f);

        // A mage that dies during the 1.5 s wind-up fires nothing and leaves its attack flags set.
        if (!CheckIfDead())
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject projectile = ObjectPooler.SharedInstance.GetPooledObject(projectileType);
                projectile.SetActive(true);
                try 
                {
                    // Errors from an unassigned clip or source are swallowed so the volley still
                    // fires.
                    sourceAudio.clip = attackMageClip;
                    sourceAudio.Play(); 
                }
                catch{ }
                projectile.transform.position = this.transform.position;
                // eyesDirection keeps updating in FixedUpdate, so each of the five shots aims at
                // where the target is when that shot fires.
                projectile.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(eyesDirection.x, eyesDirection.y) / Mathf.PI * -180);

                yield return new WaitForSeconds(0.5f);
            }
            isAttacking = false;
            anim.SetBool("isAttacking", false);
        }
    }


}
