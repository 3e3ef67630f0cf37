using UnityEngine;
using Xunit;

public class WorldTests : Play
{
    static void Hit(Component _target)
    {
        GameObject shot = ObjectPooler.SharedInstance.GetPooledObject(0);
        shot.transform.position = _target.transform.position;
        shot.SetActive(true);
        Steps(1);
        shot.SetActive(false);
    }

    [Fact]
    public void PlayerBeamHurtsAKnightInsideEachTickAndStopsGrowingAtACrate()
    {
        Level.Destructible(0, 6).stats.maxHealth = 1000;
        Actor knight = Level.Knight(null, 0, 3.3f).GetComponent<Actor>();
        CapsuleCollider2D beam = Level.Beam(0, 3, true, false).GetComponent<CapsuleCollider2D>();

        Steps(1);
        Assert.Equal(20, knight.health);
        Steps(13);
        Assert.Equal(10, knight.health);
        Steps(30);
        float length = beam.size.y;
        Steps(10);
        Assert.InRange(length, 2.5f, 3.5f);
        Assert.Equal(length, beam.size.y);
    }

    [Fact]
    public void SwitchesHitInOrderGiveTheKeyAndPotionAndAWrongHitFiresTheTrapAndRestarts()
    {
        ActivatorCheck puzzle = level.Puzzle(0, -5);
        Steps(1);
        OrderInterruptor[] switches = puzzle.GetComponentsInChildren<OrderInterruptor>();
        Hit(switches[0]);
        Hit(switches[2]);
        Animator trap = GameObject.Find("TrapPiece").GetComponent<Animator>();
        Assert.True(trap.GetBool("UpStop") && trap.GetBool("DownStop"));
        Assert.False(switches[0].active);
        Assert.Null(GameObject.Find("SilverKey(Clone)"));

        foreach (OrderInterruptor button in switches)
            Hit(button);

        Assert.True(puzzle.rewarded);
        Assert.NotNull(GameObject.Find("SilverKey(Clone)"));
        Assert.NotNull(GameObject.Find("HealthPotion(Clone)"));
    }
}
