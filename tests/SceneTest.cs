using System;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene with nothing saved, and builds what it needs from the
// example's scene.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Clear();
        PlayerPrefs.DeleteAll();
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Host.Frame(0.02f);
    }

    protected static void Press(params KeyCode[] keys)
    {
        Input.Press(keys);
        Host.Frame(0.02f);
    }

    // The player from the example's scene, wired, started and standing on the ground.
    protected static Movement Player(Action<Movement> wire = null)
    {
        Movement move = Scene.Player();
        wire?.Invoke(move);
        Run(0.1f);
        return move;
    }

    protected static void Near(float expected, float actual, float tolerance = 0.05f) =>
        Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) <= 0.01f, $"expected {expected}, got {actual}");
}
