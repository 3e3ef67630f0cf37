/*
 * Play tests of world objects: the beam, the switch puzzle, crates, barricades, gold chests and
 * their timer, the melee hitbox and the fire bullet. Each builds its objects with Level helpers
 * and advances with Steps or Hold. It then checks health, flags, animator states, colliders,
 * sounds or found objects. Hit stands in for a shot by briefly placing pooled object 0 on a
 * target.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Play
{
    /// <summary>
    /// Puts pooled object 0 on the target for one Steps call, then deactivates it again so it does
    /// not stay there.
    /// </summary>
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
        // The beam starts at y 3 and this crate sits at y 6, so a stopped length near 3 means
        // growth ended at the crate. The high max health keeps the crate from breaking first.
        Level.Destructible(0, 6).stats.maxHealth = 1000;
        Actor knight = Level.Knight(null, 0, 3.3f).GetComponent<Actor>();
        CapsuleCollider2D beam = Level.Beam(0, 3, true, false).GetComponent<CapsuleCollider2D>();

        Steps(1);
        Assert.Equal(20, knight.health);
        // Health goes from 20 to 10 over these 13 steps, one further loss of ten while the knight
        // at y 3.3 stays inside the beam.
        Steps(13);
        Assert.Equal(10, knight.health);
        Steps(30);
        float length = beam.size.y;
        Steps(10);
        Assert.InRange(length, 2.5f, 3.5f);
        // Equal lengths ten steps apart show the beam has stopped growing.
        Assert.Equal(length, beam.size.y);
    }

    [Fact]
    public void SwitchesHitInOrderGiveTheKeyAndPotionAndAWrongHitFiresTheTrapAndRestarts()
    {
        ActivatorCheck puzzle = level.Puzzle(0, -5);
        Steps(1);
        OrderInterruptor[] switches = puzzle.GetComponentsInChildren<OrderInterruptor>();
        Hit(switches[0]);
        // Skipping switch 1 is a wrong order. Both trap stop flags get set, switch 0 is reset to
        // inactive and no key appears.
        Hit(switches[2]);
        Animator trap = GameObject.Find("TrapPiece").GetComponent<Animator>();
        Assert.True(trap.GetBool("UpStop") && trap.GetBool("DownStop"));
        Assert.False(switches[0].active);
        Assert.Null(GameObject.Find("SilverKey(Clone)"));

        // Hitting every switch in array order is the right sequence and yields the key and potion.
        foreach (OrderInterruptor button in switches)
            Hit(button);

        Assert.True(puzzle.rewarded);
        Assert.NotNull(GameObject.Find("SilverKey(Clone)"));
        Assert.NotNull(GameObject.Find("HealthPotion(Clone)"));
    }

    /// <summary>
    /// Chests are counted through the DestructibleObj tag.
    /// </summary>
    static GameObject[] Chests() => GameObject.FindGameObjectsWithTag("DestructibleObj");

    [Fact]
    public void ADestructibleIgnoresWeakHitsAndHitsDuringImmunityAndBreaksAtZero()
    {
        Destructible crate = Level.Destructible(3, 3);
        Steps(1);
        // A hit of 2 is ignored, leaving health at 20 with no flash.
        crate.TakeDamage(Vector3.zero, 2, "test");
        Assert.Equal(20, crate.health);
        Assert.Equal(0f, crate.flashAmmount);
        // A hit of 5 takes 20 to 15 and sets the flash to 1. The next 5 lands during immunity and
        // changes nothing.
        crate.TakeDamage(Vector3.zero, 5, "test");
        Assert.Equal(15, crate.health);
        Assert.Equal(1f, crate.flashAmmount);
        crate.TakeDamage(Vector3.zero, 5, "test");
        Assert.Equal(15, crate.health);

        // After 26 steps a hit of 15 counts again, taking 15 to 0 and starting crate_break.
        Steps(26);
        crate.TakeDamage(Vector3.zero, 15, "test");
        Assert.Equal(0, crate.health);
        Assert.True(crate.anim.GetCurrentAnimatorStateInfo(0).IsName("crate_break"));
    }

    [Fact]
    public void ABrokenBarricadeOpensAndIsRepairedWithEOnlyWithEnoughMoney()
    {
        DestructibleBarricade barricade = Level.Barricade(1, 0);
        BoxCollider2D solid = barricade.GetComponent<BoxCollider2D>();
        AudioSource sound = barricade.GetComponent<AudioSource>();
        Steps(2);
        // A hit of 30 breaks it, switching the collider off and setting the break clip.
        barricade.TakeDamage(Vector3.zero, 30, "test");
        Assert.False(solid.enabled);
        Assert.Equal("break", sound.clip.name);
        Steps(60);
        sound.clip = null;
        // The clip was cleared, so a hit on the already broken barricade must not set any clip.
        barricade.TakeDamage(Vector3.zero, 30, "test");
        Assert.Null(sound.clip);

        // E with too little money leaves it broken. With 60 the repair leaves 10, restores 30
        // health and the collider, and sets the repair clip.
        Hold(KeyCode.E, 1);
        Assert.True(barricade.health <= 0);
        level.Holdings.money = 60;
        Hold(KeyCode.E, 1);
        Assert.Equal(30, barricade.health);
        Assert.True(solid.enabled);
        Assert.Equal(10, level.Holdings.money);
        Assert.Equal("repair", sound.clip.name);
    }

    [Fact]
    public void AGoldChestDrawsEnemiesWithATargetAndHidesWithItsTimerWhenBroken()
    {
        // The knight at (0, 8) must take the chest shown by the 0.5 timer as its target within 30
        // steps.
        Level.ChestTimer(0.5f);
        Enemy knight = Level.Knight(null, 0, 8).GetComponent<Enemy>();
        Steps(30);
        DestructibleGoldChest chest = Chests().Single().GetComponent<DestructibleGoldChest>();
        Assert.Same(chest.gameObject, knight.target);

        chest.TakeDamage(Vector3.zero, 50, "test");
        Assert.False(chest.gameObject.activeSelf);
        Assert.False(chest.GetComponent<TreasureTimer>().treasureTimerCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void TheChestTimerShowsTheRolledChestAfterItsTimeOnlyIfItsSpotIsSet()
    {
        // With a timer of 1 there is no chest after 45 steps but exactly one after 55.
        timer_appear timer = Level.ChestTimer(1f);
        Steps(45);
        Assert.Empty(Chests());
        Steps(10);
        Assert.Single(Chests());

        // With these four fields false, no second chest appears even after 300 more steps.
        timer.a1_ = timer.c1_ = timer.a5_ = timer.c5_ = false;
        Steps(300);
        Assert.Single(Chests());
    }

    [Fact]
    public void TheMeleeHitboxHurtsFlashesAndPushesAnEnemyShakesAndHitsACrateForFive()
    {
        Actor knight = Level.Knight(null, 1f, 0.5f).GetComponent<Actor>();
        Destructible crate = Level.Destructible(0.7f, -0.85f);
        Steps(10);
        Assert.False(GameManagerScript.isShaking);
        // Enabling Thala's Melee child must reach both the knight at (1, 0.5) and the crate at
        // (0.7, -0.85) in one step.
        level.thala.transform.Find("Melee").gameObject.SetActive(true);
        Steps(1);
        Assert.Equal(28, knight.health);
        Assert.InRange(knight.flashAmmount, 0.9f, 1f);
        Assert.True(GameManagerScript.isShaking);
        // The crate loses five, from 20 to 15.
        Assert.Equal(15, crate.health);
        float y = knight.transform.position.y;
        Steps(5);
        Assert.True(knight.transform.position.y > y + 0.1f);
    }

    [Fact]
    public void TheFireBulletHurtsEachOfTheFourEnemyKindsInsideIt()
    {
        // The necromancer is built through level and passed through Level.Done, while the other
        // three come straight from Level.
        GameObject[] enemies = { Level.Knight(null, 8, 8), Level.Mage(null, -8, 8), Level.Lancer(null, 8, -8), Level.Done(level.Necromancer(null, -8, -8).gameObject) };
        Damage_FireMasterBullet fire = Level.FireBullet(0, 12);
        Steps(1);
        foreach (GameObject enemy in enemies)
        {
            Actor actor = enemy.GetComponent<Actor>();
            // The bullet is moved onto each enemy in turn, and each must lose between 2 and 5
            // health within ten steps.
            fire.transform.position = enemy.transform.position;
            Steps(10);
            Assert.InRange(actor.stats.maxHealth - actor.health, 2, 5);
        }
    }
}
