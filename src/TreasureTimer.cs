using UnityEngine;

/// <summary>
/// The countdown shown over a gold chest.
/// </summary>
public class TreasureTimer : MonoBehaviour
{
    public Canvas treasureTimerCanvas;
}
