/*
 * Trigger hitbox that hurts what it touches. Colliders tagged Enemy or EnemyBoss take 2 damage, a
 * flash, knockback of strength 3 for 0.4 seconds and a screen shake, and tagged destructible
 * objects take 5 damage. The hitbox object's name is passed as the damage source, which receivers
 * such as NecromancerBehaviour compare by name.
 */
using UnityEngine;

public class Melee : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D _other) 
    {
        if( _other.gameObject.CompareTag("Enemy"))
        {
            _other.GetComponent<Enemy>().TakeDamage(transform.position, 2, gameObject.name);
            _other.GetComponent<Enemy>().DoFlashEffect();
            _other.GetComponent<Enemy>().DoKnockback(transform.position, 3, 0.4f);
            GameManagerScript.gameManager.DoScreenShake(0.3f);

        }
        if ( _other.gameObject.CompareTag("EnemyBoss"))
        {
            _other.GetComponent<Enemy>().TakeDamage(transform.position, 2, gameObject.name);
            _other.GetComponent<Enemy>().DoFlashEffect();
            _other.GetComponent<Enemy>().DoKnockback(transform.position, 3, 0.4f);
            GameManagerScript.gameManager.DoScreenShake(0.3f);
        }
        if (_other.gameObject.CompareTag("DestructibleObj") && _other.GetComponent<Destructible>() != null)
        {
            // Requires a Destructible component, but the damage goes through the Actor component
            // on the same object.
            _other.GetComponent<Actor>().TakeDamage(transform.position, 5, gameObject.name);//dmg toaughnessobjs
        }




    }
}
