using System.IO;
using UnityEngine;

/// <summary>
/// Writes the progress as JSON in the persistent data folder and reads it back.
/// </summary>
public static class SaveLoadManager
{
    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    public static void CompleteLevel1(int _gold)
    {
        SelectionManager.currentData.lvl1Passed = true;
        Save(_gold);
    }

    public static void CompleteLevel2(int _gold)
    {
        SelectionManager.currentData.lvl2Passed = true;
        Save(_gold);
    }

    public static void CompleteLevel3(int _gold)
    {
        SelectionManager.currentData.lvl3Passed = true;
        Save(_gold);
    }

    /// <summary>
    /// New data when nothing was saved yet.
    /// </summary>
    public static SaveData Load()
    {
        if (!File.Exists(SavePath))
            return new SaveData();
        return JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
    }

    private static void Save(int _gold)
    {
        SelectionManager.currentData.goldSaved += _gold;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonUtility.ToJson(SelectionManager.currentData));
    }
}
