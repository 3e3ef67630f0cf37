/*
 * Play tests for movement and waves. Holding D must move Thala further in a later span than in an
 * earlier one, and W must lift her. Killing the only first-wave knight must bring wave 2.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void HeldKeysMoveThalaFasterAsTheCurveRises()
    {
        Steps(1);
        Input.Press(KeyCode.D);
        Steps(11);
        float first = level.thala.transform.position.x;
        Steps(10);
        float second = level.thala.transform.position.x - first;
        Input.Release(KeyCode.D);
        Hold(KeyCode.W, 11);

        Assert.True(first > 0.1f);
        // The second ten-step distance must beat the first by more than ten percent, e.g. a first
        // of 0.5 needs a second above 0.55.
        Assert.True(second > first * 1.1f);
        Assert.True(level.thala.transform.position.y > 0.1f);
    }

    [Fact]
    public void KillingTheFirstWaveBringsTheSecond()
    {
        GameObject knight = Level.Knight(level.prefabs, 0, 0);
        // There is one spawn point at (9, 7). The first wave list holds one knight and the second
        // holds two, which the final count of two living enemies relies on.
        level.Spawner(new[] { new Vector2(9, 7) }, new List<GameObject> { knight }, new List<GameObject> { knight, knight });
        Steps(1);
        GameObject first = GameObject.FindGameObjectWithTag("Enemy");
        Assert.Equal("Wave 1", level.waveText.text);
        Assert.Equal(9f, first.transform.position.x);

        first.GetComponent<Actor>().TakeDamage(Vector3.zero, 100, "test");

        Assert.Equal("Wave 2", level.waveText.text);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Count(e => e.GetComponent<Actor>().health > 0));
    }
}
