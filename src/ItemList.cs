using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items that can be stored, by index, and the count of potions held.
/// </summary>
public class ItemList : MonoBehaviour
{
    public static ItemList itemList;
    public List<Item> items = new List<Item>();
    public int cont_pot;

    void Awake()
    {
        itemList = this;
    }
}
