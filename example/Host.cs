/*
 * Reads commands from standard input and turns each one into simulated input: it fires Handler
 * components on the objects it finds, sets the Input state, or invokes trigger methods on both
 * sides of a contact. Run parses one line into an action and a frame count. Frames runs that
 * action inside the first frame, keeps stepping while a scene load is pending, then prints every
 * active Text. A failing command prints its error, and the loop reads on. Show prints the active
 * tree with each object's place, angle, scale and notable component state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host program: builds a scene, runs the frame loop and hands the player's commands, one a line,
// to the scripts. After each command it prints the active labels.
public static class Host
{
    const string Help = "commands: press NAME [N] | type NAME TEXT | hold X Y | move X Y | release | tilt Z | frames N"
        + " | enter K NAME [N] | exit K NAME [N] | paint I J | load SCENE | show | help";

    public static void Main(string[] args)
    {
        Console.WriteLine(Help);
        Scenes.Register();
        // With no argument the Main scene is loaded through Run, like a typed load command, so its
        // frames run and its labels print.
        Run("load " + (args.Length > 0 ? args[0] : "Main"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Any exception from a command, such as a missing word or a number that does not
            // parse, is printed, and only that line is lost.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        int frames = 1;
        Action act = null;
        switch (w[0])
        {
            case "press":
                // While any active object is named NoTouchPanel, the press is refused; act stays
                // null, yet one empty frame still runs below.
                if (Active().Any(go => go.name == "NoTouchPanel")) { Console.WriteLine("(blocked)"); break; }
                // Nth reads the optional count and gives 1 when it is absent, so "press Retry 2"
                // picks the second active Retry in object order.
                GameObject button = Find(w[1], Nth(w, 2));
                act = () => Fire(button, "click");
                break;
            case "type":
                InputField field = Find(w[1], 1).GetComponent<InputField>();
                act = () =>
                {
                    // The words after the name are rejoined with single spaces, so runs of spaces
                    // typed in TEXT collapse to one.
                    field.text = string.Join(" ", w.Skip(2));
                    Fire(field.gameObject, "endEdit");
                };
                break;
            case "hold":
            case "move":
                // move only sets the pointer. hold also sets held and down, and the frame clears
                // down at its end, so down lasts one frame.
                Input.mousePosition = new Vector3(F(w[1]), F(w[2]));
                if (w[0] == "move") break;
                Input.held = Input.down = true;
                act = () => { foreach (GameObject go in Active()) Fire(go, "down"); };
                break;
            case "release":
                Input.held = false;
                act = () => { foreach (GameObject go in Active()) Fire(go, "up"); };
                break;
            case "tilt":
                Input.acceleration = new Vector3(0, 0, F(w[1]));
                break;
            case "frames":
                frames = int.Parse(w[1]);
                break;
            case "enter":
            case "exit":
                GameObject candy = Find("Candy", int.Parse(w[1])), other = Find(w[2], Nth(w, 3));
                act = () => Contact(w[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", candy, other);
                break;
            case "paint":
                // The cell's event trigger, with the pointer held over it.
                StageChipInfo cell = Active().Select(go => go.GetComponent<StageChipInfo>()).First(c => c != null && c.i == int.Parse(w[1]) && c.j == int.Parse(w[2]));
                // held brackets exactly one frame whose input is the cell's ChangeStageData.
                // frames is zero, so Frames adds no further frame; it only waits out loading and
                // prints.
                Input.held = true;
                Engine.Frame(cell.ChangeStageData);
                Input.held = false;
                frames = 0;
                break;
            case "load":
                Engine.LoadScene(w[1]);
                break;
            case "show":
                foreach (GameObject go in Active().Where(go => go.transform.parent == null))
                    Show(go, 0);
                break;
            case "help":
                Console.WriteLine(Help);
                break;
            default:
                Console.WriteLine("unknown command; " + Help);
                return;
        }
        Frames(frames, act);
    }

    // A scene that the scripts load is built and started before the player sees it.
    static void Frames(int n, Action act = null)
    {
        // act runs in the first of the n frames only; with n of zero it never runs.
        for (int i = 0; i < n; i++)
            Engine.Frame(i == 0 ? act : null);
        while (Engine.loading)
            Engine.Frame();
        Console.WriteLine("labels: " + string.Join(" | ", Active().SelectMany(go => go.GetComponents<Text>()).Select(t => t.gameObject.name + ": " + t.text)));
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static int Nth(string[] w, int i) => w.Length > i ? int.Parse(w[i]) : 1;

    /// <summary>
    /// This is a snapshot list, so callers may fire handlers that create or destroy objects while
    /// they iterate.
    /// </summary>
    static IEnumerable<GameObject> Active() => Engine.objects.Where(go => go.activeInHierarchy).ToList();

    // The n-th active object whose name (a clone's too) or tag is the one given.
    static GameObject Find(string name, int n)
    {
        // n counts from 1. Skip with n of 0 or less skips nothing, which gives the first match.
        GameObject found = Active().Where(go => go.name == name || go.name == name + "(Clone)" || go.tag == name).Skip(n - 1).FirstOrDefault();
        return found ?? throw new ArgumentException("no active " + name + " number " + n);
    }

    static void Fire(GameObject go, string on)
    {
        // Every handler for that event fires, in the order added; the stage select Back button,
        // for one, runs ToTitle before it hides its panel.
        foreach (Handler h in go.GetComponents<Handler>())
            if (h.on == on) h.Fire();
    }

    // As the engine would: both objects need a collider that is on; each side hears of the other.
    static void Contact(string method, GameObject a, GameObject b)
    {
        // Only the first enabled collider on each side counts. The Candy built in Scenes has both
        // colliders disabled, so it gives no contact until one is enabled.
        Collider2D ca = a.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled), cb = b.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled);
        if (ca == null || cb == null) { Console.WriteLine("(no contact)"); return; }
        foreach ((GameObject go, Collider2D other) in new[] { (a, cb), (b, ca) })
            foreach (Component c in go.GetComponents<MonoBehaviour>())
                c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, new object[] { other });
    }

    static void Show(GameObject go, int depth)
    {
        Transform t = go.transform;
        string line = new string(' ', depth * 2) + go.name + (go.tag != "Untagged" ? " #" + go.tag : "") + $" @{t.localPosition.x:0.##},{t.localPosition.y:0.##}";
        // Reads the angle about z from the quaternion. At 90 degrees, z and w are both about
        // 0.7071; atan2 gives 45, doubled to 90. Results beyond ±180 are folded, so 270 prints as
        // -90.
        float angle = (float)Math.Round(2 * Math.Atan2(t.localRotation.z, t.localRotation.w) * 180 / Math.PI, 1);
        if (angle != 0) line += " angle " + (angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle);
        if (t.localScale.x != 1 || t.localScale.y != 1) line += $" scale {t.localScale.x:0.##}";
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text text: line += $" \"{text.text}\" {text.color}"; break;
                case InputField input: line += $" [{input.text}]"; break;
                case SVGImage image: line += $" {image.vectorGraphics?.name} {image.color}"; break;
                case SVGRenderer renderer: line += $" {renderer.vectorGraphics?.name} {renderer.color}"; break;
                case Camera camera: line += $" background {camera.backgroundColor}"; break;
                case Rigidbody2D body when body.velocity.x != 0 || body.velocity.y != 0: line += $" velocity {body.velocity.x:0.##},{body.velocity.y:0.##}"; break;
                case Animation animation when animation.isPlaying: line += " playing " + animation.clip.wrapMode; break;
            }
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
            if (child.gameObject.activeInHierarchy) Show(child.gameObject, depth + 1);
    }
}
