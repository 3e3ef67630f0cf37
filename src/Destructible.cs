/*
 * An Actor that ignores hits below minDamageToTake or during immunity. An accepted hit flashes,
 * applies base damage and plays an optional death clip. A coroutine then keeps it immune for
 * immunityTime seconds, and Update decays the flash each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]
public class Destructible : Actor
{
    [SerializeField]
    private string deathAnim;
    [SerializeField]
    private int minDamageToTake;
    [SerializeField]
    private float immunityTime = 1f;

    private void Update()
    {
        UpdateMaterial();
    }
    public override void TakeDamage(Vector3 _origin, int _damage, string _damageObjName, float _knockback = 0)
    {
        if(_damage >= minDamageToTake && !isImmune)
        {
            DoFlashEffect();
            base.TakeDamage(_origin, _damage, _damageObjName, _knockback);
            // An empty clip name skips the death animation.
            if (CheckIfDead() && deathAnim != string.Empty)
            {
                anim.Play(deathAnim);
            }
            // Coroutines cannot start on an inactive object, so this is skipped when an override
            // of Die has deactivated it.
            if (gameObject.activeSelf)
            {
                StartCoroutine("ImmuneTime", immunityTime);
            }
        }
        
    }
    IEnumerator ImmuneTime(float _time)
    {
        isImmune = true;
        yield return new WaitForSeconds(_time);
        isImmune = false;
    }
}
