using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts its own scene with the example's Level; the engine's state is static, so tests
/// never run in parallel.
/// </summary>
public abstract class Play
{
    protected readonly Level level;

    protected Play()
    {
        Time.timeScale = 1;
        Input.mousePosition = Vector3.zero;
        UnityEngine.Random.InitState(7);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
        SelectionManager.currentData = null;
        level = new Level();
    }

    protected static void Steps(int _count) => Level.Steps(_count);

    protected static void Hold(KeyCode _key, int _steps)
    {
        Input.Press(_key);
        Steps(_steps);
        Input.Release(_key);
    }
}
