// The host: builds the scene as Unity would load it, and plays it from typed commands.
using System;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;

// Load builds the scene and runs every Awake and Start before the first command is read; then each
// input line is trimmed, run, and the resulting screen is printed, until input ends.
Game.Load();
for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Game.Run(line.Trim()));

public static class Game
{
    private static GameObject marker, target, button;
    private static TextMeshProUGUI levelText;

    public static void Load()
    {
        // The invariant culture makes "wait 1.5" parse with a dot and keeps the dots in the
        // printed positions, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // This hook must be set before LoadScene, which calls it. Every later scene reload calls
        // it again, so the static fields below then point at fresh objects.
        Engine.BuildScene = Build;
        Engine.LoadScene(0);
    }

    // One typed command; returns what the screen shows.
    public static string Run(string command)
    {
        // "start" only acts while the button object is active. It presses the button before this
        // command's frames run.
        if (command == "start" && button.activeSelf) button.GetComponent<RestartButton>().Restart();
        // The command becomes a number of 60 Hz frames: "wait 1.1" gives Math.Round(66.0) = 66
        // frames. Any other command, or a wait that does not parse, gives one frame.
        int frames = command.StartsWith("wait ") && double.TryParse(command[5..], out double seconds) ? (int)Math.Round(seconds * 60) : 1;
        // A click is set only on the frames of the command "tap".
        for (; frames > 0; frames--) Engine.Frame(1 / 60f, command == "tap");
        return Screen();
    }

    public static string Screen()
    {
        // Camera.main is the first camera found, which is the one Build creates first.
        Color color = Camera.main.backgroundColor;
        // Each colour channel is scaled to 0–255 and rounded, so 0.2 prints as 51.
        return $"{levelText.text} | {color.r * 255:0} {color.g * 255:0} {color.b * 255:0} | marker {Position(marker.transform)} | target {Position(target.transform)}";
    }

    private static string Position(Transform transform) => $"({transform.position.x:0.00}, {transform.position.y:0.00})";

    private static void Build(int sceneBuildIndex)
    {
        new GameObject().AddComponent<Camera>();
        // Layer 8 is the only layer in the mask 1 << 8 that the Enemy is given below.
        marker = new GameObject { layer = 8 };
        marker.transform.position = new(0, 2.1f, 0);
        marker.AddComponent<CircleCollider2D>().radius = 0.25f;
        // The pivot is a new transform, so it sits at the origin, 2.1 below the marker.
        Set(marker.AddComponent<Player>(), "rotateAroundTrans", new GameObject().transform);
        target = new GameObject();
        target.transform.position = new(-2.1f, 0, 0);
        target.AddComponent<CircleCollider2D>().radius = 0.25f;
        Set(target.AddComponent<Enemy>(), "enemy", new LayerMask(1 << 8));
        (button = new GameObject()).AddComponent<RestartButton>();
        GameObject manager = new GameObject();
        // This first AudioSource is the one that GetComponent<AudioSource>() returns; the second
        // becomes bgm.
        manager.AddComponent<AudioSource>();
        GameManager gameManager = manager.AddComponent<GameManager>();
        gameManager.bgm = manager.AddComponent<AudioSource>();
        gameManager.bgSound = new AudioClip();
        Set(gameManager, "levelText", levelText = manager.AddComponent<TextMeshProUGUI>());
        Set(gameManager, "restartButton", button);
        Set(gameManager, "bgb", manager.AddComponent<SpriteRenderer>());
    }

    // Fills a [SerializeField] field, as the scene file does.
    private static void Set(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
}
