/*
 * Runs the program. A reader thread feeds console lines into a queue, and the main loop hands each
 * line to Session.Execute. At a terminal, the loop runs a frame whenever no line arrives within
 * one frame time. Session registers the scene builders and starts Intro, then maps commands to
 * mouse, key and timing calls on Host. It also resolves slash paths to objects, invokes named
 * public methods by reflection and prints object trees with each component's state. Click, mouse
 * and key commands each run one frame after acting.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// Does Unity's part: builds each scene's objects, runs frames and turns typed commands into
// clicks, drags and keys. Typed at a terminal, frames also run in real time between commands.
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Session.Begin();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // This is a background thread, so quitting does not wait for ReadLine to return.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            // This marks the end of input; once the queue is also empty, IsCompleted ends the main
            // loop.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Host.quit && !lines.IsCompleted)
        {
            string line;
            // With redirected input the wait is -1, which blocks until a line arrives, so frames
            // run only through commands. At a terminal the wait is FrameTime in milliseconds,
            // truncated: 1/60 s gives 16 ms, after which one frame runs. TryTake also returns
            // false once the queue is completed and empty.
            if (lines.TryTake(out line, Console.IsInputRedirected ? -1 : (int)(Host.FrameTime * 1000)))
                Session.Execute(line);
            else if (!Console.IsInputRedirected)
                Host.Frame();
        }
    }
}

public static class Session
{
    public static void Begin()
    {
        // These are the names used to load a scene, such as the HomeScreen argument of Splash's
        // event.
        Host.AddScene("Intro", MenuScenes.Intro);
        Host.AddScene("PreloadScene", MenuScenes.Preload);
        Host.AddScene("Splash", MenuScenes.Splash);
        Host.AddScene("HomeScreen", MenuScenes.Home);
        Host.AddScene("SelectMenu", MenuScenes.Select);
        Host.AddScene("SpaSalon", SpaScene.Build);
        Host.AddScene("FacePaintSalon", FacePaintScene.Build);
        Host.AddScene("DressUp", DressUpScenes.DressUp);
        Host.AddScene("FinalScreen", DressUpScenes.Final);
        Host.Start("Intro");
    }

    public static void Execute(string line)
    {
        // Runs of spaces collapse, so "click  A/B   Foo" gives three words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "click":
                if (words.Length < 3)
                    break;
                // Words after the method are joined with single spaces into one argument, so
                // "click X Say hello  there" passes "hello there"; with no fourth word the
                // argument is null.
                Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                Host.Frame();
                return;
            case "press":
            // press and move do the same thing: they set the mouse to that point with the button
            // held.
            case "move":
                if (words.Length < 3)
                    break;
                Host.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0), true);
                Host.Frame();
                return;
            case "release":
                // The mouse keeps its last position and the button is released.
                Host.SetMouse(Input.mousePosition, false);
                Host.Frame();
                return;
            case "key":
                // Only B and Escape are accepted; any other key falls through to the usage line.
                if (words.Length < 2 || (words[1] != "B" && words[1] != "Escape"))
                    break;
                Host.PressKey(words[1] == "B" ? KeyCode.B : KeyCode.Escape);
                Host.Frame();
                return;
            case "wait":
                if (words.Length < 2)
                    break;
                Host.Run(Number(words[1]));
                return;
            case "show":
                if (words.Length < 2)
                    break;
                // Inactive objects are found too, so hidden panels can be printed.
                GameObject shown = Find(words[1], false);
                if (shown == null)
                    Host.Output.WriteLine("nothing at " + words[1]);
                else
                    Show(shown, 0);
                return;
            case "quit":
                Host.quit = true;
                return;
        }
        // Unknown commands, and commands missing their words, reach this usage line through break.
        Host.Output.WriteLine("commands: click PATH METHOD [ARG] | press X Y | move X Y | release | key Escape|B | wait SECONDS | show PATH | quit");
    }

    /// <summary>
    /// Invariant culture makes "." the decimal point; text that is not a number throws
    /// FormatException from float.Parse.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    // A path of object names from a scene root; a part #N stands for the Nth child.
    public static GameObject Find(string path, bool activeOnly)
    {
        string[] parts = path.Split('/');
        // Every root with the first name is tried in turn, and the first whose path resolves (and
        // is active, if asked) is returned.
        foreach (GameObject root in Host.SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
        {
            Transform at = root.transform;
            for (int i = 1; i < parts.Length && at != null; i++)
            {
                int index;
                // "#2" picks child 2; an index past the last child yields null, and a "#x" that is
                // not a number is looked up as a child name.
                if (parts[i].StartsWith("#") && int.TryParse(parts[i].Substring(1), out index))
                    at = index < at.childCount ? at.GetChild(index) : null;
                else
                    at = at.Find(parts[i]);
            }
            // Only the final object's activeInHierarchy is checked; a one-part path returns the
            // root itself.
            if (at != null && (!activeOnly || at.gameObject.activeInHierarchy))
                return at.gameObject;
        }
        return null;
    }

    static void Click(string path, string method, string argument)
    {
        // The store's callback: only a purchase, which the store here never reports, may call it.
        if (method == "OnUnlockItemsBought")
        {
            Host.Output.WriteLine(method + " is not a button");
            return;
        }
        // Unlike show, click needs the target to be active in the hierarchy.
        GameObject target = Find(path, true);
        if (target == null)
        {
            Host.Output.WriteLine("no active object at " + path);
            return;
        }
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            // GetMethods lists public methods only. Among same-name methods with at most one
            // parameter, the one whose parameter count matches whether an argument was given is
            // sorted first. With Foo() and Foo(int), "click X Foo" picks Foo() and "click X Foo 3"
            // picks Foo(int).
            MethodInfo info = script.GetType().GetMethods()
                .Where(m => m.Name == method && m.GetParameters().Length <= 1)
                .OrderBy(m => m.GetParameters().Length == (argument == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
            if (info == null)
                continue;
            ParameterInfo[] parameters = info.GetParameters();
            // A one-parameter method called with no argument gets a default from Convert, such as
            // 0 for int.
            object[] args = parameters.Length == 0 ? new object[0] : new[] { Convert(argument, parameters[0].ParameterType) };
            try
            {
                // Only the first component with a matching method is invoked; later components are
                // not tried.
                info.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                // Exceptions thrown inside the invoked method are logged and the command ends
                // normally; a failure in Convert, such as a bad int, is not caught here.
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return;
        }
        Host.Output.WriteLine("no script at " + path + " has " + method);
    }

    static object Convert(string argument, Type type)
    {
        // With no argument, a string parameter gets "", a value type gets its default (0, false),
        // and any other reference type gets null.
        if (argument == null)
            return type == typeof(string) ? "" : type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(int))
            return int.Parse(argument, CultureInfo.InvariantCulture);
        if (type == typeof(float))
            return Number(argument);
        if (type == typeof(bool))
            return bool.Parse(argument);
        // A GameObject argument is read as a path and resolved even when inactive.
        if (type == typeof(GameObject))
            return Find(argument, false);
        // Any other parameter type receives the raw string.
        return argument;
    }

    static void Show(GameObject go, int depth)
    {
        // Each depth level adds two spaces of indent.
        StringBuilder line = new StringBuilder(new string(' ', depth * 2));
        // This prints activeSelf, so a child of a hidden parent can still show [active].
        line.Append(go.name).Append(go.activeSelf ? " [active]" : " [inactive]");
        // The position is the world one, not the local one, so the canvas root prints at (640,
        // 360). The "0.#" format keeps at most one decimal, so 12.34 prints as 12.3.
        Vector3 position = go.transform.position;
        line.Append(" at (").Append(position.x.ToString("0.#", CultureInfo.InvariantCulture)).Append(", ")
            .Append(position.y.ToString("0.#", CultureInfo.InvariantCulture)).Append(")");
        foreach (Component c in go.GetComponents<Component>())
        {
            string state = Describe(c);
            if (state != null)
                line.Append(" | ").Append(state);
        }
        Host.Output.WriteLine(line);
        // The walk is depth-first over all children, inactive ones included.
        for (int i = 0; i < go.transform.childCount; i++)
            Show(go.transform.GetChild(i).gameObject, depth + 1);
    }

    /// <summary>
    /// A null asset prints none, and an asset with a null name prints unnamed.
    /// </summary>
    static string Name(UnityEngine.Object asset) { return asset == null ? "none" : asset.name ?? "unnamed"; }

    static int NotTransparent(Texture2D texture)
    {
        byte[] data = texture.GetRawTextureData();
        int count = 0;
        // The loop reads the alpha byte of each 4-byte pixel, at offsets 3, 7, 11 and so on; a
        // fully transparent 512×512 layer gives 0.
        for (int i = 3; i < data.Length; i += 4)
            if (data[i] != 0)
                count++;
        return count;
    }

    static string Describe(Component c)
    {
        switch (c)
        {
            // Transforms add nothing to the line.
            case Transform _:
                return null;
            case Image image:
                return "Image " + Name(image.sprite) + (image.enabled ? "" : " (disabled)");
            case RawImage raw:
                return "RawImage " + Name(raw.texture) + (raw.texture is Texture2D texture ? ", " + NotTransparent(texture) + " pixels not transparent" : "");
            case Text text:
                return "Text \"" + text.text + "\"";
            case Button button:
                return "Button" + (button.interactable ? "" : " (not interactable)");
            case AdvancedMobilePaint.AdvancedMobilePaint paint:
                return "Paint " + paint.CountPaintedPixels() + " pixels changed" + (paint.drawEnabled ? ", drawing" : "");
            case Animator animator:
                return "Animator " + (animator.currentState ?? "-") + (animator.enabled ? "" : " (disabled)");
            case AudioSource audio:
                return "AudioSource" + (audio.isPlaying ? " playing" : "") + (audio.mute ? " muted" : "");
            case ParticleSystem particles:
                return "ParticleSystem" + (particles.isPlaying ? " playing" : " stopped");
            case Collider collider:
                return c.GetType().Name + (collider.enabled ? "" : " (disabled)");
            case MeshRenderer renderer:
                return "MeshRenderer" + (renderer.enabled ? "" : " (disabled)");
            case ScrollNativeAdHelper ad:
                return "ScrollNativeAdHelper" + (ad.visible ? " visible" : " not visible");
            // The first matching case wins, so Behaviour comes last to let the more specific
            // component types above it match first.
            case Behaviour behaviour:
                return c.GetType().Name + (behaviour.enabled ? "" : " (disabled)");
        }
        // A component that matches no case prints only its type name.
        return c.GetType().Name;
    }
}
