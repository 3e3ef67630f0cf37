using UnityEngine;

/// <summary>
/// The level 3 figure whose animations follow the boss fight.
/// </summary>
public class AlthanosController : MonoBehaviour
{
    public static AlthanosController instance;

    public enum AnimState
    {
        Defeat,
    }

    void Awake()
    {
        instance = this;
    }

    public void Animate(AnimState _state)
    {
        GetComponent<Animator>().Play(_state.ToString());
    }
}
