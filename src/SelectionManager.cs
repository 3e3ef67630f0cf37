using UnityEngine;

/// <summary>
/// Remembers the last level played and the saved progress across scenes.
/// </summary>
public class SelectionManager : MonoBehaviour
{
    public static int lastScenePlayed;

    private static SaveData loadedData;
    /// <summary>
    /// Loaded from the save file when first read.
    /// </summary>
    public static SaveData currentData
    {
        get
        {
            if (loadedData == null)
                loadedData = SaveLoadManager.Load();
            return loadedData;
        }
        set
        {
            loadedData = value;
        }
    }
}
