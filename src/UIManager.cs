/*
 * Drives the in-game HUD: health and mana bars, character portrait, level, money, key icons, item
 * slots, wave banner, hint panel and pause menu. Awake registers the first instance as the static
 * singleton, and Initialize must run before the first Update, because it caches the HUD components
 * that Update and the other methods use. Update polls the active character's PlayerBehaviour every
 * frame to refresh the bars. The other displays change only when their Update or Show method is
 * called, and each reads its values from GameManagerScript.gameManager.activePlayerReference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    
    [Header("References")]
    [SerializeField] Transform pauseMenu;
    [SerializeField] Transform keysPanel;
    [SerializeField] Transform hintsPanel;
    [SerializeField] Transform portraitPanel;
    [SerializeField] Transform leftSlot;
    [SerializeField] Transform rightSlot;

    Image healthBar;
    Image manaBar;
    Image portraitImg;
    TextMeshProUGUI levelText;
    TextMeshProUGUI silverMoneyText;
    TextMeshProUGUI treasureMoneyText;
    [SerializeField] TextMeshProUGUI currentWaveText;

    PlayerBehaviour currentPlayerBehaviour;
    Vector3 itemSlotImgScale;
    Sprite thalaPortrait;
    Sprite zuriPortrait;
    Sprite eberwolfPortrait;

    void Awake()
    {
        // Only the first instance becomes the singleton. A later one stays alive but is not
        // reachable through instance.
        if(instance == null)
        {
            instance = this;
        }
    }

    public void Initialize()
    {
        // The HUD widgets are found by child position in portraitPanel (0 health, 1 mana, 3 level,
        // 4 silver, 5 treasure), so reordering its children breaks these lookups.
        healthBar = portraitPanel.GetChild(0).gameObject.GetComponent<Image>();
        manaBar = portraitPanel.GetChild(1).gameObject.GetComponent<Image>();
        silverMoneyText = portraitPanel.GetChild(4).GetComponent<TextMeshProUGUI>();
        treasureMoneyText = portraitPanel.GetChild(5).GetComponent<TextMeshProUGUI>();
        levelText = portraitPanel.GetChild(3).GetComponent<TextMeshProUGUI>();
        portraitImg = portraitPanel.GetComponent<Image>();
        thalaPortrait = Resources.Load<Sprite>("Sprites/Thala_portrait");
        zuriPortrait = Resources.Load<Sprite>("Sprites/Zuri_portrait");
        eberwolfPortrait = Resources.Load<Sprite>("Sprites/Eberwolf_portrait");

        // Every key icon starts hidden, and UpdateKeyDisplay reveals them one at a time.
        foreach(Transform i in keysPanel)
        {
            i.gameObject.SetActive(false);
        }

        // The left slot's scale is stored as the shared visible scale for both slots, because
        // UpdateItemSlots hides an empty slot by scaling it to zero.
        itemSlotImgScale = leftSlot.localScale;
    }

    void Update()
    {
        // The reference is fetched again when it is missing or its GameObject has been
        // deactivated, so the bars follow whichever character is currently active.
        if(currentPlayerBehaviour == null)
        {
            currentPlayerBehaviour = GameManagerScript.gameManager.activePlayerReference.currentCharacter.GetComponent<PlayerBehaviour>();
        }
        else if(!currentPlayerBehaviour.gameObject.activeSelf)
        {
            currentPlayerBehaviour = GameManagerScript.gameManager.activePlayerReference.currentCharacter.GetComponent<PlayerBehaviour>();
        }
        
        if (currentPlayerBehaviour != null)
        {
            // The float cast keeps the ratio fractional. For example, health 30 with maxHealth 120
            // gives a fill of 0.25.
            healthBar.fillAmount = (float)currentPlayerBehaviour.health / currentPlayerBehaviour.stats.maxHealth;
            manaBar.fillAmount = (float)currentPlayerBehaviour.mana / currentPlayerBehaviour.stats.maxMana;
        }
    }

    public void ShowHintPanel(string _text)
    {
        hintsPanel.gameObject.SetActive(true);
        hintsPanel.GetComponentInChildren<TextMeshProUGUI>().text = _text;
    }

    public void HideHintPanel()
    {
        hintsPanel.gameObject.SetActive(false);
    }

    public void UpdatePortrait(int _character)
    {
        // Only 0, 1 and 2 are mapped. Any other value leaves the current portrait unchanged.
        switch(_character)
        {
            case 0:
                portraitImg.sprite = thalaPortrait;
                break;
            case 1:
                portraitImg.sprite = zuriPortrait;
                break;
            case 2:
                portraitImg.sprite = eberwolfPortrait;
                break;
        }
    }

    public void UpdatePlayerLevel()
    {
        levelText.text = GameManagerScript.gameManager.activePlayerReference.playerLevel.ToString();
    }

    public void UpdateWaveDisplay(int _index)
    {
        currentWaveText.text = "Wave " + _index.ToString();
        // The Animator is enabled first so that Play can start the wave banner animation on layer
        // 0.
        currentWaveText.GetComponent<Animator>().enabled = true;
        currentWaveText.GetComponent<Animator>().Play("CurrentWaveShow", 0, -1);
    }

    public void UpdateMoneyDisplay() 
    {
        silverMoneyText.text = GameManagerScript.gameManager.activePlayerReference.money.ToString();
        // Any exception while reading the saved gold is swallowed, and the treasure text keeps its
        // previous value.
        try
        {
            treasureMoneyText.text = SelectionManager.currentData.goldSaved.ToString();
        }
        catch { }
    }

    public void UpdateKeyDisplay(bool _enable, int _keyChildIndex)
    {
        // _keyChildIndex must be a valid child index of keysPanel.
        keysPanel.GetChild(_keyChildIndex).gameObject.SetActive(_enable);
    }

    public void UpdateItemSlots()
    {
        // Item slot 0 feeds the left icon and slot 1 the right icon.
        if(GameManagerScript.gameManager.activePlayerReference.itemSlots[0] != null)
        {
            leftSlot.GetComponent<Image>().sprite = GameManagerScript.gameManager.activePlayerReference.itemSlots[0].itemImage;
            leftSlot.localScale = itemSlotImgScale;
            // SetNativeSize resizes the image to the new sprite's pixel size.
            leftSlot.GetComponent<Image>().SetNativeSize();
        }
        else
        {
            leftSlot.GetComponent<Image>().sprite = null;
            leftSlot.localScale = Vector3.zero;
        }

        if (GameManagerScript.gameManager.activePlayerReference.itemSlots[1] != null)
        {
            rightSlot.GetComponent<Image>().sprite = GameManagerScript.gameManager.activePlayerReference.itemSlots[1].itemImage;
            rightSlot.localScale = itemSlotImgScale;
            rightSlot.GetComponent<Image>().SetNativeSize();
        }
        else
        {
            rightSlot.GetComponent<Image>().sprite = null;
            rightSlot.localScale = Vector3.zero;
        }
    }

    public void ShowPauseMenu(bool _enabled)
    {
        pauseMenu.gameObject.SetActive(_enabled);
        if (_enabled)
        {
            // A timeScale of 0 freezes time-scaled updates, such as Time.deltaTime-driven timers,
            // until the menu closes.
            Time.timeScale = 0;
            GameManagerScript.SetCursorState(CursorLockMode.None);
            GameManagerScript.gameManager.SetPause(true);
            Cursor.visible = true;
        }
        else
        {
            Time.timeScale = 1;
            GameManagerScript.gameManager.SetPause(false);
            // On resume the cursor is confined rather than locked, and Cursor.visible is not reset
            // here.
            GameManagerScript.SetCursorState(CursorLockMode.Confined);
            
        }
    }
}
