using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Windows.Speech;

public static class Program
{
    public static void Main()
    {
        Engine.Run(Scene.Build);
    }
}

/// <summary>
/// Builds what the Unity scene held: its objects, their Inspector values and the buttons' OnClick
/// lists. Prefabs sit under an inactive "Prefabs" object so that only their copies play.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("Analyzer").AddComponent<Analyzer>();

        var audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>();
        var audioManager = audio.AddComponent<AudioManager>();
        audioManager.heal = new AudioClip { name = "heal" };
        audioManager.eat = new AudioClip { name = "eat" };
        audioManager.hit = new AudioClip { name = "hit" };
        audioManager.fail = new AudioClip { name = "fail" };
        audioManager.success = new AudioClip { name = "success" };

        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var wall = Body(prefabs, "Wall", "wall", 1, 10, false);
        var heart = Child(prefabs, "Heart");
        var cloud = Child(prefabs, "Cloud");
        cloud.AddComponent<CloudMove>();
        var wideCloud = Child(prefabs, "WideCloud");
        wideCloud.AddComponent<CloudMove>();
        wideCloud.transform.localScale = new Vector3(2, 1, 1);

        var player = Body(null, "Player", "Player", 0.5f, 0.5f, false);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        var playerController = player.AddComponent<PlayerController>();
        playerController.health = 3;
        playerController.perHealRecover = 1;
        playerController.perFoodScore = 100;
        playerController.initialSpeed = 3;
        playerController.heightRange = 8;
        playerController.initialTimeCount = 0.2f;
        playerController.parHem = Particle(prefabs, "HitSparks").gameObject;
        playerController.parSphere = Particle(prefabs, "EatSparks").gameObject;
        typeof(PlayerController).GetField("_scoreParticle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(playerController, Particle(player, "ScoreParticle"));

        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 4, -10);
        Child(camera, "Lens");
        camera.AddComponent<CameraFollow>().offset = 5;

        var level = new GameObject("Level").AddComponent<CreateByData>();
        level.scoreHeight = new int[21];
        level.food1 = Body(prefabs, "Berry", "food", 0.5f, 0.5f, true);
        level.food2 = Body(prefabs, "Seed", "food", 0.5f, 0.5f, true);
        level.heal = Body(prefabs, "Heal", "heal", 0.5f, 0.5f, true);
        level.cubeHigh = wall;
        level.cubeLow = wall;
        level.width = 5;
        level.prepareDis = 10;
        level.heightDis = 1;
        level.healDis = 1;
        level.sceneParent = level.transform;
        level.randomOffset = 0.3f;
        level.heightRange = 8;

        var clouds = new GameObject("Clouds").AddComponent<CloudsManager>();
        clouds.clouds = new[] { cloud, wideCloud };
        clouds.initialTimeCount = 3;
        clouds.speedRatio = 0.5f;

        var ui = new GameObject("UI");
        var startMenu = Child(ui, "StartMenu");
        var settingPanel = Child(ui, "SettingPanel");
        var gameplayUI = Child(ui, "GameplayUI");
        var deadPanel = Child(ui, "DeadPanel");
        var successPanel = Child(ui, "SuccessPanel");
        var uIManager = ui.AddComponent<UIManager>();
        playerController.uIManager = uIManager;
        uIManager.progress = Child(gameplayUI, "Progress").AddComponent<Slider>();
        uIManager.scoreNum = Text(gameplayUI, "Score");
        uIManager.deadScore = Text(deadPanel, "DeadScore");
        uIManager.successScore = Text(successPanel, "SuccessScore");
        uIManager.playerDeadPanel = deadPanel;
        uIManager.playerSuccessPanel = successPanel;
        uIManager.health = Child(gameplayUI, "Health");
        uIManager.heart = heart;
        for (var i = 0; i < 3; i++)
        {
            Child(uIManager.health, "Heart");
        }

        var speaker = Child(startMenu, "Speaker");
        speaker.transform.position = new Vector3(-3, 1, 0);
        AddButton(startMenu, "StartButton", 1, speaker, () => startMenu.SetActive(false), () => gameplayUI.SetActive(true), gameManager.SwitchStateToPlay);
        AddButton(startMenu, "SettingsButton", 0, speaker, () => settingPanel.SetActive(true));
        AddButton(startMenu, "QuitButton", -1, speaker, gameManager.Quit);
        AddButton(settingPanel, "LowButton", 1, null, () => playerController.SetFreq(0), () => settingPanel.SetActive(false));
        AddButton(settingPanel, "MediumButton", 0, null, () => playerController.SetFreq(1), () => settingPanel.SetActive(false));
        AddButton(settingPanel, "HighButton", -1, null, () => playerController.SetFreq(2), () => settingPanel.SetActive(false));
        AddButton(gameplayUI, "PauseButton", 1, null, gameManager.SwitchStateToPause);
        AddButton(gameplayUI, "ResumeButton", 0, null, gameManager.SwitchStateToPlay);
        AddButton(deadPanel, "RestartButton", 0, null, gameManager.ReloadScene);
        AddButton(successPanel, "RestartButton", 0, null, gameManager.ReloadScene);
        foreach (var panel in new[] { settingPanel, gameplayUI, deadPanel, successPanel })
        {
            panel.SetActive(false);
        }

        var recognizer = new GameObject("Recognizer").AddComponent<Recognizer>();
        recognizer.keyWords = new[] { "start", "settings", "quit", "restart", "low", "medium", "high" };
        recognizer.myConfidentLevel = ConfidenceLevel.Medium;
        recognizer.startMenu = startMenu;
        recognizer.gameplayUI = gameplayUI;
        recognizer.settingPanel = settingPanel;
        recognizer.uIManager = uIManager;

        var screen = new GameObject("Screen").AddComponent<ScreenPrinter>();
        screen.uIManager = uIManager;
        screen.panels = new[] { startMenu, settingPanel, gameplayUI, deadPanel, successPanel };
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent?.transform);
        return child;
    }

    static GameObject Body(GameObject parent, string name, string tag, float width, float height, bool isTrigger)
    {
        var body = Child(parent, name);
        body.tag = tag;
        body.transform.localScale = new Vector3(width, height, 1);
        body.AddComponent<Collider2D>().isTrigger = isTrigger;
        return body;
    }

    static ParticleSystem Particle(GameObject parent, string name) => Child(parent, name).AddComponent<ParticleSystem>();

    static TMP_Text Text(GameObject parent, string name)
    {
        var text = Child(parent, name).AddComponent<TMP_Text>();
        text.text = "0";
        return text;
    }

    // Start menu buttons carry ButtonEffects with the speaker.
    static void AddButton(GameObject panel, string name, float y, GameObject speaker, params UnityAction[] onClick)
    {
        var button = Child(panel, name);
        button.transform.position = new Vector3(0, y, 0);
        var clicked = button.AddComponent<Button>().onClick;
        foreach (var call in onClick)
        {
            clicked.AddListener(call);
        }
        if (speaker != null)
        {
            button.AddComponent<ButtonEffects>().speaker = speaker;
        }
    }
}
