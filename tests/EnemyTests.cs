/*
 * Runs enemy behaviour through whole simulated scenes: each test places actors with Level's
 * factory methods, advances with Steps, then checks positions, animator values, money, saves or
 * the active scene. A check that fails after one Steps call and passes after the next pins an
 * event inside that window of steps. The player stays at the origin unless a key moves it.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnemyTests : Play
{
    /// <summary>
    /// Counts the objects tagged EnemyProjectile at one moment, so a volley is measured as
    /// everything carrying that tag at that moment.
    /// </summary>
    static int EnemyShots() => GameObject.FindGameObjectsWithTag("EnemyProjectile").Length;
    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void AnEnemyFindsThePlayerAndOutsideThePlayAreaReturnsToASpawnPoint()
    {
        level.Spawner(new[] { new Vector2(9, 7) });
        Enemy knight = Level.Knight(null, 30, 0).GetComponent<Enemy>();
        Steps(2);
        Assert.Same(level.thala, knight.target);
        // From x 30 the knight stays beyond 25 for 97 steps, then within ten more steps sits
        // beside the only spawn point, (9, 7), which is more than 16 units away.
        Steps(95);
        Assert.True(knight.transform.position.x > 25);
        Steps(10);
        Assert.InRange(knight.transform.position.x, 8.5f, 9.1f);
        Assert.InRange(knight.transform.position.y, 6.5f, 7.1f);
    }

    [Fact]
    public void KnockbackPushesAnEnemyThenPathingResumesAndDeathPaysItsDrop()
    {
        Enemy knight = Level.Knight(null, 4, 0).GetComponent<Enemy>();
        NavMeshAgent2D agent = knight.GetComponent<NavMeshAgent2D>();
        Steps(1);
        // The push is along +x, away from the player: within five steps the agent is off and x has
        // passed 4.2.
        knight.DoKnockback(new Vector3(3, 0, 0), 3, 0.4f);
        Steps(5);
        Assert.False(agent.enabled);
        Assert.True(knight.transform.position.x > 4.2f);
        // By 32 steps after the push the agent is back on, and x falling over five more steps
        // shows that pathing toward the player has resumed.
        Steps(27);
        Assert.True(agent.enabled);
        float x = knight.transform.position.x;
        Steps(5);
        Assert.True(knight.transform.position.x < x);

        knight.TakeDamage(Vector3.zero, 100, "test");
        Assert.Equal(10, level.Holdings.money);
        Assert.Equal("10G", GameObject.Find("MoneyFeedback(Clone)").GetComponentInChildren<TextMeshPro>().text);
    }

    [Fact]
    public void AKnightChasesFacingItsWayBreaksACrateItTouchesAndDiesOnce()
    {
        Destructible crate = Level.Destructible(2, 0);
        GameObject knight = Level.Knight(null, 3.5f, 0);
        Steps(40);
        Animator anim = knight.GetComponentInChildren<Animator>();
        // Moving from 3.5 toward the player, the knight faces direction 4, chases, and must have
        // touched the crate at x 2 enough to bring its health to zero or below.
        Assert.True(knight.transform.position.x < 3f);
        Assert.Equal(4, anim.GetInteger("direction"));
        Assert.True(anim.GetBool("chasing"));
        Assert.True(crate.health <= 0);

        // A second lethal hit on the dead knight adds nothing: money stays at the single drop of
        // 10.
        knight.GetComponent<Actor>().TakeDamage(Vector3.zero, 100, "test");
        knight.GetComponent<Actor>().TakeDamage(Vector3.zero, 100, "test");
        Assert.Equal(10, level.Holdings.money);
        Steps(505);
        Assert.False(knight.activeSelf);
    }

    [Fact]
    public void KnockbackDependsOnTheProjectilesName()
    {
        Actor[] knights = { Level.Knight(null, 5, 8).GetComponent<Actor>(), Level.Knight(null, 5, 4).GetComponent<Actor>(), Level.Knight(null, 5, -4).GetComponent<Actor>() };
        Steps(1);
        string[] names = { "Thala_Projectile", "Zuri_Projectile", "other" };
        for (int i = 0; i < 3; i++)
            knights[i].TakeDamage(knights[i].transform.position - new Vector3(1, 0, 0), 1, names[i]);
        Steps(5);
        float[] x = knights.Select(k => k.transform.position.x).ToArray();
        Assert.InRange(x[0], 5.005f, 5.05f);
        Assert.InRange(x[1], 5.08f, 5.4f);
        Assert.True(x[2] < 5f);
    }

    [Fact]
    public void AMageWalksAtThePlayerAndFiresAFiveShotVolley()
    {
        GameObject mage = Level.Mage(null, 0, 15);
        Steps(70);
        Assert.Equal(0, EnemyShots());
        Steps(110);
        Assert.Equal(5, EnemyShots());
        Assert.True(mage.transform.position.y < 13f);
    }

    [Fact]
    public void AMagesDeathAnimationAndRemovalDependOnTheCause()
    {
        GameObject[] mages = { Level.Mage(null, 5, 5), Level.Mage(null, -5, 5), Level.Mage(null, 5, -5) };
        Steps(1);
        string[] causes = { "FireBullet", "special_fireball", "other" };
        for (int i = 0; i < 3; i++)
            mages[i].GetComponent<Actor>().Die(causes[i]);
        Animator[] anims = mages.Select(m => m.GetComponentInChildren<Animator>()).ToArray();
        // Only special_fireball plays enemy_Explode, and the three deaths pay 45 together.
        Assert.True(anims[0].GetCurrentAnimatorStateInfo(0).IsName("enemy_die"));
        Assert.True(anims[1].GetCurrentAnimatorStateInfo(0).IsName("enemy_Explode"));
        Assert.True(anims[2].GetCurrentAnimatorStateInfo(0).IsName("enemy_die"));
        Assert.Equal(45, level.Holdings.money);
        Steps(505);
        // After 505 steps the FireBullet mage is still active, while the mage killed with an
        // unlisted cause is gone.
        Assert.True(mages[0].activeSelf);
        Assert.False(mages[2].activeSelf);
    }

    [Fact]
    public void ANecromancerFiresAVolleyThenSummonsLancersThatDieWithIt()
    {
        NecromancerBehaviour necromancer = Level.Set(level.Necromancer(null, 0, 6), "summonTime", 3f);
        level.Thala.canTakeDamage = false;
        Level.Done(necromancer.gameObject);
        Steps(80);
        // With summonTime at 3, there is one shot and no lancer at step 80, and four lancers
        // linked back to this necromancer by step 430.
        Assert.Equal(1, EnemyShots());
        Assert.Empty(necromancer.summonedRef);
        Steps(350);
        Assert.Equal(4, necromancer.summonedRef.Count);
        Assert.All(necromancer.summonedRef, l => Assert.Same(necromancer, l.GetComponent<NecroLancerBehaviour>().necromancerRef));

        GameObject[] lancers = necromancer.summonedRef.ToArray();
        // Killing the necromancer stops its lancers and empties its list; lancers is copied first
        // so they can still be checked afterward.
        necromancer.TakeDamage(Vector3.zero, 1000, "test");
        Assert.All(lancers, l => Assert.False(l.GetComponent<Enemy>().canMove));
        Assert.Empty(necromancer.summonedRef);
    }

    [Fact]
    public void ALancerLeavesItsNecromancersListWhenItDies()
    {
        NecromancerBehaviour necromancer = Level.Set(level.Necromancer(null, 0, 6), "summonTime", 0f);
        level.Thala.canTakeDamage = false;
        Level.Done(necromancer.gameObject);
        Steps(210);
        GameObject lancer = necromancer.summonedRef[0];
        lancer.GetComponent<Actor>().TakeDamage(Vector3.zero, 100, "test");
        // The count falls from 4 to 3 before any further step, so a lancer's death updates its
        // necromancer's list during the TakeDamage call.
        Assert.Equal(3, necromancer.summonedRef.Count);
        Assert.DoesNotContain(lancer, necromancer.summonedRef);
    }

    [Fact]
    public void ANecromancerAtMaxSummonnedOnlyMoves()
    {
        NecromancerBehaviour necromancer = Level.Set(level.Necromancer(null, 0, 6), "maxSummonned", 0);
        Level.Done(necromancer.gameObject);
        Steps(200);
        // With maxSummonned at 0, nothing is summoned or fired in 200 steps, yet the necromancer
        // still moves down from y 6 past 5.
        Assert.Equal(0, EnemyShots());
        Assert.Empty(necromancer.summonedRef);
        Assert.True(necromancer.transform.position.y < 5f);
    }

    [Fact]
    public void TheChefRunsAwayOnceItSeesThePlayerClose()
    {
        NPC_Chef chef = Level.Chef(3, 0);
        Steps(10);
        // Exact equality shows the chef stays put for ten steps while the player is at the origin;
        // it moves right only after the player walks toward it.
        Assert.Equal(3f, chef.transform.position.x);
        Hold(KeyCode.D, 40);
        Steps(10);
        Assert.True(chef.transform.position.x > 3.2f);
        Assert.Equal(2, chef.anim.GetInteger("direction"));
    }

    [Fact]
    public void TheFirstBossChasesAndFiresASixShotFan()
    {
        BossEnemy boss = level.Boss(null, 0, 6, 0);
        Level.Done(boss.gameObject);
        // With a fourth argument of 0, nothing is fired through step 170 and six 15-damage shots
        // exist by step 178, the boss having closed from y 6 to about 2.5.
        Steps(170);
        Assert.Equal(0, EnemyShots());
        Steps(8);
        GameObject[] shots = GameObject.FindGameObjectsWithTag("EnemyProjectile");
        Assert.Equal(6, shots.Length);
        Assert.All(shots, s => Assert.Equal(15, s.GetComponent<SimpleBullet>().damage));
        Assert.InRange(boss.transform.position.y, 2.4f, 2.6f);
    }

    [Fact]
    public void TheSecondBossFiresATwentyFourShotRing()
    {
        Level.Done(level.Boss(null, 0, 6, 1).gameObject);
        Steps(178);
        GameObject[] shots = GameObject.FindGameObjectsWithTag("EnemyProjectile");
        // With a fourth argument of 1, there are 24 shots of 20 damage by step 178.
        Assert.Equal(24, shots.Length);
        Assert.All(shots, s => Assert.Equal(20, s.GetComponent<SimpleBullet>().damage));
    }

    [Fact]
    public void TheBossHurtsThePlayerItTouches()
    {
        Level.Done(level.Boss(null, 0.9f, 0, 0).gameObject);
        Steps(3);
        // Starting 0.9 from the player, the boss deals 15 damage within three steps.
        Assert.Equal(85, level.Thala.health);
    }

    [Fact]
    public void TheLastBossDyingPaysSavesShowsTheNewCharacterAndLoadsWin()
    {
        BossEnemy boss = level.Boss(null, 0, 6, 0);
        Level.Done(boss.gameObject);
        Steps(1);
        boss.TakeDamage(Vector3.zero, 100, "test");
        // The save is read back from the fresh temporary folder that the Play constructor sets, so
        // nothing saved by another test can be read here.
        Assert.Equal(100, level.Holdings.money);
        Assert.NotNull(GameObject.Find("Treasure(Clone)"));
        Assert.False(level.player.GetComponent<PlayerController>().enabled);
        SaveData saved = SaveLoadManager.Load();
        Assert.True(saved.lvl1Passed);
        Assert.Equal(1000, saved.goldSaved);

        // Counting from the death, Eberwolf and a fully transparent boss exist by step 152, and
        // Win is loaded somewhere in steps 323 to 327.
        Steps(152);
        Assert.NotNull(GameObject.Find("Eberwolf(Clone)"));
        Assert.Equal(0f, boss.GetComponentInChildren<SpriteRenderer>().color.a);
        Steps(170);
        Assert.Equal("Level1", Scene());
        Steps(5);
        Assert.Equal("Win", Scene());
    }

    [Fact]
    public void OnLevel3TheBossesDefeatShowsAlthanosDefeatShakesAndLoadsCredits()
    {
        // Setting isLvl3 changes the ending: Althanos plays Defeat and takes the camera,
        // lvl3Passed is saved, and no Eberwolf appears.
        GameManagerScript.gameManager.isLvl3 = true;
        GameObject althanos = Level.Althanos();
        BossEnemy boss = level.Boss(null, 0, 6, 0);
        Level.Done(boss.gameObject);
        Steps(1);
        boss.TakeDamage(Vector3.zero, 100, "test");
        Assert.True(althanos.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Defeat"));
        Assert.Same(althanos, level.cameraRig.GetComponent<CameraFollow>().target);
        Assert.True(SaveLoadManager.Load().lvl3Passed);
        Assert.Null(GameObject.Find("Eberwolf(Clone)"));

        // At step 253 the screen is shaking and Level1 is still active; Credits loads within the
        // next 50 steps.
        Steps(252);
        Assert.True(GameManagerScript.isShaking);
        Assert.Equal("Level1", Scene());
        Steps(50);
        Assert.Equal("Credits", Scene());
    }
}
