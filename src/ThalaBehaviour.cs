using System.Collections;
using UnityEngine;

/// <summary>
/// Player character whose basic attack fires the level's projectile from the aim orb toward the
/// mouse, once per rateOfFire.
/// </summary>
public class ThalaBehaviour : PlayerBehaviour
{
    public override void BasicAttack()
    {
        if (canAttack)
        {
            // bAttack clears canAttack before base.BasicAttack charges the cost.
            StartCoroutine("bAttack");
            base.BasicAttack();
        }
    }

    private IEnumerator bAttack()
    {
        CharacterSet.Attack attack = player.currentSet.setLevels[player.playerLevel - 1].basicAttack;
        GameObject bulletClone = ObjectPooler.SharedInstance.GetPooledObject(attack.prefabPoolIndex);
        bulletClone.SetActive(true);

        bulletClone.transform.position = controller.aimOrb.transform.position;
        bulletClone.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(controller.orbDirection.x, controller.orbDirection.y) / Mathf.PI * -180);

        controller.aimOrb.GetComponentInChildren<Animator>().Play(orbAttackClip);

        canAttack = false;
        yield return new WaitForSeconds(attack.rateOfFire);
        canAttack = true;
    }
}
