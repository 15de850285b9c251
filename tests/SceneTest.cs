using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene with nothing saved, and builds what it needs as the
// inspector would wire it.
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

    protected static T Add<T>(string name, Vector3 position = default, string tag = "Untagged") where T : Component, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    // Camera, camera holder and the player with its controller, sword, health and prompts.
    protected static Movement Player(Action<Movement> wire = null)
    {
        Add<Camera>("Main Camera", tag: "MainCamera");
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        var move = player.AddComponent<Movement>();
        move.CameraHolder = new GameObject("CameraHolder").transform;
        move.JumpCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, -1f));
        move.DammageTriggerSize = new[] { Vector3.one, Vector3.one, Vector3.one, Vector3.one };
        move.TimeForCombo = 0.5f;
        var sword = player.AddComponent<SwordController>();
        sword.SwordInHand = true;
        sword.SwordLevel = 1;
        sword.Dammage = 10;
        var health = player.AddComponent<CharacterHealth>();
        health.MaxHealth = health.CurrentHealth = 100;
        var check = player.AddComponent<CheckInteractObject>();
        check.KeyInfo = new GameObject("KeyInfo").AddComponent<RectTransform>();
        check.RequiredLevelInfo = new GameObject("RequiredLevelInfo");
        check.RequiredLevel = check.RequiredLevelInfo.AddComponent<Text>();
        check.EnemyRequiredInfo = new GameObject("EnemyRequiredInfo");
        check.EnemyRequiredLevel = check.EnemyRequiredInfo.AddComponent<Text>();
        wire?.Invoke(move);
        Run(0.1f);
        return move;
    }

    protected static EnemyHealth Enemy(Vector3 position, int level = 1, int health = 30)
    {
        var enemy = Add<EnemyHealth>("Enemy", position, "Enemy");
        enemy.gameObject.AddComponent<BoxCollider>();
        enemy.EnemyLevel = level;
        enemy.Health = health;
        return enemy;
    }

    protected static void Near(float expected, float actual, float tolerance = 0.05f) =>
        Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) <= 0.01f, $"expected {expected}, got {actual}");
}
