/*
 * Debug keys checked every frame. Shift adds 5 to Thala's speed while held. F1 changes orb
 * distance and blanks the aim child's visuals, F2 teleports the Player, and F3 toggles the
 * portrait and item slots. F5 toggles Thala's collider and sprite, F6 adds money and F7 widens the
 * boss detection radius. Most objects are looked up by exact name on each press, so they must
 * exist under those names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DoThingsWhenIpressButton : MonoBehaviour
{
    public float newOrbDistance;
    public Transform teleportF2;
    GameObject portrait;
    GameObject ItemSlot;

    public bool F3value = true;
    public bool F5value = true;

    /// <summary>
    /// Cached once because GameObject.Find cannot find inactive objects, so after F3 hides the
    /// panels a fresh lookup would fail.
    /// </summary>
    void Start()
    {
        portrait = GameObject.Find("Portrait");
        ItemSlot = GameObject.Find("ItemSlotsPanel");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // Press adds 5 and release removes 5, so a full press and release leaves speed
            // unchanged.
            GameObject.Find("Thala").GetComponent<ThalaBehaviour>().stats.speed += 5;
        }

        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            GameObject.Find("Thala").GetComponent<ThalaBehaviour>().stats.speed -= 5;
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            GameObject.Find("Player").GetComponent<PlayerController>().ChangeOrbDistance(newOrbDistance);
            // Clears the animator controller, sprite, light and shadow sprite of the first child
            // under Thala's Aim, leaving that object in place but not visible.
            GameObject.Find("Thala").transform.Find("Aim").GetChild(0).GetComponent<Animator>().runtimeAnimatorController = null;
            GameObject.Find("Thala").transform.Find("Aim").GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            GameObject.Find("Thala").transform.Find("Aim").GetChild(0).Find("light").GetComponent<Light>().enabled = false;
            GameObject.Find("Thala").transform.Find("Aim").GetChild(0).Find("shadow").GetComponent<SpriteRenderer>().sprite = null;
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            GameObject.Find("Player").transform.position = teleportF2.position;
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            // The flag starts true to match the panels being visible, and both panels take the
            // toggled value.
            F3value = !F3value;
            portrait.SetActive(F3value);
            ItemSlot.SetActive(F3value);
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            // F4 only hides the shadow layers. No key here turns them back on, and Find misses them
            // once hidden.
            GameObject.Find("ShadowLayers")?.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.F5))
        {
            F5value = !F5value;
            // Same toggle pattern: one flag sets the collider, animator and both sprite renderers
            // together.
            GameObject.Find("Thala").GetComponent<CapsuleCollider2D>().enabled = F5value;
            GameObject.Find("Character Sprite").GetComponent<Animator>().enabled = F5value;
            GameObject.Find("Character Sprite").GetComponent<SpriteRenderer>().enabled = F5value;
            GameObject.Find("player-shade_0").GetComponent<SpriteRenderer>().enabled = F5value;
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            GameManagerScript.gameManager.activePlayerReference.money += 99999;
        }
        
        if (Input.GetKeyDown(KeyCode.F7))
        {
            GameObject.Find("BossLevel1").GetComponent<BossEnemy>().stats.detectionRadius += 10;
        }

    }
}
