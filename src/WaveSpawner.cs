using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns each wave's enemies at random spawn points and starts the next wave when the last one
/// dies.
/// </summary>
public class WaveSpawner : MonoBehaviour
{
    [System.Serializable]
    public class Wave
    {
        public List<GameObject> enemies = new List<GameObject>();
    }

    public static WaveSpawner instance;
    public List<Transform> spawnPoints = new List<Transform>();
    [SerializeField] private List<Wave> waves = new List<Wave>();

    private int currentWave;
    private int enemiesLeft;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SpawnWave();
    }

    /// <summary>
    /// Called by each wave enemy's death.
    /// </summary>
    public void WaveSpawnerEnemyCountUpdate()
    {
        enemiesLeft--;
        if (enemiesLeft <= 0)
        {
            currentWave++;
            SpawnWave();
        }
    }

    private void SpawnWave()
    {
        if (currentWave >= waves.Count)
            return;
        foreach (GameObject enemyPrefab in waves[currentWave].enemies)
        {
            Transform point = spawnPoints[Random.Range(0, spawnPoints.Count)];
            GameObject enemy = Instantiate(enemyPrefab, point.position, Quaternion.identity);
            enemy.GetComponent<Enemy>().belongsToWave = true;
            enemiesLeft++;
        }
        UIManager.instance.UpdateWaveDisplay(currentWave + 1);
    }
}
