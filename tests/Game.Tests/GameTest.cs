using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One engine world: each test starts it over, builds what it needs the way the scene and its
/// prefabs would, and steps frames of 1/60 s.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests");
    }

    protected static StageScene Stage => StageScene.Current;

    protected static void Step(float seconds)
    {
        for (int i = 0; i < Mathf.Round(seconds * 60); i++)
        {
            Engine.Step(1f / 60f);
        }
    }
}
