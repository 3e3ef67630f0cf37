/*
 * Moves the camera toward a target object in FixedUpdate. It snaps onto the target at start and on
 * each enable, but only while the game manager holds an active player reference. Each step covers
 * a fraction of the remaining distance, so the camera slows as it closes in. It stays put while
 * the game manager reports a screen shake.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
   public GameObject target;
   [SerializeField]
   private float interpSpeed = 5f;
   [SerializeField]
   private Vector3 offset;
   
   private float interpVelocity;
   private Vector3 newPos;

   private void Start()
   {
      StartUpSet();   
   }

   private void OnEnable() 
   {
      StartUpSet();
      GameManagerScript.gameManager.DoScreenShake(0.1f);
   }

   void StartUpSet() 
   {
      if(GameManagerScript.gameManager.activePlayerReference != null) 
      {
         newPos = transform.position;
         // The snap ignores offset and puts the camera at z -10.
         transform.position = target.transform.position + new Vector3(0f,0f,-10);
      }
   }

   void FixedUpdate()
   {
      if(target && target.activeSelf)
      {
         Vector3 posNoZ = transform.position;
         posNoZ.z = target.transform.position.z;

         Vector3 targetDirection = (target.transform.position - posNoZ);
         // Speed grows with distance, so a step is distance × interpSpeed × deltaTime. For
         // example, 2 units at speed 5 with a 0.02 s step moves 0.2 units.
         interpVelocity = targetDirection.magnitude * interpSpeed;

         newPos = (transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime));

         if(GameManagerScript.isShaking == false)
         {
            transform.position = Vector3.Lerp(transform.position, newPos + offset, 0.25f);
            float posX =(float) System.Math.Round(transform.position.x, 2);
            float posY = (float) System.Math.Round(transform.position.y,2);
            transform.position = new Vector3(posX, posY, transform.position.z);
         }
      }
   }

   public void SetTarget(GameObject _newTarget) 
   {
      target = _newTarget;
   }
}
