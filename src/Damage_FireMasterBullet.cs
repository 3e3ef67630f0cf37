/*
 * A trigger that repeatedly damages Enemy-tagged colliders it overlaps, at most once per 0.05 s.
 * Update accumulates time, and OnTriggerStay2D calls TakeDamage with 0.1 knockback on each of four
 * enemy component types it finds, then resets the timer. One timer serves every overlapping enemy,
 * so a hit on one makes the others wait as well.
 */
using UnityEngine;

public class Damage_FireMasterBullet : MonoBehaviour
{
    private float time_ = 0;
    [SerializeField]
    private int damage_en = 1;
    // Start is called before the first frame update
    void Start()
    {
        time_ = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Frame-time accumulator, so 0.05 s allows about 20 hits per second at most.
        time_ += Time.deltaTime;
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if(other.CompareTag("Enemy") && time_>=.05f)
        {

            // The checks are independent, so an object carrying more than one of these components
            // takes damage from each in the same call.
            if (other.GetComponent<KnightBehaviour>())
            {
                other.GetComponent<KnightBehaviour>().TakeDamage(transform.position, damage_en, transform.name, 0.1f);              
                time_ = 0;
                Debug.Log("daño");
            }
            if (other.GetComponent<MageBehaviour>())
            {
                other.GetComponent<MageBehaviour>().TakeDamage(transform.position, damage_en, transform.name, 0.1f);
                time_ = 0;
            }
            if (other.GetComponent<NecromancerBehaviour>())
            {
                other.GetComponent<NecromancerBehaviour>().TakeDamage(transform.position, damage_en, transform.name, 0.1f);
                time_ = 0;
            }
            if (other.GetComponent<NecroLancerBehaviour>())
            {
                other.GetComponent<NecroLancerBehaviour>().TakeDamage(transform.position, damage_en, transform.name, 0.1f);
                time_ = 0;
            }
        }

    }    
    void damage()
    {
    }

}
