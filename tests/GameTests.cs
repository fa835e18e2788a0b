// One test for each of the game's jobs, driven through the example host as a player would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The tests share Engine's and Host's static state; each starts with Host.Start, whose frame
/// clears the object list.
/// </summary>
public class GameTests
{
    static GlassBehavior[] Glass() => Object.FindObjectsOfType<GlassBehavior>();
    /// <summary>
    /// Rounding to one decimal lets float sums such as 0.5 + 7.5 * -6 compare equal to -44.5.
    /// </summary>
    static (double, double) At(Component c) => (Math.Round(c.transform.position.x, 1), Math.Round(c.transform.position.y, 1));
    static string Scene() => SceneManager.GetActiveScene().name;

    static void NewGame()
    {
        // Seeds the stub's Random so every run deals the same board.
        UnityEngine.Random.InitState(1);
        Host.Start();
        Host.Press("loadGame");
        // The first of these frames loads SampleScene, and a later one lays the frame.
        Host.Run(20);
    }

    [Fact]
    public void MenuButtonsSwitchScenesAndQuit()
    {
        Host.Start();
        var quit = false;
        Application.quitting += () => quit = true;
        foreach (var (button, scene) in new[] { ("loadInstruction", "Instructions"), ("loadMenu", "intro"), ("loadGame", "SampleScene") })
        {
            Host.Press(button);
            // LoadScene takes effect only at the next frame; quitGame needs no frame, since
            // Application.Quit raises quitting at once.
            Host.Run(1);
            Assert.Equal(scene, Scene());
        }
        Host.Press("quitGame");
        Assert.True(quit);
    }

    [Fact]
    public void BoardIsLaidOutInGlassOfFourColours()
    {
        NewGame();
        var glass = Glass();
        var cells = glass.Select(At).ToHashSet();
        Assert.Equal(124, cells.Count);
        // The board is mirror-symmetric about x = 0.5, so each x maps to 1 - x.
        Assert.All(cells, c => Assert.Contains((Math.Round(1 - c.Item1, 1), c.Item2), cells));
        // Rows 1.8 + 4.6 * 10, 9 and 8 hold 3, 4 and 5 pieces; the bottom row, -53.4, holds one.
        Assert.Equal(new[] { 3, 4, 5 }, new[] { 47.8, 43.2, 38.6 }.Select(y => glass.Count(g => At(g).Item2 == y)));
        Assert.Single(glass, g => At(g).Item2 == -53.4);
        Assert.Equal(new[] { "Blue", "Green", "Red", "Yellow" }, glass.Select(g => g.gameObject.tag).Distinct().OrderBy(t => t));
        Assert.All(glass, g => Assert.Equal("Board", g.transform.root.gameObject.name));
    }

    [Fact]
    public void ClearedPiecesAreFilledFromAboveAndRefilledAtTheTop()
    {
        NewGame();
        var cells = Glass().Select(At).ToHashSet();
        // (-44.5, -25.8) is lattice cell a = -6, b = -6.
        Host.Click(-44.5f, -25.8f);
        Host.Run(1);
        Assert.True(Glass().Length < 124);
        Host.Run(300);
        Assert.Equal(124, Glass().Length);
        Assert.True(cells.SetEquals(Glass().Select(At)));
    }

    [Fact]
    public void ClickClearsThePieceAndItsJoinedColourOnly()
    {
        NewGame();
        var all = Glass();
        var cluster = all.Where(g => At(g) == (-29.5, -25.8)).ToList();
        for (int i = 0; i < cluster.Count; i++)
            cluster.AddRange(all.Where(g => g.gameObject.tag == cluster[i].gameObject.tag && !cluster.Contains(g)
                && Vector2.Distance(g.transform.position, cluster[i].transform.position) < 9.3f).ToList());
        Assert.True(cluster.Count > 2);
        Host.Click(-29.5f, -25.8f);
        Host.Run(1);
        Assert.True(all.Except(cluster).ToHashSet().SetEquals(Glass()));
        Host.Run(10);
        var moved = Glass().First(g => g.cooldown < 15);
        Host.Click(moved.transform.position.x, moved.transform.position.y);
        Host.Run(1);
        // The stub's == makes a destroyed object equal null, so this checks that the click left
        // the moved piece alive.
        Assert.True(moved != null);
    }

    [Fact]
    public void TurningMovesEveryPiece60DegreesAndHoldsIt()
    {
        NewGame();
        var pieces = Object.FindObjectsOfType<Collider2D>().Where(c => c.gameObject.layer >= 8).ToArray();
        var before = pieces.Select(p => (Vector2)p.transform.position).ToArray();
        Host.Press("rotateEverything");
        Host.Press("RotateThis");
        Host.Run(5);
        for (int i = 0; i < pieces.Length; i++)
        {
            // Expected position: each old position turned 60° anticlockwise about the origin.
            double turn = Math.Atan2(before[i].y, before[i].x) + Math.PI / 3, radius = Vector2.Distance(before[i], default);
            Assert.Equal(radius * Math.Cos(turn), pieces[i].transform.position.x, 0.01);
            Assert.Equal(radius * Math.Sin(turn), pieces[i].transform.position.y, 0.01);
        }
        Host.Click(Glass()[0].transform.position.x, Glass()[0].transform.position.y);
        Host.Run(1);
        Assert.Equal(124, Glass().Length);
        var camera = Object.FindObjectsOfType<cameraControls>()[0].transform.up;
        // up = (-sin z, cos z) = (√3/2, 1/2) means the camera stands at z = -60°.
        Assert.Equal(Math.Sqrt(3) / 2, camera.x, 0.01);
        Assert.Equal(0.5, camera.y, 0.01);
    }

    [Fact]
    public void SameColourGearsVanishAndOtherColoursLose()
    {
        NewGame();
        Host.Click(-14.5f, 1.8f);
        Host.Run(60);
        // Listed in the order Lay made them, as FindObjectsOfType walks Engine.objects in
        // insertion order.
        Assert.Equal(new[] { "Blue", "Blue", "Green", "Yellow" }, Object.FindObjectsOfType<GearController>().Select(g => g.gameObject.tag));
        Assert.Equal("SampleScene", Scene());
        Host.Click(0.5f, 1.8f);
        Host.Run(60);
        // (0.5, 1.8) is the Yellow gear's place.
        Assert.Equal("Lose", Scene());
    }

    [Fact]
    public void ClearingTheWatchedGearsWins()
    {
        NewGame();
        // These are the lower Red and lower Blue places; GearMap holds both Reds and the upper
        // Blue.
        Host.Click(-14.5f, 1.8f);
        Host.Run(60);
        Host.Click(15.5f, 1.8f);
        Host.Run(60);
        Assert.Equal("Win", Scene());
    }
}
