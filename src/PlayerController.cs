using UnityEngine;

/// <summary>
/// Reads the player's keys and mouse: the move direction, the aim orb and the attack and item
/// buttons. Nothing is read while receiveInput is off or the controller is disabled.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public bool receiveInput = true;
    [HideInInspector] public Vector2 playerDir;
    [HideInInspector] public float accelerationTimer;
    [HideInInspector] public GameObject aimOrb;
    [HideInInspector] public Vector2 orbDirection;
    [SerializeField] private float orbDistance = 0.5f;

    private Player player;

    void Awake()
    {
        player = GetComponent<Player>();
    }

    void Update()
    {
        playerDir = Vector2.zero;
        if (ReadsInput())
        {
            if (Input.GetKey(KeyCode.W)) playerDir.y += 1;
            if (Input.GetKey(KeyCode.S)) playerDir.y -= 1;
            if (Input.GetKey(KeyCode.D)) playerDir.x += 1;
            if (Input.GetKey(KeyCode.A)) playerDir.x -= 1;
            playerDir = playerDir.normalized;
        }
        // Grows to 1 while moving and drops to 0 when still; PlayerBehaviour samples its curve there.
        accelerationTimer = playerDir.magnitude > 0 ? Mathf.Min(accelerationTimer + Time.deltaTime, 1) : 0;

        Transform character = player.currentCharacter.transform;
        orbDirection = ((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)character.position).normalized;
        aimOrb = character.Find("Aim").GetChild(0).gameObject;
        aimOrb.transform.position = character.position + (Vector3)(orbDirection * orbDistance);
    }

    public void ChangeOrbDistance(float _distance)
    {
        orbDistance = _distance;
    }

    private bool ReadsInput()
    {
        return receiveInput && enabled;
    }

    public bool AttackPressed()
    {
        return ReadsInput() && Input.GetMouseButton(0);
    }

    public bool SpecialPressed()
    {
        return ReadsInput() && Input.GetMouseButtonDown(1);
    }

    public bool MeleePressed()
    {
        return ReadsInput() && Input.GetKeyDown(KeyCode.Space);
    }

    public bool LeftItemButtonPressed()
    {
        return ReadsInput() && Input.GetKeyDown(KeyCode.Q);
    }

    public bool RightItemButtonPressed()
    {
        return ReadsInput() && Input.GetKeyDown(KeyCode.R);
    }
}
