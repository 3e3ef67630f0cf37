/*
 * Tests the player characters' costs, shots, melee, damage, death, potions, money, levels and key
 * items on a fresh Level. Mouse and keys are driven through Input, and each check is pinned
 * between Steps calls.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    static string HudText(string _name) => GameObject.Find(_name).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Shots are told apart by object name among everything tagged projectile.
    /// </summary>
    static GameObject[] Shots(string _name) => GameObject.FindGameObjectsWithTag("projectile").Where(s => s.name == _name).ToArray();

    [Fact]
    public void ManaPaysFirstThenHalfTheShortfallInHealthAndRegenerationWaitsASecond()
    {
        Steps(1);
        level.Thala.mana = 15;
        // A shot costs 10: mana 15 drops to 5, and there is no red flash because mana covered the
        // whole cost.
        Hold(KeyCode.Mouse0, 1);
        Assert.Equal(5, level.Thala.mana);
        Assert.Null(GameObject.Find("RedFlashScreen"));
        Steps(16);
        // With 5 mana against a cost of 10, half of the 5 shortfall, 2.5, ends as a loss of 2
        // health, and the red flash appears.
        Hold(KeyCode.Mouse0, 1);
        Assert.Equal(0, level.Thala.mana);
        Assert.Equal(98, level.Thala.health);
        Assert.NotNull(GameObject.Find("RedFlashScreen"));

        // Mana has not begun to regenerate 45 steps after the shot, but has gained 10 to 25 by 65
        // steps.
        Steps(45);
        Assert.Equal(0, level.Thala.mana);
        Steps(20);
        Assert.InRange(level.Thala.mana, 10, 25);

        level.Thala.mana = 0;
        level.Thala.health = 5;
        // With 5 health, the shortfall of 10 halves to exactly 5, which kills the player: input
        // stops, and Lose is active 150 steps later.
        Hold(KeyCode.Mouse0, 1);
        Assert.False(level.player.GetComponent<PlayerController>().receiveInput);
        Steps(150);
        Assert.Equal("Lose", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ThalaFiresTheLevelsProjectileFromTheOrbTowardTheMouseOncePerRateOfFire()
    {
        Input.mousePosition = new Vector3(5, 0, 0);
        Steps(2);
        // Twenty held steps give exactly two shots, each lying between the orb and the mouse at x
        // 5 on the line y 0; two shots take mana from 100 to 80.
        Hold(KeyCode.Mouse0, 20);

        GameObject[] shots = Shots("Thala_Projectile");
        Assert.Equal(2, shots.Length);
        Assert.All(shots, s => Assert.InRange(s.transform.position.x, 0.6f, 4f));
        Assert.All(shots, s => Assert.InRange(s.transform.position.y, -0.05f, 0.05f));
        Assert.Equal(80, level.Thala.mana);
    }

    [Fact]
    public void EberwolfsShotSlowsHimAndHisSpecialFiresFiveBulletsAfterAWait()
    {
        level.thala.SetActive(false);
        level.eberwolf.SetActive(true);
        level.Holdings.currentCharacter = level.eberwolf;
        GeneralStats stats = level.eberwolf.GetComponent<PlayerBehaviour>().stats;
        Steps(2);

        Hold(KeyCode.Mouse0, 1);
        // Shooting drops Eberwolf's speed to 1, and within eleven further steps it is back at 2.5.
        Assert.Equal(1f, stats.speed);
        Steps(11);
        Assert.Equal(2.5f, stats.speed);
        Hold(KeyCode.Mouse1, 1);
        // The special shows no bullet 16 steps after the press and five bullets of 12 damage by
        // step 22.
        Steps(15);
        Assert.Empty(Shots("Eberwolf_Projectile"));
        Steps(6);
        GameObject[] special = Shots("Eberwolf_Projectile");
        Assert.Equal(5, special.Length);
        Assert.All(special, s => Assert.Equal(12, s.GetComponent<SimpleBullet>().damage));
    }

    [Fact]
    public void SpacePlaysTheMeleeClipAndSoundThenWaits()
    {
        Steps(1);
        Hold(KeyCode.Space, 1);
        PlayerBehaviour thala = level.Thala;
        // The melee clip and sound start on the press, and canMelee is back within 37 steps.
        Assert.True(thala.anim.GetCurrentAnimatorStateInfo(0).IsName("Thala_Melee"));
        Assert.Equal("melee", thala.sfxSource.clip.name);
        Assert.False(thala.canMelee);
        Steps(36);
        Assert.True(thala.canMelee);
    }

    [Fact]
    public void AKnightsTouchHurtsFlashesKnocksBackAndIsIgnoredDuringImmunity()
    {
        Steps(1);
        Level.Knight(null, 0.8f, 0);
        Steps(2);
        // The knight 0.8 away hits within two steps for 15, makes the screen flash, and knocks
        // Thala left to between -0.35 and -0.2.
        Assert.Equal(85, level.Thala.health);
        Assert.NotNull(GameObject.Find("FlashScreen"));
        Steps(15);
        Assert.InRange(level.thala.transform.position.x, -0.35f, -0.2f);

        // The second hit lands 61 to 85 steps after the first check. After Thala is switched off
        // and on, the third hit lands within five steps.
        Steps(45);
        Assert.Equal(85, level.Thala.health);
        Steps(25);
        Assert.Equal(70, level.Thala.health);

        Steps(30);
        level.thala.SetActive(false);
        level.thala.SetActive(true);
        Steps(5);
        Assert.Equal(55, level.Thala.health);
    }

    [Fact]
    public void DeathPlaysItsSoundStopsInputAndLoadsLoseThreeSecondsLater()
    {
        Steps(1);
        // Lose loads 149 to 151 steps after the fatal hit, and lastScenePlayed records 1.
        level.Thala.TakeDamage(Vector3.zero, 100, "test");
        Assert.Equal("death", level.Thala.sfxSource.clip.name);
        Assert.True(level.Thala.anim.GetCurrentAnimatorStateInfo(0).IsName("Die"));
        Assert.False(level.player.GetComponent<PlayerController>().receiveInput);

        Steps(148);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Steps(3);
        Assert.Equal("Lose", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SelectionManager.lastScenePlayed);
    }

    [Fact]
    public void PotionsHealFromTheirSlotButAreKeptAtFullHealth()
    {
        Steps(1);
        level.Holdings.StoreItem(0);
        level.Holdings.StoreItem(0);
        ItemList items = level.gameManager.GetComponent<ItemList>();

        // At full health, Q only shows a message and the potion stays in slot 0.
        Hold(KeyCode.Q, 1);
        Assert.NotNull(GameObject.Find("potion_message(Clone)"));
        Assert.NotNull(level.Holdings.itemSlots[0]);

        level.Thala.health = 50;
        // At 50 health the potion gives 30. Its slot becomes null rather than being removed, so
        // slot 1 keeps its index for R, whose 30 is capped at 100.
        Hold(KeyCode.Q, 1);
        Assert.Equal(80, level.Thala.health);
        Assert.Null(level.Holdings.itemSlots[0]);
        Assert.Equal(0, items.cont_pot);
        Assert.True(level.Holdings.itemSFX.isPlaying);
        Hold(KeyCode.R, 1);
        Assert.Equal(100, level.Thala.health);
        Assert.Null(level.Holdings.itemSlots[1]);
        Assert.Equal(0, items.cont_pot);
    }

    [Fact]
    public void MoneyRefreshesTheHudAndNeverGoesBelowZero()
    {
        Steps(1);
        level.Holdings.money += 40;
        Assert.Equal("40", HudText("Money"));
        Assert.Equal("0", HudText("Treasure"));
        // Negative money and treasure are clamped to 0 on assignment.
        level.Holdings.money = -5;
        level.Holdings.treasureMoney = -3;
        Assert.Equal(0, level.Holdings.money);
        Assert.Equal(0, level.Holdings.treasureMoney);
    }

    [Fact]
    public void LevelUpStopsAtTheSetsCountAndTheHudLevelFollows()
    {
        Steps(1);
        level.Holdings.LevelUp();
        Assert.Equal(2, level.Holdings.playerLevel);
        Assert.Equal("2", HudText("Level"));

        // A second LevelUp leaves both the level and the HUD at 2.
        level.Holdings.LevelUp();
        Assert.Equal(2, level.Holdings.playerLevel);
        Assert.Equal("2", HudText("Level"));
    }

    [Fact]
    public void StoredItemsFillTheFirstEmptySlotAndTheHudSlotsFollow()
    {
        Steps(1);
        Transform left = GameObject.Find("LeftSlot").transform, right = GameObject.Find("RightSlot").transform;
        Assert.Equal(0f, right.localScale.x);
        level.Holdings.StoreItem(0);
        Assert.Same(level.potion, level.Holdings.itemSlots[0]);
        Assert.Null(level.Holdings.itemSlots[1]);
        Assert.Same(level.potion.itemImage, left.GetComponent<Image>().sprite);
        Assert.Equal(0f, right.localScale.x);

        // A third item is refused once both slots are full, and the right slot is shown only after
        // it is filled.
        level.Holdings.StoreItem(0);
        level.Holdings.StoreItem(0);
        Assert.Equal(2, level.Holdings.itemSlots.Count);
        Assert.Equal(1f, right.localScale.x);
    }

    [Fact]
    public void AStoredKeyShowsItsIconUntilUsedAndNoneHeldIsRefused()
    {
        Steps(1);
        level.Holdings.StoreGoldKey();
        Assert.NotNull(GameObject.Find("GoldKey"));
        Assert.True(level.Holdings.pickUpKey.isPlaying);
        // With only a gold key held, using a silver key returns false. The gold key can be used
        // once, which removes its icon, and a second use returns false.
        Assert.False(level.Holdings.UseSilverKeyIfAny());

        Assert.True(level.Holdings.UseGoldKeyIfAny());
        Assert.Null(GameObject.Find("GoldKey"));
        Assert.False(level.Holdings.UseGoldKeyIfAny());
    }
}
