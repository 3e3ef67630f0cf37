/*
 * Checks the camera rig, HUD, pause menu, developer keys and screen effects in a fresh Level. Most
 * checks find named scene objects after some Steps and read their components, treating an object
 * that GameObject.Find no longer returns as hidden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : Play
{
    [Fact]
    public void CameraEasesTowardItsTargetRoundedAndHoldsStillDuringAShake()
    {
        Steps(10);
        Transform rig = level.cameraRig.transform;
        // One step after the target at x 3 is set, the rig must be partway there rather than
        // snapped, with its x already rounded to two decimals.
        rig.GetComponent<CameraFollow>().SetTarget(Level.Done(Level.Make("Target", null, 3, 0)));
        Steps(1);
        float x = rig.position.x;
        Assert.InRange(x, 0.01f, 2.9f);
        Assert.Equal(System.Math.Round(x, 2), x, 5);

        // During the 0.3 shake the rig's x stays within 0.1 of where easing had left it; 45 steps
        // later, easing has resumed.
        GameManagerScript.gameManager.DoScreenShake(0.3f);
        Steps(5);
        Assert.InRange(rig.position.x, x - 0.1f, x + 0.1f);
        Steps(40);
        Assert.InRange(rig.position.x, 1f, 2.9f);
    }

    [Fact]
    public void HudShowsBarsPortraitHintsAndEscapeTogglesThePause()
    {
        Steps(1);
        level.Thala.health = 50;
        level.Thala.mana = 25;
        Steps(1);
        // Each fill amount is the value over its maximum: health 50 gives 0.5 and mana 25 gives
        // 0.25, so both maximums are 100.
        Assert.Equal(0.5f, GameObject.Find("HealthBar").GetComponent<Image>().fillAmount);
        Assert.Equal(0.25f, GameObject.Find("ManaBar").GetComponent<Image>().fillAmount);
        UIManager hud = level.hud.GetComponent<UIManager>();
        hud.UpdatePortrait(2);
        Assert.Equal("Eberwolf_portrait", GameObject.Find("Portrait").GetComponent<Image>().sprite.name);
        hud.ShowHintPanel("Press E");
        Assert.Equal("Press E", GameObject.Find("HintText").GetComponent<TextMeshProUGUI>().text);
        hud.HideHintPanel();
        Assert.Null(GameObject.Find("Hints"));

        // Escape pauses with time scale 0 and a free, visible cursor; D held for ten steps then
        // leaves the player at x 0, and attack reads false.
        Hold(KeyCode.Escape, 1);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Hold(KeyCode.D, 10);
        Assert.Equal(0f, level.thala.transform.position.x);
        Assert.False(level.player.GetComponent<PlayerController>().AttackPressed());

        // A second Escape restores time, closes the menu, confines the cursor and gives input
        // back.
        Hold(KeyCode.Escape, 1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.True(level.player.GetComponent<PlayerController>().receiveInput);
    }

    [Fact]
    public void DeveloperKeysChangeSpeedOrbPlaceHudShadowsThalaMoneyAndBossSight()
    {
        level.Populate();
        Input.mousePosition = new Vector3(5, 0, 0);
        Steps(1);
        GeneralStats stats = level.Thala.stats;
        // Speed is 8 while LeftShift is held and back to 3 after it is released.
        Input.Press(KeyCode.LeftShift);
        Steps(1);
        Assert.Equal(8f, stats.speed);
        Input.Release(KeyCode.LeftShift);
        Steps(1);
        Assert.Equal(3f, stats.speed);

        // F1 puts the orb 1.5 to the right of Thala, with no sprite and its light off.
        Hold(KeyCode.F1, 2);
        Transform orb = level.thala.transform.Find("Aim").GetChild(0);
        Assert.Equal(1.5f, orb.position.x - level.thala.transform.position.x, 3);
        Assert.Null(orb.GetComponent<SpriteRenderer>().sprite);
        Assert.False(orb.Find("light").GetComponent<Light>().enabled);
        // F2 leaves the player at x 5, the mouse x set at the start of the test.
        Hold(KeyCode.F2, 1);
        Assert.Equal(5f, level.player.transform.position.x);
        // F3 to F7 in turn hide the portrait and item slots, remove the shadows, disable Thala's
        // collider and sprite, set money to 99999, and raise the boss's detection radius to 16.
        Hold(KeyCode.F3, 1);
        Assert.Null(GameObject.Find("Portrait"));
        Assert.Null(GameObject.Find("ItemSlotsPanel"));
        Hold(KeyCode.F4, 1);
        Assert.Null(GameObject.Find("ShadowLayers"));
        Hold(KeyCode.F5, 1);
        Assert.False(level.thala.GetComponent<CapsuleCollider2D>().enabled);
        Assert.False(GameObject.Find("Character Sprite").GetComponent<SpriteRenderer>().enabled);
        Hold(KeyCode.F6, 1);
        Assert.Equal(99999, level.Holdings.money);
        Hold(KeyCode.F7, 1);
        Assert.Equal(16f, GameObject.Find("BossLevel1").GetComponent<BossEnemy>().stats.detectionRadius);
    }

    [Fact]
    public void ScreenEffectsShowTheFlashesAndShakeTheRigThenPutItBack()
    {
        Steps(10);
        GameManagerScript.gameManager.DoFlashScreen();
        GameManagerScript.gameManager.DoRedFlashScreen();
        Assert.NotNull(GameObject.Find("FlashScreen"));
        Assert.NotNull(GameObject.Find("RedFlashScreen"));

        Transform rig = level.cameraRig.transform;
        Vector3 rest = rig.position;
        // A 0.1 shake moves the rig at once; within eight steps the shake is over and the rig is
        // back at its exact resting x and y.
        GameManagerScript.gameManager.DoScreenShake(0.1f);
        Assert.True(GameManagerScript.isShaking);
        Assert.NotEqual(rest.x, rig.position.x);
        Steps(8);
        Assert.False(GameManagerScript.isShaking);
        Assert.Equal(rest.x, rig.position.x);
        Assert.Equal(rest.y, rig.position.y);
    }
}
