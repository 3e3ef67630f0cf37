using UnityEngine;

/// <summary>
/// The key that a puzzle gives instead of its own reward.
/// </summary>
public class KeyContainer : MonoBehaviour
{
    public GameObject keyReward;
}
