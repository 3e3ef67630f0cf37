using UnityEngine;

/// <summary>
/// Shared numbers of an actor kind: health, mana, speed, sight and the money it drops.
/// </summary>
public class GeneralStats : ScriptableObject
{
    public int maxHealth = 100;
    public int maxMana = 100;
    public float speed = 2f;
    public float detectionRadius = 5f;
    public int moneyDrop = 10;
}
