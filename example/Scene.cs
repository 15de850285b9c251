/*
 * Builds the demo scene in code, as an editor scene would hold it. Each helper makes a named,
 * tagged and positioned object, adds the components a script needs and fills their public fields.
 * Build calls Menu first and then creates the player. It passes the player to the Smoke object and
 * to the dialog box, and places an enemy, a heart, spikes, a tree, a lock machine and a stone-fall
 * controller at fixed spots. Most helpers return the main component, so a caller can set more
 * fields or wire references to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The scene as the editor would have it: the scripts' objects with their fields wired.
public static class Scene
{
    /// <summary>
    /// Position defaults to the origin and the tag to "Untagged".
    /// </summary>
    public static GameObject Object(string name, Vector3 position = default, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Returns the added component, not the object, so callers reach the object through its
    /// gameObject.
    /// </summary>
    public static T Object<T>(string name, Vector3 position = default, string tag = "Untagged") where T : Component, new() =>
        Object(name, position, tag).AddComponent<T>();

    public static void Build()
    {
        Menu();
        Movement player = Player();
        // With the player's sword at level 1 and damage 10, EnemyHealth.Dammage takes this enemy's
        // 30 health to 20, then 10, then 0, which sets Death.
        Enemy(new Vector3(0f, 0f, 4f), 1, 30);
        Heart(new Vector3(-2f, 0f, 0f));
        Spikes(new Vector3(2f, 0f, 0f));
        Tree(new Vector3(6f, 0f, -6f));
        // Inside Scene the simple name LockMachine means the method below, so global:: is needed
        // to reach the LockMachine type and its Tupe enum.
        LockMachine(new Vector3(0f, 0f, -2f), global::LockMachine.Tupe.horizontal);
        StoneFall(new Vector3(0f, 0f, 20f));
        var smoke = Object<SmokePosition>("Smoke");
        smoke.Target = player.gameObject;
        smoke.offset = new Vector3(0f, 1f, -1f);
        DialogBox(player);
    }

    // Built before the player, so that its instances exist when Movement starts.
    public static Settings Menu()
    {
        var menu = Object("Menu");
        var window = menu.AddComponent<SettingWindow>();
        // One window, hidden from the start, agrees with SettingWindow's currentWindow of -1
        // meaning closed, so the first Escape shows it and frees the cursor.
        window.Windows = new[] { Object("Window") };
        window.Windows[0].SetActive(false);
        var settings = menu.AddComponent<Settings>();
        // Pages and their button names are given in the same order, three of each.
        settings.Windows = new[] { Object("ScreenPage"), Object("SoundPage"), Object("MousePage") };
        settings.NameButtons = new[] { "Screen", "Sound", "Mouse" };
        settings.ButtonText = new[] { Object<Text>("LeftButton"), Object<Text>("RightButton") };
        settings.ResolutionsDroper = Object<Dropdown>("Resolution");
        settings.QualityDroper = Object<Dropdown>("Quality");
        // Six quality names give the dropdown indices 0 to 5.
        settings.QualityDroper.AddOptions(new List<string> { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
        settings.FullscreenToggle = Object<Toggle>("Fullscreen");
        // These listeners stand in for events wired in the inspector, binding the two dropdowns
        // and the toggle to Settings.
        settings.ResolutionsDroper.onValueChanged.AddListener(settings.SetReslution);
        settings.QualityDroper.onValueChanged.AddListener(settings.SetQuality);
        settings.FullscreenToggle.onValueChanged.AddListener(settings.SetFullscreen);
        settings.MainMixer = new AudioMixer { name = "MainMixer" };
        settings.MainValue = Volume("MainVolume");
        settings.MusicValue = Volume("MusicVolume");
        settings.EffectValue = Volume("EffectVolume");
        settings.VoiceValue = Volume("VoiceVolume");
        settings.MainMouseForce = Object<Slider>("MouseSpeed");
        settings.FocusMouseForce = Object<Slider>("FocusSpeed");
        return settings;
    }

    static Slider Volume(string name)
    {
        var slider = Object<Slider>(name);
        slider.minValue = 0.0001f;
        slider.value = 1f;
        return slider;
    }

    public static Movement Player()
    {
        // The MainCamera tag is how the stub's Camera.main finds this camera.
        Object<Camera>("Main Camera", tag: "MainCamera");
        var player = Object("Player", tag: "Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        var move = player.AddComponent<Movement>();
        move.CameraHolder = Object("CameraHolder").transform;
        // The curve runs from 1 at time 0 to -1 at time 1, so with the stub's linear curve
        // Evaluate(0.25) gives 0.5 and Evaluate(0.5) gives 0.
        move.JumpCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, -1f));
        move.DammageTriggerSize = new[] { Vector3.one, Vector3.one, Vector3.one, Vector3.one };
        move.TimeForCombo = 0.5f;
        var sword = player.AddComponent<SwordController>();
        sword.SwordInHand = true;
        sword.SwordLevel = 1;
        sword.Dammage = 10;
        var health = player.AddComponent<CharacterHealth>();
        // The chained assignment starts health full, at 100.
        health.MaxHealth = health.CurrentHealth = 100;
        var check = player.AddComponent<CheckInteractObject>();
        check.KeyInfo = Object<RectTransform>("KeyInfo");
        check.RequiredLevelInfo = Object("RequiredLevelInfo");
        check.RequiredLevel = check.RequiredLevelInfo.AddComponent<Text>();
        check.EnemyRequiredInfo = Object("EnemyRequiredInfo");
        check.EnemyRequiredLevel = check.EnemyRequiredInfo.AddComponent<Text>();
        return move;
    }

    public static EnemyHealth Enemy(Vector3 position, int level, int health)
    {
        var enemy = Object<EnemyHealth>("Enemy", position, "Enemy");
        enemy.gameObject.AddComponent<BoxCollider>();
        enemy.EnemyLevel = level;
        enemy.Health = health;
        return enemy;
    }

    /// <summary>
    /// The trigger flag matters because the host sends OnTriggerEnter only for overlapping pairs
    /// where at least one collider is a trigger.
    /// </summary>
    static T Trigger<T>(string name, Vector3 position, string tag = "Untagged") where T : Component, new()
    {
        var item = Object<T>(name, position, tag);
        item.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return item;
    }

    public static HealthElement Heart(Vector3 position)
    {
        var heart = Trigger<HealthElement>("Heart", position, "Health");
        heart.HealthPoints = 25;
        return heart;
    }

    public static AttackTriggerEnemy Spikes(Vector3 position)
    {
        var spikes = Trigger<AttackTriggerEnemy>("Spikes", position);
        spikes.Dammage = 30;
        return spikes;
    }

    public static Tree Tree(Vector3 position)
    {
        var tree = Object<Tree>("Tree", position, "UsebleObject");
        tree.TreeObject = Object("TreeModel", position);
        tree._collider = tree.gameObject.AddComponent<BoxCollider>();
        tree.Effect = tree.gameObject.AddComponent<ParticleSystem>();
        tree.Timer = 5f;
        return tree;
    }

    // The point where the player stands is turned away from the player's heading.
    public static LockMachine LockMachine(Vector3 position, LockMachine.Tupe type)
    {
        var machine = Object<LockMachine>("LockMachine", position, "UsebleObject");
        machine._tupe = type;
        machine.RequiredLevel = 1;
        // The point sits half a unit further along z than the machine, at (0, 0, -1.5) for a
        // machine at (0, 0, -2).
        machine.PositionPoint = Object("PositionPoint", position + new Vector3(0f, 0f, 0.5f)).transform;
        machine.PositionPoint.rotation = Quaternion.Euler(0f, 180f, 0f);
        return machine;
    }

    public static StoneFallController StoneFall(Vector3 position)
    {
        var stone = Object<StoneFall>("Stone", position, "Stone");
        stone.particles = new[] { stone.gameObject.AddComponent<ParticleSystem>() };
        stone.audioSource = new[] { stone.gameObject.AddComponent<AudioSource>(), stone.gameObject.AddComponent<AudioSource>() };
        var fall = Object<StoneFallController>("StoneFall", position);
        // The Stone object placed in the scene is itself the prefab. Its particles and audioSource
        // arrays point at its own components, which Host.Clone remaps to a copy's components.
        fall._prefab = stone.gameObject;
        fall.Quantity = 5;
        fall.InstantTimer = 0.5f;
        return fall;
    }

    public static LitterEffect DialogBox(Movement player)
    {
        var box = Object("DialogBox");
        box.AddComponent<Image>();
        // Adding LitterEffect before DialogController does no harm here, because the host runs
        // every Awake of a frame before any Start.
        var letters = box.AddComponent<LitterEffect>();
        letters.text = box.AddComponent<Text>();
        letters.infoText = Object("Continue");
        letters.infoText.SetActive(false);
        letters._audio = box.AddComponent<AudioSource>();
        letters.characterMovement = player;
        letters.Visible = new Color(0f, 0f, 0f, 0.8f);
        letters.Invisible = new Color(0f, 0f, 0f, 0f);
        var dialog = box.AddComponent<DialogController>();
        dialog.Speaker = Object<Image>("Speaker");
        dialog.DefaultSprite = new Sprite { name = "DefaultSpeaker" };
        return letters;
    }
}
