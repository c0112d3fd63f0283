using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One engine world: each test starts it over, builds what it needs the way the scene and its
/// prefabs would, holds keys and steps frames of 1/60 s.
/// </summary>
public abstract class GameTest
{
    protected const float Frame = 1f / 60f;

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
            Engine.Step(Frame);
        }
    }

    protected static void Hold(float seconds, params KeyCode[] keys)
    {
        Input.Hold(keys);
        Step(seconds);
    }

    /// <summary>
    /// Loads the stage with the player standing at x on the first section's ground.
    /// </summary>
    protected static PlayerControl Play(int character = 0, float x = -4)
    {
        TempData.SetCheckPoint(0, x, 0);
        TempData.SetCharacterID(character);
        StageScene.Load();
        Step(1.1f);
        return Stage.levelManager.player.GetComponent<PlayerControl>();
    }

    protected static T Enemy<T>(float x, float y = 0, int health = 40) where T : AI, new() => StageScene.Enemy<T>(typeof(T).Name, null, x, y, health);

    protected static GameObject Point(float x, float y = 0) => StageScene.Node("Point", null, x, y);

    protected static Transform[] Points(params float[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => Point(xy[2 * i], xy[2 * i + 1]).transform).ToArray();

    // The directions, in whole degrees, of the bullets that the action fires.
    protected static int[] Fired(Action shoot)
    {
        var before = UnityEngine.Object.FindObjectsOfType<Destroyer>();
        shoot();
        return UnityEngine.Object.FindObjectsOfType<Destroyer>().Except(before).Select(d => d.GetComponent<Rigidbody2D>().velocity)
            .Select(v => (int)Math.Round(Math.Atan2(Math.Round(v.y, 3) + 0.0, v.x) * 180 / Math.PI)).OrderBy(a => a).ToArray();
    }

    protected static System.Collections.Generic.List<string> Triggers(Component c) => c.GetComponent<Animator>().triggers;

    // The AI's animator enters its decision state.
    protected static void Decide(AI ai) => new AIAutoDecision().OnStateEnter(ai.GetComponent<Animator>(), default, 0);
}
