/*
 * A Destructible whose death disables its box collider and plays a destroy sound instead of the
 * base Die, leaving health at zero. A Player in its trigger who presses E with enough money
 * repairs it. Repairing restores full health, re-enables the colliders, deducts repairCost,
 * refreshes the money display and plays the repair sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DestructibleBarricade : Destructible
{
    [SerializeField]
    private int repairCost;
    [SerializeField]
    private string repairedClip;

    public AudioClip destroyBarricade;
    public AudioClip repairBarricade;

    private Vector3 rayDirection;

    private void OnTriggerStay2D(Collider2D _col)
    {
        // CheckIfDead limits repair to a broken barricade, one with health at zero or below.
        if (_col.CompareTag("Player") && Input.GetKeyDown(KeyCode.E) && CheckIfDead() && GameManagerScript.gameManager.activePlayerReference.money >= repairCost)
        {
            Repair();
        }
    }
    public override void Die(string _damageObjName)
    {
        // Later hits still reach Die, and clearing canTakeDamage after the first keeps the sound
        // from replaying.
        if(GetComponent<BoxCollider2D>() != null && canTakeDamage)
        {
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<AudioSource>().clip = destroyBarricade;
            GetComponent<AudioSource>().Play();
        }
        canTakeDamage = false;
    }
    private void Repair()
    {
        if(repairedClip != string.Empty)
        {
            anim.Play(repairedClip);
        }
        health = stats.maxHealth;
        // Re-enables every BoxCollider2D on the object, not only the one Die disabled.
        BoxCollider2D[] colliders = GetComponents<BoxCollider2D>();
        for(int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
        canTakeDamage = true;
        GameManagerScript.gameManager.activePlayerReference.money -= repairCost;
        UIManager.instance.UpdateMoneyDisplay();
        GetComponent<AudioSource>().clip = repairBarricade;
        GetComponent<AudioSource>().Play();
    }
}
