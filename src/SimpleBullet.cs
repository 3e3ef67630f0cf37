using UnityEngine;

/// <summary>
/// Pooled projectile that flies along its own up axis. A hit, or a solid wall, sends it back to the
/// pool.
/// </summary>
public class SimpleBullet : MonoBehaviour
{
    public int damage = 10;
    public bool comesFromPlayer;
    public float bulletSpeed = 4f;

    void Update()
    {
        transform.Translate(Vector3.up * bulletSpeed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D _other)
    {
        bool hitsTarget = comesFromPlayer
            ? _other.CompareTag("Enemy") || _other.CompareTag("EnemyBoss") || _other.CompareTag("DestructibleObj")
            : _other.CompareTag("Player");
        if (hitsTarget)
        {
            // The name reaches the enemies' knockback switch.
            _other.GetComponent<Actor>().TakeDamage(transform.position, damage, name);
            gameObject.SetActive(false);
        }
        else if (_other.CompareTag("Collision") && !_other.isTrigger)
        {
            gameObject.SetActive(false);
        }
    }
}
