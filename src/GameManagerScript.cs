/*
 * Keeps scene-wide state for other scripts: the static gameManager reference set in Awake, the
 * active player, the screen flash objects, a camera shake and pause. Escape toggles the pause menu
 * through UIManager, while SetPause is a separate call that only turns the player's input on or
 * off.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Scene-wide services: the active player, the bosses left, screen flashes and shakes, and pause.
/// </summary>
public class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Item.Use reaches the active character through it.
    /// </summary>
    public static GameManagerScript gameManager;
    /// <summary>
    /// Static and reset in Awake; while it is true, a new shake keeps the current shakeOrigin.
    /// </summary>
    public static bool isShaking;

    public Player activePlayerReference;
    public int remainingBosses = 1;
    public bool isLvl3;
    public GameObject flashScreenEffect;
    public GameObject redFlashScreenEffect;
    /// <summary>
    /// Radius of the random offset applied each frame, in world units.
    /// </summary>
    [SerializeField] private float shakeMagnitude = 0.1f;

    private bool isPaused;
    private Vector3 shakeOrigin;

    void Awake()
    {
        gameManager = this;
        isShaking = false;
    }

    void Start()
    {
        UIManager.instance.Initialize();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isPaused = !isPaused;
            UIManager.instance.ShowPauseMenu(isPaused);
        }
    }

    public void DoFlashScreen()
    {
        // Off then on restarts the effect even if it is still showing.
        flashScreenEffect.SetActive(false);
        flashScreenEffect.SetActive(true);
    }

    public void DoRedFlashScreen()
    {
        redFlashScreenEffect.SetActive(false);
        redFlashScreenEffect.SetActive(true);
    }

    public void DoScreenShake(float _duration)
    {
        // Both calls use the string name, which is what lets StopCoroutine end a shake still
        // running before the new one starts.
        StopCoroutine("ScreenShake");
        StartCoroutine("ScreenShake", _duration);
    }

    private IEnumerator ScreenShake(float _duration)
    {
        // Looks up the rig by the name Level gives it.
        Transform rig = GameObject.Find("Camera Rig").transform;
        // A shake started during another keeps the first one's resting place.
        if (!isShaking)
            shakeOrigin = rig.position;
        isShaking = true;
        // One frame per iteration until elapsed reaches _duration; a duration of 0 runs no frame
        // and only resets the position.
        for (float elapsed = 0; elapsed < _duration; elapsed += Time.deltaTime)
        {
            // Example: with magnitude 0.1 the rig lands anywhere within 0.1 units of shakeOrigin.
            rig.position = shakeOrigin + (Vector3)(Random.insideUnitCircle * shakeMagnitude);
            yield return null;
        }
        rig.position = shakeOrigin;
        isShaking = false;
    }

    public void SetPause(bool _paused)
    {
        // Only switches input on PlayerController; isPaused and the menu are left unchanged.
        activePlayerReference.GetComponent<PlayerController>().receiveInput = !_paused;
    }

    public static void SetCursorState(CursorLockMode _mode)
    {
        Cursor.lockState = _mode;
    }
}
