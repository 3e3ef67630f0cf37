/*
 * Holds the player's run-wide state: money, treasure money, level within the current CharacterSet,
 * item slots and four coloured keys. Pickups and behaviours call its methods, and most changes are
 * pushed straight to the UIManager singleton so the display matches. PlayerBehaviour reads the
 * level back as a 1-based index into currentSet.setLevels.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    #region money
    private int _money;
    public int money
    {
        get
        {
            return _money;
        }
        set
        {
            // Negative amounts clamp to zero. Every assignment refreshes the money display.
            if (value < 0)
            {
                _money = 0;
            }
            else
            {
                _money = value;
            }
            UIManager.instance.UpdateMoneyDisplay();
        }
    }
    private int _treasureMoney;
    public int treasureMoney
    {
        get
        {
            return _treasureMoney;
        }
        set
        {
            // Clamped like money, but no display is refreshed.
            if (value < 0)
            {
                _treasureMoney = 0;
            }
            else
            {
                _treasureMoney = value;
            }
        }
    }
    #endregion

    public CharacterSet currentSet;


    /// <summary>
    /// 1-based: level n uses setLevels[n - 1], so the highest level equals setLevels.Count.
    /// </summary>
    private int _playerLevel = 1;
    public int playerLevel { get { return _playerLevel; } }

    #region Items
    public List<Item> itemSlots = new List<Item>();
    #endregion

    #region Keys

    private bool silverKeyHolding;
    private bool goldKeyHolding;
    private bool lightBlueKeyHolding;
    private bool violetKeyHolding;
    #endregion

    public GameObject currentCharacter;
    public AudioSource itemSFX;
    public AudioSource pickUpKey;

    private void Start() // LO QUE SE HACE CUANDO EMPIEZA LA PARTIDA
    {
        // The active character is the first child of this object.
        currentCharacter = transform.GetChild(0).gameObject;

        // Keeps the slot count set in the Inspector but empties each slot; that count is how many
        // items can be carried.
        for (int i = 0; i < itemSlots.Count; i++) 
        {
            itemSlots[i] = null;
        }

        UIManager.instance.UpdateItemSlots();
        UIManager.instance.UpdateMoneyDisplay();
    }

    public void LevelUp() //SUBIR DE NIVEL
    {
        // With three set levels, calls raise the level from 1 to 2 to 3; a fourth call only logs.
        if (playerLevel < currentSet.setLevels.Count)
        {
            _playerLevel++;
            UIManager.instance.UpdatePlayerLevel();

            Debug.Log("Level Up: " + _playerLevel);
        }
        else
        {
            Debug.Log("Can't level up anymore, you could add more levels in Data folder");
        }

    }
    public int GetPlayerLevel()
    {
        return playerLevel;
    }

    /// <summary>
    /// Fills the first empty slot with entry _index of the global ItemList. When every slot is
    /// full, the item is dropped without notice.
    /// </summary>
    public void StoreItem(int _index) // METODO DE ALMACENAR OBJETO
    {
        for (int i = 0; i < itemSlots.Count; i++) // PARA CADA SLOT DE OBJETO 
        {
            if (itemSlots[i] == null) // SI HAY UN SLOT VACIO
            {
                itemSlots[i] = ItemList.itemList.items[_index]; //SE GUARDA EL OBJETO EN EL SLOT
                UIManager.instance.UpdateItemSlots(); // SE ACTUALIZA EL OBJETO EN LA LISTA
                return;
            }
        }
    }

    public void UseItem(int _slot) // METODO DE USAR OBJETO
    {
        // _slot must be a valid index into itemSlots. The item's Use runs before the slot is
        // cleared, and the UI refresh happens even for an empty slot.
        if (itemSlots[_slot] != null) // SI HAY UN OBJETO EN ESE SLOT
        {
            itemSlots[_slot].Use();
            itemSlots[_slot] = null; // HACER VACIO ESE SLOT
            // The sound's object is activated first because a disabled AudioSource won't play.
            itemSFX.gameObject.SetActive(true);
            itemSFX.Play();

         
        }
        UIManager.instance.UpdateItemSlots();
    }

    #region keys
    #region storage


    /// <summary>
    /// Each key colour is a single flag, so a second key of the same colour adds nothing. Display
    /// indices are 0 silver, 1 gold, 2 light blue and 3 violet.
    /// </summary>
    public void StoreSilverKey()
    {
        silverKeyHolding = true;
        UIManager.instance.UpdateKeyDisplay(true, 0);
        pickUpKey.Play();

    }
    public void StoreGoldKey()
    {
        goldKeyHolding = true;
        UIManager.instance.UpdateKeyDisplay(true, 1);
        pickUpKey.Play();
    }
    public void StoreLighBlueKey()
    {
        lightBlueKeyHolding = true;
        UIManager.instance.UpdateKeyDisplay(true, 2);
        pickUpKey.Play();
    }
    public void StoreVioletKey()
    {
        violetKeyHolding = true;
        UIManager.instance.UpdateKeyDisplay(true, 3);
        pickUpKey.Play();
    }
    #endregion

    #region usage

    /// <summary>
    /// Consumes the key and returns true only when one is held.
    /// </summary>
    public bool UseSilverKeyIfAny()
    {
        if (silverKeyHolding)
        {
            silverKeyHolding = false;
            UIManager.instance.UpdateKeyDisplay(false, 0);
            return true;
        }
        return false;
    }
    public bool UseGoldKeyIfAny()
    {
        if (goldKeyHolding)
        {
            goldKeyHolding = false;
            UIManager.instance.UpdateKeyDisplay(false, 1);
            return true;
        }
        return false;
    }
    public bool UseLightBlueKeyIfAny()
    {
        if (lightBlueKeyHolding)
        {
            lightBlueKeyHolding = false;
            UIManager.instance.UpdateKeyDisplay(false, 2);
            return true;
        }
        return false;
    }
    public bool UseVioletKeyIfAny()
    {
        if (violetKeyHolding)
        {
            violetKeyHolding = false;
            UIManager.instance.UpdateKeyDisplay(false, 3);
            return true;
        }
        return false;
    }



    #endregion
    #endregion

}
