// Example host: does the Unity player's part. It makes the assets, lays out the scenes in code, runs frames and turns typed lines into clicks and button presses.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Start makes the piece templates once; Lay, handed to Engine.Lay, builds each scene as it loads,
/// and Main turns each input line into a command, 60 frames and a printout.
/// </summary>
public static class Host
{
    /// <summary>
    /// Layer numbers; scripts get them as masks, 1 &lt;&lt; 8 = 256 and 1 &lt;&lt; 9 = 512.
    /// </summary>
    const int Glass = 8, Gear = 9;
    /// <summary>
    /// Checker offsets paired by index: below and above at 9.2, and the four diagonal cells at
    /// (±7.5, ±4.6), the spacing of LayFrame's lattice.
    /// </summary>
    static readonly float[] detectorX = { 0, 0, -7.5f, 7.5f, -7.5f, 7.5f }, detectorY = { -9.2f, 9.2f, 4.6f, 4.6f, -4.6f, -4.6f };
    static GameObject uncertain;
    static GameObject[] gears;
    /// <summary>
    /// Set by Lay and read by Run after each frame, so LayFrame runs once, after the new scene's
    /// Start methods.
    /// </summary>
    static bool frameNeeded;

    static Collider2D Round(GameObject g, float radius)
    {
        var c = g.AddComponent<Collider2D>();
        c.radius = radius;
        return c;
    }

    static GameObject Piece(string tag, bool gear)
    {
        var piece = new GameObject(tag) { tag = tag, layer = gear ? Gear : Glass };
        // Gears are triggers and glass is solid; both have radius 4.
        Round(piece, 4).isTrigger = gear;
        var detectors = new GameObject[6];
        // On Instantiate, ColliderDetectors is remapped to the copy's own checkers, while
        // uncertain, not being copied, stays shared.
        for (int i = 0; i < 6; i++)
        {
            detectors[i] = new GameObject("checker") { tag = "checker" };
            detectors[i].transform.SetParent(piece.transform);
            detectors[i].transform.localPosition = new Vector2(detectorX[i], detectorY[i]);
            detectors[i].AddComponent<detectorScript>();
            Round(detectors[i], 1).isTrigger = true;
        }
        if (gear)
        {
            var g = piece.AddComponent<GearController>();
            g.ColliderDetectors = detectors;
            g.uncertain = uncertain;
            g.glass = 1 << Glass;
            g.gear = 1 << Gear;
        }
        else
        {
            var g = piece.AddComponent<GlassBehavior>();
            g.ColliderDetectors = detectors;
            g.uncertain = uncertain;
            g.glass = 1 << Glass;
            g.Gear = 1 << Gear;
        }
        return piece;
    }

    // Makes the assets and loads the first scene.
    public static void Start()
    {
        var colours = new[] { "Red", "Blue", "Green", "Yellow" };
        // Must exist before Piece runs, since Piece hands it to every piece.
        uncertain = new GameObject("uncertain");
        uncertain.AddComponent<CreatePiece>().pieces = Array.ConvertAll(colours, c => Piece(c, false));
        gears = Array.ConvertAll(colours, c => Piece(c, true));
        Engine.Lay = Lay;
        SceneManager.LoadScene("intro");
        // This frame loads intro and clears Engine's object list, so the templates never get Start
        // or Update and live on only for Instantiate.
        Engine.Frame();
    }

    static void Lay(string scene)
    {
        new GameObject("Canvas").AddComponent<SceneToggler>();
        // Every scene gets a SceneToggler; only SampleScene goes on to the board.
        if (scene != "SampleScene") return;
        var board = new GameObject("Board");
        var controller = board.AddComponent<GlassController>();
        controller.uncertainPiece = uncertain;
        controller.origin = board.transform;
        new GameObject("Main Camera").AddComponent<cameraControls>();
        var placed = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Colours are Red, Red, Blue, Blue, Green, Yellow, placed in pairs with the upper (y
            // 11) for even i: i = 3 gives Blue at (15.5, 1.8).
            placed[i] = Object.Instantiate(gears[new[] { 0, 0, 1, 1, 2, 3 }[i]], new Vector2(new[] { -14.5f, 15.5f, 0.5f }[i / 2], i % 2 == 0 ? 11 : 1.8f), Quaternion.identity);
            placed[i].transform.SetParent(board.transform);
        }
        // Watches both Red gears and the upper Blue one.
        new GameObject("winState").AddComponent<winState>().GearMap = new[] { placed[0], placed[1], placed[2] };
        frameNeeded = true;
    }

    // The board's frame: a killzone on every cell of the lattice near the board that GlassController.Start left empty.
    static void LayFrame()
    {
        frameNeeded = false;
        var held = Object.FindObjectsOfType<CreatePiece>();
        for (int a = -9; a <= 9; a++)
            for (int b = -14; b <= 14; b++)
            {
                var cell = new Vector2(0.5f + 7.5f * a, 1.8f + 4.6f * b);
                // Only cells where a+b is even are on the lattice; C# gives -1 for negative odd
                // sums, and those are still skipped. a = 0, b = 0 gives (0.5, 1.8).
                if ((a + b) % 2 != 0 || Vector2.Distance(cell, default) > 66 || Array.Exists(held, h => Vector2.Distance(h.transform.position, cell) < 1)) continue;
                var k = new GameObject("Frame");
                k.transform.position = cell;
                k.AddComponent<killzone>();
                Round(k, 4.5f);
            }
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            if (frameNeeded) LayFrame();
        }
    }

    public static void Click(float x, float y)
    {
        foreach (var g in Object.FindObjectsOfType<GlassBehavior>())
            if (Vector2.Distance(g.transform.position, new Vector2(x, y)) < 4)
            {
                // The first glass piece within 4 of the point gets OnMouseDown; gears are not
                // clickable here.
                g.gameObject.SendMessage("OnMouseDown");
                return;
            }
    }

    public static void Press(string button)
    {
        // Every object has one Transform, so each object gets the message once; Engine.Call passes
        // over scripts without that method.
        foreach (var t in Object.FindObjectsOfType<Transform>()) t.gameObject.SendMessage(button);
    }

    // The scene's name and, in SampleScene, the board: a row each 4.6 of height, a column each 7.5 of width.
    public static string Show()
    {
        var scene = SceneManager.GetActiveScene().name;
        if (scene != "SampleScene") return scene;
        var text = new char[29 * 20];
        for (int i = 0; i < text.Length; i++) text[i] = i % 20 == 19 ? '\n' : '.';
        // Gears are drawn second, so their capital overwrites glass in the same cell; checkers and
        // killzones stay on layer 0 and are not drawn.
        foreach (var layer in new[] { Glass, Gear })
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                var p = c.transform.position;
                // Inverse of the lattice: (0.5, 1.8) gives row round(64.4 / 4.6) = 14 and column
                // round(67.5 / 7.5) = 9.
                int row = (int)Math.Round((66.2f - p.y) / 4.6f), column = (int)Math.Round((p.x + 67) / 7.5f);
                if (c.gameObject.layer == layer && row >= 0 && row < 29 && column >= 0 && column < 19)
                    text[row * 20 + column] = layer == Gear ? c.gameObject.tag[0] : char.ToLower(c.gameObject.tag[0]);
            }
        return scene + "\n" + new string(text);
    }

    static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            // A wait runs its frames before the usual 60; a blank line runs nothing.
            if (word[0] == "click") Click(float.Parse(word[1]), float.Parse(word[2]));
            else if (word[0] == "wait") Run(int.Parse(word[1]));
            else Press(word[0]);
            if (quit) return;
            Run(60);
            Console.WriteLine(Show());
        }
    }
}
