/*
 * Checks that CompleteLevel1 stores the pass flag and gold in the current data and in what Load
 * returns. Parallel test runs are switched off for the assembly.
 */
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests : Play
{
    [Fact]
    public void CompletingLevel1MarksItPassedAndKeepsTheGoldInTheSaveFileAndOnTheHud()
    {
        Steps(1);
        SaveLoadManager.CompleteLevel1(1000);

        Assert.True(SelectionManager.currentData.lvl1Passed);
        Assert.Equal(1000, SelectionManager.currentData.goldSaved);
        SaveData loaded = SaveLoadManager.Load();
        Assert.True(loaded.lvl1Passed);
        Assert.Equal(1000, loaded.goldSaved);
        // The money changes by five after completion, yet the Treasure text must still read the
        // saved 1000.
        level.Holdings.money += 5;
        Assert.Equal("1000", GameObject.Find("Treasure").GetComponent<TextMeshProUGUI>().text);
    }
}
