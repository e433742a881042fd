/*
 * Each test saves a level through PlayerPrefs, reloads the scene through the host, feeds it
 * commands and checks the printed screen. The checks cover the level text, the background colour
 * and the marker and target positions, plus the static instances the scene sets up.
 */
using UnityEngine;
using Xunit;

// One class: the engine's state is static.
public class GameTests
{
    /// <summary>
    /// Loaded is the screen just after a scene load: the background 255 113 52 and both objects at
    /// the spots where Build puts them.
    /// </summary>
    private const string Blue = "52 140 255", Loaded = "255 113 52 | marker (0.00, 2.10) | target (-2.10, 0.00)";

    /// <summary>
    /// With no commands, this returns null; the scene is still loaded.
    /// </summary>
    private static string Play(int level, params string[] commands)
    {
        PlayerPrefs.SetInt("level", level);
        Game.Load();
        string screen = null;
        foreach (string command in commands) screen = Game.Run(command);
        return screen;
    }

    [Fact]
    public void LoadShowsSavedLevelAndIgnoresTapsBeforeStart()
    {
        Play(3);
        GameManager manager = GameManager.GMInstance;
        Assert.Equal($"Level 3 | {Loaded}", Game.Run("tap"));
        Assert.Same(manager, GameManager.GMInstance);
    }

    [Fact]
    public void StartPlaysMusicTurnsBlueAndTurnsTheMarker()
    {
        Assert.StartsWith($"Level 3 | {Blue} | marker (-0.05, 2.10)", Play(3, "start"));
        GameManager manager = GameManager.GMInstance;
        Assert.True(manager.bgm.isPlaying && manager.bgm.clip == manager.bgSound);
    }

    [Fact]
    public void HitCountsDownSpeedsUpReversesAndMovesTheTargetThenALaterPassLoses()
    {
        // "wait 1.1" is 66 frames; the tap then falls on a single frame after them.
        Assert.StartsWith($"Level 1 | {Blue}", Play(2, "start", "wait 1.1", "tap"));
        Assert.True(GameManager.GMInstance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(-83, Player.PInstance.rotateSpeed);
        Vector3 spot = Enemy.EInstance.transform.position;
        // The target is checked to stay on the radius-2.1 circle around the origin, to three
        // decimals, but away from its starting spot.
        Assert.Equal(2.1f * 2.1f, spot.x * spot.x + spot.y * spot.y, 3);
        Assert.NotEqual(-2.1f, spot.x);

        // Still blue: leaving the old spot within 0.2 s lost nothing; a later pass does.
        Enemy.EInstance.transform.position = new(0, 2.1f, 0);
        Assert.Equal($"Level 1 | {Loaded}", Game.Run("wait 1.5"));
    }

    [Fact]
    public void ClearingLoadsTheNextLevel() => Assert.Equal($"Level 2 | {Loaded}", Play(1, "start", "wait 1.1", "tap"));

    /// <summary>
    /// A tap straight after start, with the target still at its loaded spot, reloads the same level
    /// rather than the next one.
    /// </summary>
    [Fact]
    public void TapOffTheTargetReloadsTheLevel() => Assert.Equal($"Level 3 | {Loaded}", Play(3, "start", "tap"));
}
