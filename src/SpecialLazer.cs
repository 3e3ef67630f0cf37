/*
 * Drives a beam that grows from this object, draws it with a LineRenderer and damages what it
 * touches. A player beam records enemies, bosses and destructible objects that enter its capsule
 * trigger and damages them every tickDuration. Stay and exit events pause and resume the capsule's
 * growth. A hostile beam instead damages the player once on entry, with a screen flash and shake.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialLazer : MonoBehaviour
{
   public bool comesFromPlayer = true;
   public float range = 5;
   public int damage = 10;
   [SerializeField]
   private bool canControl = true;

   public Vector3 lazerDirection;
   [SerializeField]
   private bool instantDmgOnTouch;
   [SerializeField]
   private float incrementLazerSpeed = 10f;
   [SerializeField]
   private float tickDuration = 0.25f;
   [SerializeField]
   private float collisionWidth = 0.5f;

   private LineRenderer lineR;
   private Transform destPosition;
   private CapsuleCollider2D capsule;
   private Vector3 worldMousePos;
   private float ySize = 0;
   private bool recordedDirection = false;
   private bool increaseColliderSize = true;
   private float timer;

   List<Actor> actors = new List<Actor>();

   void Awake()
   {
      capsule = GetComponent<CapsuleCollider2D>();
      lineR = GetComponent<LineRenderer>();
      lineR.SetPosition(0, transform.position);
      lineR.SetPosition(1, transform.position);
   }

   void OnEnable() 
   {
      ySize = 0;
      // Starting the timer past tickDuration makes the first Update deal a tick at once.
      timer = tickDuration + 0.1f;
      lineR.SetPosition(0, transform.position);
      lineR.SetPosition(1, transform.position);
      recordedDirection = false;
   }
   void Update()
   {
      lineR.SetPosition(0, transform.position);

      if(increaseColliderSize && ySize < range) 
      {
         // The trigger lengthens by incrementLazerSpeed per second until it reaches range. For
         // example, at 10 per second it reaches 5 in 0.5 s.
         ySize += incrementLazerSpeed * Time.deltaTime;
      }

      capsule.size = new Vector2(collisionWidth, ySize);
      // Shifting by half the length puts the capsule between the origin and ySize along local y,
      // instead of centring it.
      capsule.offset = new Vector2(0, ySize/2);

      worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      // Using the character's depth keeps the aim direction in the 2D plane.
      worldMousePos.z = GameManagerScript.gameManager.activePlayerReference.currentCharacter.transform.position.z;

      // With canControl the beam follows the mouse each frame. Otherwise the first direction is
      // kept until OnEnable clears recordedDirection.
      if(canControl) 
      {
         lazerDirection = (worldMousePos - GameManagerScript.gameManager.activePlayerReference.currentCharacter.transform.position).normalized;
      }
      else if(!recordedDirection) 
      {
         lazerDirection = (worldMousePos - GameManagerScript.gameManager.activePlayerReference.currentCharacter.transform.position).normalized;
         recordedDirection = true;
      }

      // This runs after the mouse branches, so a hostile beam always aims at the player character
      // instead.
      if(!comesFromPlayer) 
      {
         lazerDirection = (GameManagerScript.gameManager.activePlayerReference.currentCharacter.transform.position - transform.position).normalized;
         recordedDirection = true;
      }

      // Every recorded actor takes the beam's damage, with the flash, once per tickDuration.
      timer += Time.deltaTime;
      if(timer >= tickDuration) 
      {
         timer = 0;
         foreach(Actor actor in actors) 
         {
            actor.TakeDamage(transform.position, damage, name, 0f);
            actor.DoFlashEffect();
         }
      }

      // The ray only decides where the line ends; damage comes from the trigger list. The line
      // stops at the hit point only for Collision or DestructibleObj colliders.
      RaycastHit2D hit = Physics2D.Raycast(transform.position, lazerDirection, range);
      Debug.DrawRay(transform.position, lazerDirection * range);
      if (hit.collider != null)
      {
         if (hit.collider.CompareTag("Collision") || hit.collider.CompareTag("DestructibleObj"))
         {
            Debug.Log("Hit has collider" + hit.transform.name);
            lineR.SetPosition(1, hit.point);
         }
         else
         {
            lineR.SetPosition(1, transform.position + (lazerDirection * range));
         }
      }
      else
      {
         Debug.Log("Hit doesnt have collider");
         lineR.SetPosition(1, transform.position + (lazerDirection * range));
      }
   }

   private void OnTriggerEnter2D(Collider2D _other)
   {
      if(!comesFromPlayer) 
      {
         if(_other.CompareTag("Player")) 
         {
            _other.GetComponent<PlayerBehaviour>().TakeDamage(transform.position, damage, name, 0f);
            GameManagerScript.gameManager.flashScreenEffect.SetActive(false);
            GameManagerScript.gameManager.flashScreenEffect.SetActive(true);
            GameManagerScript.gameManager.DoScreenShake(0.3f);
         }
      }

      if(comesFromPlayer) 
      {
         if(_other.CompareTag("Enemy") || _other.CompareTag("DestructibleObj") || _other.CompareTag("EnemyBoss"))
         {
            actors.Add(_other.GetComponent<Actor>());
            // Recorded actors are hit on each tick until they leave, and instantDmgOnTouch adds
            // one immediate hit.
            if(instantDmgOnTouch) 
            {
               _other.GetComponent<Actor>().TakeDamage(transform.position, damage, name, 0f);
               _other.GetComponent<Actor>().DoFlashEffect();
            }
         }
      }
   }

   private void OnTriggerStay2D(Collider2D _other)
   {
      if(comesFromPlayer) 
      {
         // Growth pauses while a player beam overlaps a boss, destructible object or non-trigger
         // Collision collider. It resumes on their exit.
         if(_other.CompareTag("DestructibleObj") || _other.CompareTag("EnemyBoss")) 
         {
            increaseColliderSize = false;
         }
         else if(_other.CompareTag("Collision")) 
         {
            if(!_other.isTrigger) 
            {
               increaseColliderSize = false;
            }
         }
      }
   }

   private void OnTriggerExit2D(Collider2D _other)
   {
      if(_other.CompareTag("Collision")) 
      {
         increaseColliderSize = true;
      }

      if(_other.CompareTag("Enemy")) 
      {
         actors.Remove(_other.GetComponent<Actor>());
      }

      if(_other.CompareTag("EnemyBoss")) 
      {
         actors.Remove(_other.GetComponent<Actor>());
      }

      if(_other.CompareTag("DestructibleObj")) 
      {
         increaseColliderSize = true;
         actors.Remove(_other.GetComponent<Actor>());
      }
   }

   void OnDisable() 
   {
      // Clearing the pause here lets a re-enabled beam grow again from zero.
      increaseColliderSize = true;
   }
}
