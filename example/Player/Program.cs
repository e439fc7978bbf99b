/*
 * Drives the game as a text console. Main points the engine at the data folder, registers the
 * scenes, loads scene 0, then handles one line at a time: an empty line steps one frame, and any
 * other line is echoed and passed to Command. After each line, the active scene's name is printed
 * if it changed. Command turns the words into button presses, touch frames, timed runs, a page
 * change or a printout of the object tree through Show.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The Player: plays the part of the Unity player. It starts scene 0, then reads one command a line:
//   click NAME | tap X Y | drag X Y DX DY | pinch X Y FROM TO | wait SECONDS | page N | show [NAME] | quit
// Screen coordinates are pixels from the bottom left. --data DIR sets the data folder.
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // --data takes the next argument; with no flag, or with the flag as the last argument, the
        // folder is .hidden-object in the user's home folder.
        int at = Array.IndexOf(args, "--data");
        string data = at >= 0 && at + 1 < args.Length
            ? args[at + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hidden-object");
        // Order matters: Reset clears the scene list, so Register must follow it, and Start loads
        // build index 0, which needs the scenes registered.
        EngineHost.Reset(Path.GetFullPath(data));
        Scenes.Register();
        EngineHost.Start();
        string scene = null;
        // Starting with an empty line makes the first pass step one frame before any input is
        // read, so scene 0's Start methods run first.
        string line = "";
        do
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "quit") break;
                // A bad number (FormatException) or a missing word (IndexOutOfRangeException from
                // w[i]) prints a usage line; any other exception is not caught here and ends the
                // program.
                try { Command(words); }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("usage: " + e.Message); }
            }
            else EngineHost.Frame();
            // Compared by name, so reloading the same scene prints nothing.
            if (SceneManager.GetActiveScene().name != scene)
            {
                scene = SceneManager.GetActiveScene().name;
                Console.WriteLine("scene: " + scene);
            }
        } while ((line = Console.ReadLine()) != null);
        return 0;
    }

    // One command, split into words, as typed.
    public static void Command(params string[] w)
    {
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "click":
                if (!EngineHost.Click(w[1])) Console.WriteLine("nothing to press: " + w[1]);
                EngineHost.Frame();
                break;
            case "tap":
                // Began and Ended each get their own frame, both at (X, Y).
                Touches(Touch(0, F(1), F(2), 0, 0, TouchPhase.Began));
                Touches(Touch(0, F(1), F(2), 0, 0, TouchPhase.Ended));
                break;
            case "drag":
                // For drag 100 200 50 -20: Began at (100, 200), Moved to (150, 180) with delta
                // (50, -20), Ended at (150, 180), over three frames.
                Touches(Touch(0, F(1), F(2), 0, 0, TouchPhase.Began));
                Touches(Touch(0, F(1) + F(3), F(2) + F(4), F(3), F(4), TouchPhase.Moved));
                Touches(Touch(0, F(1) + F(3), F(2) + F(4), 0, 0, TouchPhase.Ended));
                break;
            case "pinch":
                // Two fingers on a horizontal line through (X, Y): pinch 960 540 200 400 starts
                // them at x 860 and 1060, moves them to 760 and 1160 with deltas -100 and 100, and
                // ends them there.
                Touches(Touch(0, F(1) - F(3) / 2, F(2), 0, 0, TouchPhase.Began), Touch(1, F(1) + F(3) / 2, F(2), 0, 0, TouchPhase.Began));
                Touches(Touch(0, F(1) - F(4) / 2, F(2), (F(3) - F(4)) / 2, 0, TouchPhase.Moved), Touch(1, F(1) + F(4) / 2, F(2), (F(4) - F(3)) / 2, 0, TouchPhase.Moved));
                Touches(Touch(0, F(1) - F(4) / 2, F(2), 0, 0, TouchPhase.Ended), Touch(1, F(1) + F(4) / 2, F(2), 0, 0, TouchPhase.Ended));
                break;
            case "wait":
                // Rounded to whole 0.02 s frames: wait 1 runs 50 frames, wait 0.005 runs none.
                EngineHost.Run(F(1));
                break;
            case "page":
                // As dragging the page of the book would.
                BookPro.book.currentPaper = int.Parse(w[1]);
                BookPro.book.UpdatePages();
                EngineHost.Frame();
                break;
            case "show":
                // show NAME prints one active object found by name; show alone prints every root,
                // an inactive root as a single line.
                GameObject only = w.Length > 1 ? GameObject.Find(w[1]) : null;
                if (w.Length > 1 && only == null) Console.WriteLine("no active object " + w[1]);
                foreach (GameObject root in w.Length > 1 ? new[] { only }.Where(o => o != null) : EngineHost.Roots) Show(root, "");
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    public static Touch Touch(int finger, float x, float y, float dx, float dy, TouchPhase phase) =>
        new Touch { fingerId = finger, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = phase };

    static void Touches(params Touch[] touches)
    {
        // Frame clears Input.touches after Update and the coroutines, so these touches are seen
        // for one frame only.
        EngineHost.SetTouches(touches);
        EngineHost.Frame();
    }

    // The tree of active objects; an inactive one is listed without its children.
    static void Show(GameObject go, string indent)
    {
        var s = new StringBuilder(indent + go.name);
        if (!go.activeSelf)
        {
            Console.WriteLine(s + " [inactive]");
            return;
        }
        var rect = go.GetComponent<RectTransform>();
        s.Append(" pos=" + rect.anchoredPosition + " size=" + rect.sizeDelta);
        // Scale and angles are printed only when they differ from the default, and the colors
        // below only when they are not white.
        if (rect.localScale != Vector3.one) s.Append(" scale=" + rect.localScale);
        if (rect.localEulerAngles != Vector3.zero) s.Append(" angles=" + rect.localEulerAngles);
        Text text = go.GetComponent<Text>();
        // Newlines are escaped so each object stays on one output line.
        if (text != null) s.Append(" text=\"" + text.text.Replace("\n", "\\n") + "\"");
        if (text != null && go.GetComponent<BaseMeshEffect>() != null)
            s.Append(" chars=[" + string.Join(", ", EngineHost.CharacterLefts(text).Select(x => x.ToString("0.#", CultureInfo.InvariantCulture))) + "]");
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) s.Append(" sprite=" + image.sprite.name);
        // An Image's color wins over a Text's on the same object.
        Color? color = image != null ? image.color : text != null ? text.color : null;
        if (color != null && color != Color.white) s.Append(" color=" + color);
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.color != Color.white) s.Append(" shadow=" + sprite.color);
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null)
            s.Append(" audio=" + (audio.isPlaying ? "playing " + audio.clip?.name : "stopped") + (audio.mute ? " muted" : ""));
        Console.WriteLine(s);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
