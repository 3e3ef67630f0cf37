using TMPro;
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    static string HudText(string _name) => GameObject.Find(_name).GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void LevelUpStopsAtTheSetsCountAndTheHudLevelFollows()
    {
        Steps(1);
        level.Holdings.LevelUp();
        Assert.Equal(2, level.Holdings.playerLevel);
        Assert.Equal("2", HudText("Level"));

        level.Holdings.LevelUp();
        Assert.Equal(2, level.Holdings.playerLevel);
        Assert.Equal("2", HudText("Level"));
    }
}
