using UnityEngine;

/// <summary>
/// A potion: using it gives the active character healthAmount back, capped by the health setter.
/// </summary>
public class Item : ScriptableObject
{
    public Sprite itemImage;
    [SerializeField] private int healthAmount = 30;

    public void Use()
    {
        GameManagerScript.gameManager.activePlayerReference.currentCharacter.GetComponent<PlayerBehaviour>().health += healthAmount;
    }
}
