/*
 * Every frame, enemies that already have a target are turned toward this chest. On death it
 * deactivates itself and hides the treasure timer canvas.
 */
using UnityEngine;

public class DestructibleGoldChest : Destructible
{    
    void Update()
    {
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            // Enemies with a null target are left alone.
            if (enemy.GetComponent<Enemy>().target != null)
            {
                enemy.GetComponent<Enemy>().target = this.gameObject;
            }
        }
    }

    public override void Die(string _damageObjName)
    {
        gameObject.SetActive(false);
        GetComponent<TreasureTimer>().treasureTimerCanvas.gameObject.SetActive(false);
    }

}
