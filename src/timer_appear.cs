/*
 * Every timeToSpawn seconds (120 by default), this script activates at most one of four chests. A
 * number from 1 to 4 is rolled, and its chest appears only if the matching public flag is true.
 * The roll is repeated after each period whether or not a chest appeared.
 */
using UnityEngine;

public class timer_appear : MonoBehaviour
{
    float timer_spawn = 0f;
    [SerializeField] float timeToSpawn = 120f;

    int rand_start;
    [SerializeField] GameObject chest1;
    [SerializeField] GameObject chest2;
    [SerializeField] GameObject chest3;
    [SerializeField] GameObject chest4;
    GameObject condition;

    // Start is called before the first frame update
    private void Start()
    {
        Rand_gen();
    }

    // Update is called once per frame
    private void Update()
    {
        timer_spawn += Time.deltaTime;

        if (timer_spawn >= timeToSpawn)
        {
            if(rand_start ==1 && a1_)
            {
                chest1.SetActive(true);
            }
            if (rand_start == 2 && a5_)
            {
                chest2.SetActive(true);
            }
            if (rand_start == 3 && c5_)
            {
                chest3.SetActive(true);
            }
            if (rand_start == 4 && c1_)
            {
                chest4.SetActive(true);
            }
            // Resetting to zero drops any overshoot past timeToSpawn.
            timer_spawn = 0f;
            Rand_gen();
        }
    }
    
    void Rand_gen()
    {
        // The integer upper bound is exclusive, so the result is 1 to 4.
        rand_start = Random.Range(1, 5);
    }
    public bool a1_;
    public bool c1_;
    public bool a5_;
    public bool c5_;
}
