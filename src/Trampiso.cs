using UnityEngine;

/// <summary>
/// Floor trap piece; each phase is a trigger of its Animator.
/// </summary>
public class Trampiso : MonoBehaviour
{
    public enum phase
    {
        UpStop,
        DownStop,
    }

    public void Activator(phase _phase)
    {
        GetComponent<Animator>().SetTrigger(_phase.ToString());
    }
}
