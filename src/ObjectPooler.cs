using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of each pool's prefab so projectiles are reused instead of created.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    [System.Serializable]
    public class Pool
    {
        public GameObject prefab;
        public int amount;
    }

    public static ObjectPooler SharedInstance;
    [SerializeField] private List<Pool> pools = new List<Pool>();
    private List<List<GameObject>> pooledObjects = new List<List<GameObject>>();

    void Awake()
    {
        SharedInstance = this;
        for (int i = 0; i < pools.Count; i++)
        {
            pooledObjects.Add(new List<GameObject>());
            for (int j = 0; j < pools[i].amount; j++)
                AddPooledObject(i);
        }
    }

    /// <summary>
    /// An inactive object of that pool, or one more when all are in use; the caller places and
    /// activates it.
    /// </summary>
    public GameObject GetPooledObject(int _index)
    {
        foreach (GameObject pooled in pooledObjects[_index])
        {
            if (!pooled.activeSelf)
                return pooled;
        }
        return AddPooledObject(_index);
    }

    private GameObject AddPooledObject(int _index)
    {
        GameObject pooled = Instantiate(pools[_index].prefab);
        pooled.SetActive(false);
        // Enemies choose their knockback by the projectile's name, so it keeps the prefab's.
        pooled.name = pools[_index].prefab.name;
        pooledObjects[_index].Add(pooled);
        return pooled;
    }
}
