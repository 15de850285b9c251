using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void AnEnemyTakesDamageOnlyFromASwordAtItsLevelAndDiesAtZero()
    {
        var enemy = Enemy(Vector3.zero, level: 2, health: 25);
        enemy.Dammage(10, 1, null);
        Assert.Equal(25, enemy.Health);
        enemy.Dammage(10, 2, null);
        enemy.Dammage(10, 3, null);
        Assert.Equal(5, enemy.Health);
        Assert.False(enemy.Death);
        enemy.Dammage(10, 2, null);
        Assert.Equal(0, enemy.Health);
        Assert.True(enemy.Death);
    }

    [Fact]
    public void UseHidesTheTreeAndAfterTimerItIsBack()
    {
        var tree = Add<Tree>("Tree", tag: "UsebleObject");
        tree.TreeObject = new GameObject("TreeModel");
        tree._collider = tree.gameObject.AddComponent<BoxCollider>();
        tree.Effect = tree.gameObject.AddComponent<ParticleSystem>();
        tree.Timer = 2f;
        tree.gameObject.SendMessage("Use");
        Assert.False(tree.TreeObject.activeSelf);
        Assert.False(tree._collider.enabled);
        Assert.True(tree.Effect.isPlaying);
        Run(1.9f);
        Assert.False(tree.TreeObject.activeSelf);
        Run(0.2f);
        Assert.True(tree.TreeObject.activeSelf);
        Assert.True(tree._collider.enabled);
    }

    static StoneFallController StoneFall()
    {
        var stone = Add<StoneFall>("Stone", tag: "Stone");
        stone.particles = new[] { stone.gameObject.AddComponent<ParticleSystem>() };
        stone.audioSource = new[] { stone.gameObject.AddComponent<AudioSource>(), stone.gameObject.AddComponent<AudioSource>() };
        var fall = Add<StoneFallController>("StoneFall", new Vector3(100f, 5f, -50f));
        fall._prefab = stone.gameObject;
        fall.Quantity = 3;
        fall.InstantTimer = 0.5f;
        Run(0.02f);
        Press(KeyCode.P);
        return fall;
    }

    static GameObject[] Stones() => GameObject.FindGameObjectsWithTag("Stone").Where(s => s.name == "Stone(Clone)").ToArray();

    [Fact]
    public void PDropsQuantityStonesOneEveryInstantTimerAroundTheController()
    {
        var fall = StoneFall();
        Run(0.1f);
        Assert.Single(Stones());
        Run(0.6f);
        Assert.Equal(2, Stones().Length);
        Run(1.5f);
        Assert.Equal(3, Stones().Length);
        foreach (GameObject stone in Stones())
        {
            Assert.True(Vector3.Distance(stone.transform.position, fall.transform.position) <= 10.001f);
            Assert.Equal(5f, stone.transform.position.y);
        }
    }

    [Fact]
    public void AStonesEventsPlayItsOwnSoundsAndParticlesAndItIsGoneThreeSecondsLater()
    {
        StoneFall();
        Run(0.1f);
        GameObject stone = Stones()[0];
        stone.SendMessage("FallSound");
        stone.SendMessage("AnimationParticles");
        var sounds = stone.GetComponent<StoneFall>().audioSource;
        Assert.All(sounds, s => Assert.True(s.isPlaying && s.pitch >= 0.8f && s.pitch <= 1.2f));
        Assert.True(stone.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(GameObject.Find("Stone").GetComponent<ParticleSystem>().isPlaying);
        Run(2.9f);
        Assert.False(stone == null);
        Run(0.2f);
        Assert.True(stone == null);
    }

    [Fact]
    public void SmokeKeepsItsOffsetAlongTheTargetsOwnAxes()
    {
        var target = new GameObject("Target");
        var smoke = Add<SmokePosition>("Smoke");
        smoke.Target = target;
        smoke.offset = new Vector3(1f, 2f, 3f);
        Run(0.02f);
        Near(new Vector3(1f, 2f, 3f), smoke.transform.position);
        target.transform.position = new Vector3(10f, 0f, 0f);
        target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Run(0.02f);
        Near(new Vector3(13f, 2f, -1f), smoke.transform.position);
    }

    [Fact]
    public void TheDialogTypesLetterByLetterSpaceShowsTheRestThenClosesIt()
    {
        var move = Player();
        var box = new GameObject("DialogBox");
        var image = box.AddComponent<Image>();
        var letters = box.AddComponent<LitterEffect>();
        letters.text = box.AddComponent<Text>();
        letters.infoText = new GameObject("Continue");
        letters.infoText.SetActive(false);
        letters._audio = box.AddComponent<AudioSource>();
        letters.characterMovement = move;
        letters.Invisible = new Color(1f, 1f, 1f, 0f);
        var dialog = box.AddComponent<DialogController>();
        dialog.Speaker = Add<Image>("Speaker");
        dialog.DefaultSprite = new Sprite();
        dialog.Speaker.sprite = new Sprite();
        Run(0.02f);

        box.SendMessage("SetText", "Hello");
        Assert.Equal("H", letters.text.text);
        Assert.True(letters._audio.isPlaying);
        Assert.True(move.DialogWindowOpen);
        Run(0.1f);
        Assert.Equal("He", letters.text.text);
        Press(KeyCode.Space);
        Assert.Equal("Hello", letters.text.text);
        Run(0.12f);
        Assert.True(letters.infoText.activeSelf);

        Press(KeyCode.Space);
        Assert.Equal("", letters.text.text);
        Assert.Equal(letters.Invisible, image.color);
        Assert.False(move.DialogWindowOpen);
        Assert.Same(dialog.DefaultSprite, dialog.Speaker.sprite);
    }
}
