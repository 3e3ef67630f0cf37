/*
 * Switch that must be hit by a projectile in a set order, tracked by a static step counter shared
 * by every instance. A hit whose interruptorOrder matches the counter activates the switch and
 * advances the counter. Any other hit deactivates each switch of its ActivatorCheck, which resets
 * the counter to 0. When justABooleanForPuzzle is set, it also drives each Trampiso child of trap
 * through UpStop and then DownStop.
 */
using UnityEngine;

public class OrderInterruptor : Interruptor
{
   [SerializeField]
   private int interruptorOrder;
   [SerializeField]
   private bool justABooleanForPuzzle;
   [SerializeField]
   private GameObject trap;

   public ActivatorCheck targetActivatorCheck;
   protected static int orderInterruptorIndex = 0;
   void OnTriggerEnter2D(Collider2D col)
   {
      if (col.CompareTag("projectile") && !targetActivatorCheck.rewarded)
      {
         if (interruptorOrder == orderInterruptorIndex)
         {
            Activate();
            orderInterruptorIndex += 1;
         }
         else
         {
            foreach (OrderInterruptor originator in activatorCheck.activators)
            {
               // Turning every switch off restarts the order at 0.
               originator.Deactivate();
               if (justABooleanForPuzzle)
               {
                  for(int i = 0; i < trap.transform.childCount; i++) 
                  {
                     trap.transform.GetChild(i).GetComponent<Trampiso>().Activator(Trampiso.phase.UpStop);
                     trap.transform.GetChild(i).GetComponent<Trampiso>().Activator(Trampiso.phase.DownStop);
                  }
               }
            }
         }
      }
   }
   protected override void Activate() 
   {
      base.Activate();
      flashAmmount = 1;
      GetComponent<Animator>().SetBool("activate", true);
      // Checking after each activation lets the last correct hit trigger the reward.
      activatorCheck.CheckForInterruptors();
}

   protected override void Deactivate() 
   {
      base.Deactivate();
      GetComponent<Animator>().SetBool("activate", false);
      // Any deactivation resets the shared counter, so the next expected hit is order 0.
      orderInterruptorIndex = 0;
   }
}
