/*
 * Drives the Eberwolf character's two attacks on top of PlayerBehaviour, whose base methods pay
 * the mana cost and pause regeneration. A basic attack fires one pooled projectile from the aim
 * orb along the aim direction. It also slows the character and blocks further basic attacks until
 * the level's rate of fire has passed. A special attack is paid at once, then 0.4 seconds later
 * spreads five pooled projectiles around the character and re-enables movement, melee and special
 * attacks after a 0.3 second follow-through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EberwolfBehaviour : PlayerBehaviour
{
    float tempSpeed = 2.5f;
    public override void BasicAttack()
    {
        if (canAttack)
        {
            

            StartCoroutine("bAttack");
            GameManagerScript.gameManager.DoScreenShake(0.2f);
            // StartCoroutine runs bAttack up to its first yield before returning, so the
            // projectile is already out and canAttack is false before the base class charges mana.
            base.BasicAttack();
        }
    }
    public override void SpecialAttack() //METODO DE ATAQUE ESPECIAL DEL LOBO
    {
        if (canSpecialAttack)
        {
            base.SpecialAttack();
            StartCoroutine("DoSpecialAttack", 0.4f);
        }
    }
    private IEnumerator DoSpecialAttack(float _time)
    {
        yield return new WaitForSeconds(_time);

        int rotation = 0;
        anim.Play("Eberwolf_Charge");
        for (int i = 0; i < 5; i++)
        {
            // playerLevel is 1-based, so level 1 reads setLevels[0].
            GameObject bulletClone = ObjectPooler.SharedInstance.GetPooledObject(player.currentSet.setLevels[player.playerLevel - 1].specialAttack.prefabPoolIndex);
            bulletClone.SetActive(true);
            bulletClone.GetComponent<SimpleBullet>().damage = player.currentSet.setLevels[player.playerLevel - 1].specialAttack.damage;
            bulletClone.GetComponent<SimpleBullet>().comesFromPlayer = true;
            bulletClone.GetComponent<SimpleBullet>().bulletSpeed = Random.Range(2f, 2.5f);

            bulletClone.transform.position = transform.position;
            // Integer steps of 360, 180, 120, 90 and 72 give running totals 360, 540, 660, 750 and
            // 822, which are 0, 180, 300, 30 and 102 degrees.
            rotation += 360 / (i + 1);
            bulletClone.transform.rotation = Quaternion.Euler(0, 0, rotation);
        }
        controller.aimOrb.GetComponentInChildren<Animator>().Play("mageOrb_Attack");
        GameManagerScript.gameManager.DoScreenShake(0.35f);
        yield return new WaitForSeconds(0.3f);

        canMove = true;
        canMelee = true;
        canSpecialAttack = true;

    }

    private IEnumerator bAttack()
    {
        GameObject bulletClone = ObjectPooler.SharedInstance.GetPooledObject(player.currentSet.setLevels[player.playerLevel - 1].basicAttack.prefabPoolIndex);
        bulletClone.SetActive(true);

        bulletClone.transform.position = controller.aimOrb.transform.position;
        // Atan2(x, y) in degrees, negated, turns the projectile so its local up axis points along
        // orbDirection; a direction of (1, 0) gives -90.
        bulletClone.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(controller.orbDirection.x, controller.orbDirection.y) / Mathf.PI * -180);
        bulletClone.transform.parent = null;

        controller.aimOrb.GetComponentInChildren<Animator>().Play(orbAttackClip);


        canAttack = false;
        // Speed drops to 1 for 0.2 seconds and is then set to tempSpeed, not to whatever it was
        // before.
        stats.speed = 1;



        yield return new WaitForSeconds(0.2f);
        stats.speed = tempSpeed;

        // Subtracting the 0.2 seconds already waited makes the whole lockout equal to rateOfFire.
        yield return new WaitForSeconds(player.currentSet.setLevels[player.playerLevel - 1].basicAttack.rateOfFire - 0.2f);
        canAttack = true;
    }
}
