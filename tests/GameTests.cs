using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NAudio.Wave;
using UnityEngine;
using Xunit;

// The engine stand-in is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static PlayerController Player => MonoSingleton<PlayerController>.Instance;
    static UIManager UI => Player.uIManager;
    static string Screen => MonoSingleton<ScreenPrinter>.Instance.Line();
    static AudioClip Sound => MonoSingleton<AudioManager>.Instance.audioSource.clip;
    static Transform Pieces => MonoSingleton<CreateByData>.Instance.sceneParent;
    /// <summary>
    /// Only direct children of the level parent are listed, in child order, so an index such as
    /// walls[14] depends on the order the level creates its pieces.
    /// </summary>
    static List<Transform> Tagged(string tag) => Pieces.Cast<Transform>().Where(t => t.gameObject.CompareTag(tag)).ToList();

    // The scene as the program builds it, after its first frame, with the microphone hearing a
    // tone of the given frequency (silence for 0).
    static void Load(float tone = 0)
    {
        var path = tone == 0 ? null : Path.Combine(Path.GetTempPath(), $"tone{tone}.wav");
        if (path != null)
        {
            // The tone is 16000 samples of 16-bit mono at 16 kHz, i.e. one second at amplitude
            // 0.5; the using declaration closes the file at the end of this block, before
            // Engine.Load reads it.
            using var writer = new WaveFileWriter(path, new WaveFormat(16000, 16, 1));
            for (var i = 0; i < 16000; i++)
            {
                writer.WriteSample(0.5f * (float)Math.Sin(2 * Math.PI * tone * i / 16000));
            }
        }
        // A null path deletes the variable, so a silent test does not keep the WAV file of an
        // earlier tone test.
        Environment.SetEnvironmentVariable("MICROPHONE", path);
        Engine.Load(Scene.Build);
        Engine.Step(0.1f);
    }

    static void Run(float seconds)
    {
        // The frame count is rounded: 2.5 s gives 25 steps and 0.7 s gives 7, while anything under
        // 0.05 s runs no frame.
        for (var frames = Math.Round(seconds / 0.1f); frames > 0; frames--)
        {
            Engine.Step(0.1f);
        }
    }

    static void StartAndListen()
    {
        Engine.Send("click StartButton");
        // This is wall-clock time with no frame stepped; the pitch checks that follow depend on
        // the tone having been heard by then.
        Thread.Sleep(400);
    }

    /// <summary>
    /// Only direct children are searched, and First throws InvalidOperationException when no child
    /// has the name.
    /// </summary>
    static GameObject Child(GameObject parent, string name) => parent.transform.Cast<Transform>().First(t => t.gameObject.name == name).gameObject;

    [Fact]
    public void VoicePitch()
    {
        Load(160);
        StartAndListen();

        // 160 Hz in the range 110 to 360 Hz gives (160 - 110) / 250 = 0.2.
        Assert.InRange(Analyzer.Instance.GetPitch(110, 360), 0.19f, 0.21f);
    }

    [Fact]
    public void PitchIsClampedToItsRange()
    {
        Load(235);
        StartAndListen();

        // 235 Hz lies below 300 and so clamps to 0, and above 200 and so clamps to 1.
        Assert.Equal(0f, Analyzer.Instance.GetPitch(300, 400));
        Assert.Equal(1f, Analyzer.Instance.GetPitch(110, 200));
    }

    [Fact]
    public void DetectFrequencyOnSilenceAndOnAPureTone()
    {
        var tone = Enumerable.Range(0, 1600).Select(i => (float)Math.Sin(2 * Math.PI * 200 * i / 16000)).ToArray();

        // 1600 samples are 0.1 s, 20 periods of the 200 Hz tone; silence may give any value up to
        // 110.
        Assert.InRange(Analyzer.DetectFrequency(new float[1600], 16000, true), 0f, 110f);
        Assert.InRange(Analyzer.DetectFrequency(tone, 16000, true), 199f, 201f);
    }

    [Fact]
    public void Flight()
    {
        Load(235);
        StartAndListen();
        Run(2.5f);

        // At 3 units per second for 2.5 s the player reaches x 7.5; the height maps 110 to 330 Hz
        // onto 0 to 8, so 235 Hz gives 125 / 220 * 8, about 4.55.
        Assert.InRange(Player.transform.position.x, 7.4f, 7.6f);
        Assert.InRange(Player.transform.position.y, (235 - 110) / 220f * 8 - 0.1f, (235 - 110) / 220f * 8 + 0.1f);

        Restarts("key R");
    }

    // The line builds a fresh scene at the end of the next frame.
    static void Restarts(string line)
    {
        var before = Player;
        Engine.Send(line);
        Engine.Step(0.1f);
        // A new PlayerController instance shows the scene was rebuilt rather than reset in place.
        Assert.NotSame(before, Player);
        Assert.EndsWith("Menu score 0 hearts 3 progress 0.00 player (0.0, 0.0) StartMenu", Screen);
    }

    [Fact]
    public void Level()
    {
        Load();
        var level = MonoSingleton<CreateByData>.Instance;
        var walls = Tagged("wall");
        var hearts = Tagged("heal");

        Assert.Equal(42, walls.Count);
        // 42 walls in 21 distinct columns means two walls per column, so walls[14] belongs to
        // column 7, whose gap height is scoreHeight[7].
        Assert.Equal(21, walls.Select(w => w.position.x).Distinct().Count());
        Assert.Equal(2, hearts.Count);
        Assert.All(hearts, h => Assert.True(h.position.x >= 60));
        Assert.All(level.scoreHeight, h => Assert.InRange(h, 0, 14));
        // Neighbouring gap heights differ by at most 5, except where the previous height plus 5
        // would exceed 14.
        Assert.All(Enumerable.Range(1, 20), i => Assert.True(Math.Abs(level.scoreHeight[i] - level.scoreHeight[i - 1]) <= 5 || level.scoreHeight[i - 1] + 5 > 14));
        var gap = level.ReturnPosByObject(walls[14].gameObject);
        Assert.Equal(walls[14].position.x, gap.x);
        // Gap y scales the 0 to 14 height onto 0 to 8, so a height of 7 gives 4.
        Assert.Equal(level.scoreHeight[7] / 14f * 8, gap.y);
    }

    [Fact]
    public void WallHit()
    {
        Load();
        // Every piece but the walls is removed, so the Hit calls below meet no food or heart.
        foreach (Transform pickup in Pieces)
        {
            if (!pickup.gameObject.CompareTag("wall"))
            {
                UnityEngine.Object.Destroy(pickup.gameObject);
            }
        }
        Engine.Step(0.1f);
        Engine.Send("click StartButton");
        // Pausing right after starting keeps the player still, and the asserts below show the
        // player's speed is 0 while hits are still handled.
        Engine.Send("click PauseButton");
        var wall = Hit();

        Assert.True(wall == null);
        // One hit costs a heart, 3 to 2, and 200 points.
        Assert.Equal(2, Player.health);
        Assert.Equal(-200, Player.score);
        Assert.Equal("hit", Sound.name);
        Assert.Contains("Pause score 0 hearts 2", Screen);
        Assert.Equal(0, Player.currentSpeed);

        var gap = Player.transform.position;
        Engine.Send("click ResumeButton");
        // After the hit the sprite is hidden at 0.7 s, the player still sits at the gap at 2.2 s,
        // and by 2.5 s it is shown again and moving at 3.
        Run(0.7f);
        Assert.False(Player.GetComponent<SpriteRenderer>().enabled);
        Run(1.5f);
        Assert.Equal(gap.x, Player.transform.position.x);
        Run(0.3f);
        Assert.Equal(3, Player.currentSpeed);
        Assert.True(Player.GetComponent<SpriteRenderer>().enabled);

        Engine.Send("click PauseButton");
        // A second hit leaves one heart and no dead panel; the third takes the last heart and ends
        // the run.
        Hit();
        Assert.DoesNotContain("DeadPanel", Screen);
        Hit();
        Assert.Equal("fail", Sound.name);
        Assert.Contains("Menu score", Screen);
        Assert.EndsWith("GameplayUI|DeadPanel", Screen);
    }

    // Puts the player on a wall; the next frame hits it and sends the player to its gap.
    static GameObject Hit()
    {
        var wall = GameObject.FindGameObjectWithTag("wall");
        // The gap is read before the player is moved, since the next frame destroys the wall.
        var gap = MonoSingleton<CreateByData>.Instance.ReturnPosByObject(wall);
        Player.transform.position = wall.transform.position;
        Engine.Step(0.1f);
        Assert.Equal(gap.y, Player.transform.position.y);
        return wall;
    }

    [Fact]
    public void FoodAndHeartPickups()
    {
        Load();
        Engine.Send("click StartButton");
        Engine.Send("click PauseButton");
        var food = GameObject.FindGameObjectWithTag("food");
        // Two hearts may share a column; one is taken.
        var hearts = Tagged("heal");
        UnityEngine.Object.Destroy(hearts[1].gameObject);
        Player.transform.position = food.transform.position;
        Engine.Step(0.1f);

        Assert.True(food == null);
        // Food gives 100 points and starts the particle system on the player's first child.
        Assert.Equal(100, Player.score);
        Assert.Equal("eat", Sound.name);
        Assert.True(Player.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);

        // The player stands 0.4 units below the heart and still takes it; health rises to 4, above
        // the starting 3.
        Player.transform.position = hearts[0].position - new Vector3(0, 0.4f, 0);
        Engine.Step(0.1f);

        Assert.Equal(4, Player.health);
        Assert.Equal("heal", Sound.name);
        Assert.Contains("hearts 4", Screen);
    }

    [Fact]
    public void Hud()
    {
        Load();
        Engine.Send("click StartButton");
        Engine.Step(0.1f);
        Assert.Equal(50, Player.score);
        // After one frame the score is 50 but the display shows 5, and later it stays at least 10
        // behind, so the display trails the score.
        Assert.Equal("5", UI.scoreNum.text);

        Run(2);
        Assert.InRange(Player.score, 100, 150);
        Assert.InRange(int.Parse(UI.scoreNum.text), 20, Player.score - 10);

        Player.transform.position = new Vector3(62.5f, 0, 0);
        Engine.Step(0.1f);
        Assert.InRange(UI.progress.value, 0.527f, 0.529f);

        Player.transform.position = new Vector3(111, 0, 0);
        var score = Player.score;
        Engine.Step(0.1f);
        Assert.Equal("success", Sound.name);
        // The success panel shows the score read before the final frame.
        Assert.Equal("" + score, UI.successScore.text);
        Assert.Contains("Menu", Screen);
        Assert.EndsWith("GameplayUI|SuccessPanel", Screen);
    }

    [Fact]
    public void Buttons()
    {
        Load();
        Engine.Send("click QuitButton");
        // Quitting only sets the flag; the scene goes on, so the start click below still works.
        Assert.True(Engine.quit);

        Engine.Send("click StartButton");
        Assert.Contains("Play score 0 hearts 3 progress 0.00 player (0.0, 0.0) GameplayUI", Screen);
        // StartRecord throws while playing, works as a start/stop pair while paused, and throws
        // again after resuming.
        Assert.Throws<InvalidOperationException>(Analyzer.Instance.StartRecord);

        Engine.Send("click PauseButton");
        Assert.Contains("Pause", Screen);
        Analyzer.Instance.StartRecord();
        Analyzer.Instance.StopRecord();

        Engine.Send("click ResumeButton");
        Assert.Contains("Play", Screen);
        Assert.Throws<InvalidOperationException>(Analyzer.Instance.StartRecord);

        // The dead panel is made active directly before its RestartButton is clicked.
        UI.playerDeadPanel.SetActive(true);
        Restarts("click RestartButton");
    }

    [Fact]
    public void VoiceCommands()
    {
        Load();
        Engine.Send("settings");
        // The spoken "settings" opens the settings panel from the start menu, and "high" closes
        // it.
        Assert.EndsWith("StartMenu|SettingPanel", Screen);
        Engine.Send("high");
        Assert.EndsWith(") StartMenu", Screen);
        Engine.Send("quit");
        Assert.True(Engine.quit);

        Restarts("restart");
        Engine.Step(0.1f);

        Engine.Send("start");
        Assert.EndsWith("Play score 0 hearts 3 progress 0.00 player (0.0, 0.0) GameplayUI", Screen);
        Engine.Send("settings");
        // During play "settings" opens no panel.
        Assert.EndsWith(") GameplayUI", Screen);
    }

    [Fact]
    public void PitchRange()
    {
        Load(235);
        Engine.Send("medium");
        StartAndListen();
        Run(0.3f);

        // With the "medium" range 235 Hz gives (235 - 110) / 330, about 0.379, so the range is 110
        // to 440 Hz.
        Assert.InRange(Player.currentPitch, (235 - 110) / 330f - 0.02f, (235 - 110) / 330f + 0.02f);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Load();
        Engine.Send("click StartButton");
        Run(1);

        var camera = MonoSingleton<CameraFollow>.Instance.transform.position;
        // The camera stays 5 units ahead of the player at a fixed height of 4.
        Assert.Equal(Player.transform.position.x + 5, camera.x, 3);
        Assert.Equal(4, camera.y);
    }

    [Fact]
    public void Clouds()
    {
        Load();
        var clouds = MonoSingleton<CloudsManager>.Instance.transform;
        Run(5);
        // No cloud appears before the game starts.
        Assert.Equal(0, clouds.childCount);

        Engine.Send("click StartButton");
        Engine.Step(1);
        Engine.Step(1);
        Engine.Step(1);
        var cloud = clouds.GetChild(0);
        Assert.Equal(Player.transform.position.x + 15, cloud.position.x, 3);

        Engine.Send("click PauseButton");
        var x = cloud.position.x;
        Engine.Step(1);
        // A paused game still moves clouds, at 0.5 units a second over 3, i.e. 1.5 per second;
        // after 30 s more all are gone.
        Assert.Equal(x + 3 * 0.5f, cloud.position.x, 3);
        Run(30);
        Assert.Equal(0, clouds.childCount);
    }

    [Fact]
    public void ButtonEffectsOnHoverClickAndLeave()
    {
        Load();
        var startMenu = MonoSingleton<ScreenPrinter>.Instance.panels[0];
        var settings = Child(startMenu, "SettingsButton").transform;
        Engine.Send("click SettingsButton");
        Run(0.3f);

        Assert.Equal(0.9f, settings.localScale.x, 3);
        // Clicking SettingsButton shrinks it to 0.9 and moves Speaker to its height; clicking
        // LowButton then brings it back to scale 1.
        Assert.Equal(settings.position.y, Child(startMenu, "Speaker").transform.position.y, 3);

        Engine.Send("click LowButton");
        Run(0.3f);
        Assert.Equal(1f, settings.localScale.x, 3);
    }
}
