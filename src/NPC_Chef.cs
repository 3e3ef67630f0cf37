/*
 * Enemy that waits until a 1-unit raycast toward its target hits the player, then switches to
 * Engage and retargets to the object tagged Player. While engaged, each physics step moves it away
 * from the target and sets the animator's direction to match.
 */
using UnityEngine;

public class NPC_Chef : Enemy
{
    #region MonoBehaviour Callbacks
    private void FixedUpdate()
    {
        if (CheckIfDead())
        {
            return;
        }

        if (target != null)
        {
            eyesDirection = (target.transform.position - transform.position).normalized;

            RaycastHit2D detectPlayer = Physics2D.Raycast(transform.position, eyesDirection, 1f);

            if (detectPlayer.collider != null)
            {
                if (detectPlayer.collider.CompareTag("Player"))
                {
                    state = EnemyState.Engage;
                    target = GameObject.FindGameObjectWithTag("Player");
                }
            }

            if (state == EnemyState.Engage)
            {
                // The vector passed is own position minus target position, so movement points away
                // from the target.
                MoveInwardsDestination(transform.position - target.transform.position);
            }
        }

    }
    #endregion

    private void MoveInwardsDestination(Vector3 _direction)
    {
        // Normalized components above 0.71 mean within about 45 degrees of that axis. Both axes
        // can't pass at once, so a diagonal such as (0.707, 0.707) leaves the previous direction
        // value in place.
        if (_direction.normalized.x > 0.71f)
            anim.SetInteger("direction", 2);

        else if (_direction.normalized.x < -0.71f)
            anim.SetInteger("direction", 4);

        if (_direction.normalized.y > 0.71f)
            anim.SetInteger("direction", 1);

        else if (_direction.normalized.y < -0.71f)
            anim.SetInteger("direction", 3);

        transform.Translate(_direction.normalized * stats.speed * Time.deltaTime);
    }
}
