/*
 * Turns text commands into engine actions and prints what the scenes show. The constructor resets
 * the engine, points save data at a folder, registers the code-built scenes and loads build index
 * 0. Each Run line then dispatches on its first word: helpers invoke UI listeners, fake touches or
 * keys for a set time, or report contacts, ad results and pause changes, and most actions end by
 * stepping frames through Frames so their effects land before the next command. Find turns names
 * into active components, and the held table, filled while scenes are built, lets hold reach
 * press-and-release buttons. Show prints a text snapshot of cameras, renderers, wheels, coloured
 * mesh faces and the UI tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ProBuilder2.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Monetization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scenes, steps the frames and passes on the player's input,
/// one command a line (see the README).
/// </summary>
public partial class Host
{
    /// <summary>
    /// Down and up actions of each button made by Held while a scene is built. Hold looks a button
    /// up here, so holding a button made with plain Btn throws KeyNotFoundException, which the
    /// command loop in Program prints before going on.
    /// </summary>
    readonly Dictionary<Button, (UnityAction down, UnityAction up)> held = new Dictionary<Button, (UnityAction, UnityAction)>();

    /// <summary>
    /// Set by the quit command. Program stops reading input once it is true, and otherwise sends
    /// quit itself when input ends.
    /// </summary>
    public bool quit;

    /// <summary>Starts the game at the menu, with its save data in the given folder.</summary>
    public Host(string saveFolder, string identifier = "com.example.puzzle")
    {
        // The engine is reset before anything else, so scene registration and the first load start
        // from it. The save path and identifier are set before the menu loads, so its scripts see
        // them when they wake.
        Engine.Reset();
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        Application.identifier = identifier;
        RegisterScenes();
        // Build index 0 is the menu, as registered in RegisterScenes. The single frame that
        // follows also runs the menu's first frame, because Frames steps once more after a load.
        SceneManager.LoadScene(0);
        Frames(1);
    }

    public void Run(string line)
    {
        // Words are split on spaces with empties dropped, so extra spaces are harmless. A blank
        // line or one starting with # is a comment. A missing argument makes w[i] throw
        // IndexOutOfRangeException and a bad number throws FormatException; Program's loop prints
        // both and reads on.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        switch (w[0])
        {
            case "tap":
                Tap(w[1]);
                break;
            case "hold":
                Hold(w[1], F(w[2]));
                break;
            case "slide":
                Slider slider = Find<Slider>(w[1]);
                // The value is set inside Safely, so an exception thrown while setting it is
                // logged instead of ending the command.
                Safely(() => slider.value = F(w[2]));
                Frames(1);
                break;
            case "touch":
                Touch(new Vector2(F(w[1]), F(w[2])));
                break;
            case "drag":
                // Seconds is optional. With 0, FramesIn still gives one move, so the drag takes a
                // Began frame, one Moved frame and an Ended frame.
                Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), w.Length > 5 ? F(w[5]) : 0);
                break;
            case "pinch":
                // Without a fifth word a pinch lasts half a second.
                Pinch(new Vector2(F(w[1]), F(w[2])), F(w[3]), F(w[4]), w.Length > 5 ? F(w[5]) : 0.5f);
                break;
            case "key":
                // Key names match without regard to case, so "key space" and "key Space" are the
                // same. The key stays down for the waited frames, at least one, and is then
                // released without a further frame.
                KeyCode key = Enum.Parse<KeyCode>(w[1], true);
                Input.SetKey(key, true);
                Wait(F(w[2]));
                Input.SetKey(key, false);
                break;
            case "wait":
                Wait(F(w[1]));
                break;
            case "begin":
            case "end":
                // Reports a contact between two named objects, the second defaulting to Ball:
                // begin on "begin", end on "end". For example, "begin PortalA" makes PortalA and
                // the ball touch.
                Engine.Contact(Find<Transform>(w[1]).gameObject, Find<Transform>(w.Length > 2 ? w[2] : "Ball").gameObject, w[0] == "begin");
                Frames(1);
                break;
            case "scene":
                SceneManager.LoadScene(w[1]);
                Frames(1);
                break;
            case "ad":
                // "ready" and "unready" remove the third word from, or add it to, the set
                // Monetization.unready. Any other second word is parsed as a ShowResult and kept
                // as nextResult; an unknown one throws ArgumentException. No frame is stepped.
                if (w[1] == "ready")
                {
                    Monetization.unready.Remove(w[2]);
                }
                else if (w[1] == "unready")
                {
                    Monetization.unready.Add(w[2]);
                }
                else
                {
                    Monetization.nextResult = Enum.Parse<ShowResult>(w[1], true);
                }
                break;
            case "background":
            case "foreground":
                // Sends true for background and false for foreground, without stepping a frame.
                Engine.SendToAll("OnApplicationPause", w[0] == "background");
                break;
            case "quit":
                Application.Quit();
                quit = true;
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + w[0]);
                break;
        }
    }

    static float F(string s)
    {
        // The invariant culture makes the decimal separator a dot on every machine, so scripts of
        // commands read the same everywhere.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Steps the frames. A scene loaded in the last of them runs its first frame too, as no input
    /// reaches a scene before its scripts have started.
    /// </summary>
    public static void Frames(int count)
    {
        // Only the last Step's result is kept, so a load in an earlier frame gets no extra step.
        // With count 0 nothing is stepped at all.
        bool loaded = false;
        for (int i = 0; i < count; i++)
        {
            loaded = Engine.Step();
        }
        if (loaded)
        {
            Engine.Step();
        }
    }

    public static void Wait(float seconds)
    {
        Frames(FramesIn(seconds));
    }

    static int FramesIn(float seconds)
    {
        // Seconds become whole frames at the current Time.deltaTime, rounding ties to even and
        // never going below one. If deltaTime were 0.02, 1 s would give 50 frames and 0.01 s would
        // give 0.5, which rounds to 0 and is raised to 1.
        return Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
    }

    /// <summary>
    /// The active component T on an object of that name, or on a button whose label text is that
    /// name; "Name#N" is the N-th of them.
    /// </summary>
    public static T Find<T>(string name) where T : Component
    {
        int n = 1;
        // An optional #N suffix picks the N-th match: "Play#2" gives n = 2 and the name Play. hash
        // > 0 leaves a name that starts with # unsplit, and a non-numeric suffix throws
        // FormatException.
        int hash = name.LastIndexOf('#');
        if (hash > 0)
        {
            n = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
        }
        foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
        {
            // n only counts down on a match, because && skips the decrement otherwise. The N-th
            // match in the order FindObjectsOfType returns is the one given back.
            if ((c.name == name || Labelled(c.transform, name)) && --n == 0)
            {
                return c;
            }
        }
        // Program's command loop prints this message and reads on.
        throw new ArgumentException("Nothing active is called " + name);
    }

    static bool Labelled(Transform t, string label)
    {
        // Only direct children are checked, and the match needs a Button on t itself. A Text
        // nested deeper, or one under a non-button, does not label anything.
        foreach (Transform child in t)
        {
            Text text = child.GetComponent<Text>();
            if (text != null && text.text == label && t.GetComponent<Button>() != null)
            {
                return true;
            }
        }
        return false;
    }

    void Tap(string label)
    {
        Button b = Find<Button>(label);
        // A non-interactable button ignores the tap, but a frame still passes.
        if (b.interactable)
        {
            Safely(b.onClick.Invoke);
        }
        Frames(1);
    }

    void Hold(string label, float seconds)
    {
        (UnityAction down, UnityAction up) = held[Find<Button>(label)];
        // Press, wait at least one frame, release, then one more frame so the release is
        // processed.
        Safely(() => down());
        Wait(seconds);
        Safely(() => up());
        Frames(1);
    }

    /// <summary>As the engine's event system does, an exception from a control is logged.</summary>
    static void Safely(Action act)
    {
        try
        {
            act();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static Touch Finger(int id, Vector2 at, Vector2 delta, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = at, deltaPosition = delta, phase = phase };
    }

    static void Touches(params Touch[] touches)
    {
        // Touches are visible for exactly one frame and then cleared, so each phase is seen once
        // and no finger stays down between commands.
        Input.touches = touches;
        Frames(1);
        Input.touches = new Touch[0];
    }

    static void Touch(Vector2 at)
    {
        // Began and Ended land in two separate frames at the same point, with no movement.
        Touches(Finger(0, at, Vector2.zero, TouchPhase.Began));
        Touches(Finger(0, at, Vector2.zero, TouchPhase.Ended));
    }

    /// <summary>One finger from a to b: in one move, or spread over the given seconds.</summary>
    static void Drag(Vector2 a, Vector2 b, float seconds)
    {
        Touches(Finger(0, a, Vector2.zero, TouchPhase.Began));
        int steps = FramesIn(seconds);
        for (int i = 1; i <= steps; i++)
        {
            // Each Moved frame covers an equal share of the way with the same delta. For a =
            // (0,0), b = (10,0) and two steps, the finger is at (5,0) and then (10,0), each time
            // with delta (5,0), so Ended at b moves no further.
            Touches(Finger(0, a + (b - a) * i / steps, (b - a) / steps, TouchPhase.Moved));
        }
        Touches(Finger(0, b, Vector2.zero, TouchPhase.Ended));
    }

    /// <summary>Two fingers about a centre, side by side, going from one distance apart to another.</summary>
    static void Pinch(Vector2 centre, float from, float to, float seconds)
    {
        // half is half the fingers' separation along x. Finger 0 sits left of the centre and
        // finger 1 right of it.
        Vector2 half = new Vector2(from / 2, 0);
        Touches(Finger(0, centre - half, Vector2.zero, TouchPhase.Began), Finger(1, centre + half, Vector2.zero, TouchPhase.Began));
        int steps = FramesIn(seconds);
        // Each finger moves by step per frame, finger 0 the opposite way. From 100 to 200 over two
        // steps, step is (25,0) and half goes 50, 75, 100, so the fingers end 200 apart.
        Vector2 step = new Vector2((to - from) / 2 / steps, 0);
        for (int i = 1; i <= steps; i++)
        {
            half = new Vector2((from + (to - from) * i / steps) / 2, 0);
            Touches(Finger(0, centre - half, step * -1, TouchPhase.Moved), Finger(1, centre + half, step, TouchPhase.Moved));
        }
        // Ended reuses the last half from the loop, which is to/2 because steps is at least one.
        Touches(Finger(0, centre - half, Vector2.zero, TouchPhase.Ended), Finger(1, centre + half, Vector2.zero, TouchPhase.Ended));
    }

    /// <summary>
    /// What the screen shows: the camera, each object with a renderer, the wheel's turn, the
    /// coloured faces of a mesh and the active UI.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("scene: " + Engine.sceneName);
        // Every enabled camera is printed, but the last one found projects positions to the
        // screen. With none, screen coordinates are left out.
        Camera cam = null;
        foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
        {
            if (c.enabled)
            {
                cam = c;
                Console.WriteLine("camera: " + c.name + " at " + c.transform.position);
            }
        }
        foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>())
        {
            // Trails get no line of their own. Their material and emitting state are appended to
            // the owner's line instead.
            if (r is TrailRenderer)
            {
                continue;
            }
            Transform t = r.transform;
            string line = t.name + ": world " + t.position + (cam == null ? "" : " screen " + (Vector2)cam.WorldToScreenPoint(t.position));
            // A disabled renderer shows as hidden instead of its material name.
            line += ", turned " + Degrees(t.eulerAngles.z) + ", " + (r.enabled ? r.sharedMaterial.name : "hidden");
            TrailRenderer trail = t.GetComponent<TrailRenderer>();
            if (trail != null)
            {
                line += ", trail " + trail.sharedMaterial.name + (trail.emitting ? " on" : " off");
            }
            Console.WriteLine(line);
        }
        foreach (ExampleWheelController wheel in UnityEngine.Object.FindObjectsOfType<ExampleWheelController>())
        {
            Vector3 up = wheel.transform.up;
            float motion = wheel.motionVectorRenderer.sharedMaterial.GetFloat(Shader.PropertyToID("_MotionAmount"));
            // The turn about x comes from the up vector's z and y: up = (0,0,1) gives atan2(1,0),
            // which prints as 90 deg. The zero section of the format makes a small negative such
            // as -0.004 print 0.00.
            Console.WriteLine(wheel.name + ": turned " + Degrees((float)Math.Atan2(up.z, up.y) * Mathf.Rad2Deg) + " about x, _MotionAmount " + motion.ToString("0.00;-0.00;0.00", CultureInfo.InvariantCulture));
        }
        foreach (pb_Object mesh in UnityEngine.Object.FindObjectsOfType<pb_Object>())
        {
            for (int i = 0; i < mesh.faces.Length; i++)
            {
                // Only faces whose colour differs from white are listed, with their index.
                if (mesh.faces[i].color != Color.white)
                {
                    Console.WriteLine(mesh.name + ": face " + i + " " + mesh.faces[i].color);
                }
            }
        }
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            // Each UI tree is walked from a parentless RectTransform. A root that carries an
            // EventSystem, such as a level's IdentifyCanvas, is left out.
            if (t is RectTransform && t.parent == null && t.GetComponent<UnityEngine.EventSystems.EventSystem>() == null)
            {
                ShowUi(t, 0);
            }
        }
    }

    static string Degrees(float angle)
    {
        // The third format section takes any value that rounds to zero, so -0.3 prints "0 deg"
        // rather than "-0 deg", while 359.6 prints "360 deg".
        return angle.ToString("0;-0;0", CultureInfo.InvariantCulture) + " deg";
    }

    static void ShowUi(Transform t, int depth)
    {
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        // A leaf with neither Text nor Image adds nothing and is skipped.
        if (text == null && image == null && t.childCount == 0)
        {
            return;
        }
        // Each depth level indents by two spaces.
        string line = new string(' ', depth * 2) + t.name;
        if (text != null)
        {
            line += ": \"" + text.text + "\"";
        }
        if (image != null && image.sprite != null)
        {
            line += " [" + image.sprite.name + "]";
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
        {
            // Inactive children and everything below them are left out, so hidden panels drop out
            // of the dump until a script shows them.
            if (child.gameObject.activeSelf)
            {
                ShowUi(child, depth + 1);
            }
        }
    }
}
