using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
    [Fact]
    public void CompletingLevel1MarksItPassedAndKeepsTheGoldInTheSaveFile()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid());
        SelectionManager.currentData = null;

        SaveLoadManager.CompleteLevel1(1000);

        Assert.True(SelectionManager.currentData.lvl1Passed);
        Assert.Equal(1000, SelectionManager.currentData.goldSaved);
        SaveData loaded = SaveLoadManager.Load();
        Assert.True(loaded.lvl1Passed);
        Assert.Equal(1000, loaded.goldSaved);
    }
}
