/*
 * Base switch that keeps an active flag and finds the ActivatorCheck above it. Each frame it
 * pushes a fading flash value into its material. Subclasses override Activate and Deactivate to
 * react.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]

public class Interruptor : MonoBehaviour
{
   [Header("Flash Effect")]
   [SerializeField] private float flashDecreaseSpeed = 3f;
   [HideInInspector]
   public bool active;
   [Range(0,1)]
   public float flashAmmount;
      private Material rend;

   protected ActivatorCheck activatorCheck;
   // Start is called before the first frame update
   void Start()
   {
      if(GetComponent<Renderer>().material != null)
      {
         rend = GetComponent<Renderer>().material;
      }
      activatorCheck = GetComponentInParent<ActivatorCheck>();
   }

   protected virtual void Activate() 
   {
      active = true;
      Debug.Log("Interruptor activated");
   }

   protected virtual void Deactivate() 
   {
      active = false;
   }

   void Update() 
   {
      if(rend != null) 
      {
         rend.SetFloat(Shader.PropertyToID("_FlashAmount"), flashAmmount);
      }

      // The flash fades only while the switch is off, at flashDecreaseSpeed per second. From 1 at
      // speed 3 it reaches zero in about a third of a second, and the last step can take it just
      // below zero.
      if(flashAmmount > 0 && !active) 
      {
         flashAmmount -= flashDecreaseSpeed * Time.deltaTime;
      }
   }
}
