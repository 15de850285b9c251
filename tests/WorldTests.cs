/*
 * Checks pieces of the world scene one at a time: enemy damage by sword level, a tree that hides
 * and returns, a stone fall, smoke that follows a target, and a typed dialog. Each test builds
 * only what it needs through Scene and triggers behaviour in one of three ways. It sends messages,
 * as animation events would, presses keys, or calls methods directly. Time then advances in 0.02 s
 * frames, and the test checks the timing boundaries.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void AnEnemyTakesDamageOnlyFromASwordAtItsLevelAndDiesAtZero()
    {
        var enemy = Scene.Enemy(Vector3.zero, 2, 25);
        // A level 1 sword does nothing to a level 2 enemy, while levels 2 and 3 both hit: 25 - 10
        // - 10 = 5.
        enemy.Dammage(10, 1, null);
        Assert.Equal(25, enemy.Health);
        enemy.Dammage(10, 2, null);
        enemy.Dammage(10, 3, null);
        Assert.Equal(5, enemy.Health);
        Assert.False(enemy.Death);
        // A 10 hit on 5 health leaves 0, not -5, and sets Death.
        enemy.Dammage(10, 2, null);
        Assert.Equal(0, enemy.Health);
        Assert.True(enemy.Death);
    }

    [Fact]
    public void UseHidesTheTreeAndAfterTimerItIsBack()
    {
        var tree = Scene.Tree(Vector3.zero);
        tree.gameObject.SendMessage("Use");
        Assert.False(tree.TreeObject.activeSelf);
        Assert.False(tree._collider.enabled);
        Assert.True(tree.Effect.isPlaying);
        // At 4.9 s the tree is still hidden and by 5.1 s it is back, so the timer ends between the
        // two.
        Run(4.9f);
        Assert.False(tree.TreeObject.activeSelf);
        Run(0.2f);
        Assert.True(tree.TreeObject.activeSelf);
        Assert.True(tree._collider.enabled);
    }

    static StoneFallController StoneFall()
    {
        // The controller sits at y = 5, so the stones must spawn at that height. One frame starts
        // the controller before P begins the fall.
        var fall = Scene.StoneFall(new Vector3(100f, 5f, -50f));
        fall.Quantity = 3;
        Run(0.02f);
        Press(KeyCode.P);
        return fall;
    }

    /// <summary>
    /// The name filter keeps the scene's original "Stone" template out of the count and keeps only
    /// the clones.
    /// </summary>
    static GameObject[] Stones() => GameObject.FindGameObjectsWithTag("Stone").Where(s => s.name == "Stone(Clone)").ToArray();

    [Fact]
    public void PDropsQuantityStonesOneEveryInstantTimerAroundTheController()
    {
        var fall = StoneFall();
        Run(0.1f);
        // One stone appears within 0.1 s, a second by 0.7 s and the third by 2.2 s; with Quantity
        // 3 the fall stops there.
        Assert.Single(Stones());
        Run(0.6f);
        Assert.Equal(2, Stones().Length);
        Run(1.5f);
        Assert.Equal(3, Stones().Length);
        foreach (GameObject stone in Stones())
        {
            // The y values are equal, so this bounds the horizontal spread to a radius of 10.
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
        // Every one of the stone's sources must be playing, each with a pitch between 0.8 and 1.2.
        Assert.All(sounds, s => Assert.True(s.isPlaying && s.pitch >= 0.8f && s.pitch <= 1.2f));
        Assert.True(stone.GetComponent<ParticleSystem>().isPlaying);
        // The template's particle system must stay idle; only the clone's own system plays.
        Assert.False(GameObject.Find("Stone").GetComponent<ParticleSystem>().isPlaying);
        Run(2.9f);
        // The stone still exists 2.9 s after its events and is destroyed within the next 0.2 s.
        Assert.False(stone == null);
        Run(0.2f);
        Assert.True(stone == null);
    }

    [Fact]
    public void SmokeKeepsItsOffsetAlongTheTargetsOwnAxes()
    {
        var target = new GameObject("Target");
        var smoke = Scene.Object<SmokePosition>("Smoke");
        smoke.Target = target;
        smoke.offset = new Vector3(1f, 2f, 3f);
        Run(0.02f);
        Near(new Vector3(1f, 2f, 3f), smoke.transform.position);
        target.transform.position = new Vector3(10f, 0f, 0f);
        // A 90 degree yaw maps the local offset (1, 2, 3) to (3, 2, -1). Added to (10, 0, 0) this
        // gives (13, 2, -1).
        target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Run(0.02f);
        Near(new Vector3(13f, 2f, -1f), smoke.transform.position);
    }

    [Fact]
    public void TheDialogTypesLetterByLetterSpaceShowsTheRestThenClosesIt()
    {
        var move = Player();
        var letters = Scene.DialogBox(move);
        var dialog = letters.GetComponent<DialogController>();
        // Any non-default sprite will do here; it makes the reset to DefaultSprite visible at the
        // end.
        dialog.Speaker.sprite = new Sprite();
        Run(0.02f);

        // The first letter shows within the same call, the voice plays and player movement is
        // flagged as blocked. Five more frames bring only one more letter.
        letters.gameObject.SendMessage("SetText", "Hello");
        Assert.Equal("H", letters.text.text);
        Assert.True(letters._audio.isPlaying);
        Assert.True(move.DialogWindowOpen);
        Run(0.1f);
        Assert.Equal("He", letters.text.text);
        // Space while typing shows the whole text at once, and the hint appears 0.12 s later.
        Press(KeyCode.Space);
        Assert.Equal("Hello", letters.text.text);
        Run(0.12f);
        Assert.True(letters.infoText.activeSelf);

        // A second Space closes the box. It empties the text, sets the Image to the Invisible
        // colour, frees the player and restores the default speaker sprite.
        Press(KeyCode.Space);
        Assert.Equal("", letters.text.text);
        Assert.Equal(letters.Invisible, letters.GetComponent<Image>().color);
        Assert.False(move.DialogWindowOpen);
        Assert.Same(dialog.DefaultSprite, dialog.Speaker.sprite);
    }
}
