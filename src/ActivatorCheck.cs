/*
 * Collects the Interruptor switches under this object at start and, when asked, spawns the reward
 * and a health potion once every switch reports active. The rewarded flag stops a second payout.
 */
using UnityEngine;

public class ActivatorCheck : MonoBehaviour
{
    public Interruptor[] activators;
    [SerializeField]
    private GameObject rewardForCompletion;
    [SerializeField]
    private Vector3 rewardSpawnOffset;
    public bool rewarded;
    public bool newPuzzle;
    public GameObject healthPotion;
    public Vector3 offset;

    private void Start()
    {
       activators = GetComponentsInChildren<Interruptor>();
    }

   public void CheckForInterruptors()
   {
      int activeCount = 0;
      foreach (Interruptor i in activators)
      {
         if(i.active) 
         {
            activeCount++;
         }
      }
      // With no child switches, 0 equals 0 and the reward is given on the first call.
      if(activeCount == activators.Length && !rewarded) 
      {
         Reward();
      }
   }

   private void Reward() 
   {
      if(newPuzzle) 
        {
            // When newPuzzle is set, the keyReward of a KeyContainer on this object replaces the
            // reward prefab before spawning.
            rewardForCompletion = GetComponent<KeyContainer>().keyReward;
        }
        Instantiate(rewardForCompletion, transform.position + rewardSpawnOffset, Quaternion.identity);
        Instantiate(healthPotion, transform.position + rewardSpawnOffset + offset, Quaternion.identity);
        rewarded = true;
   }
}
