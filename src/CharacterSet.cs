using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's attacks for each player level; level n uses setLevels[n - 1].
/// </summary>
public class CharacterSet : ScriptableObject
{
    [System.Serializable]
    public class Attack
    {
        public int manaConsumption;
        public int prefabPoolIndex;
        public int damage;
        public float rateOfFire;
    }

    [System.Serializable]
    public class SetLevel
    {
        public Attack basicAttack;
        public Attack specialAttack;
    }

    public List<SetLevel> setLevels = new List<SetLevel>();
}
