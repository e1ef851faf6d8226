// The start: plays the engine's part on a phone. It registers scene 0, loads it and runs frames,
// reading one command a line: click NAME, key NAME, scroll NAME VALUE, wait SECONDS, show [NAME], quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Maps each resettable static field to its value just after its class constructor ran,
    /// recorded on the first Start only; a reference-type field gets back that same object, not a
    /// copy of its contents.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    // A fresh start, as a new process would have it: the game's and the stand-ins' static fields
    // go back to their first values before the engine boots and loads scene 0.
    public static void Start(int? seed = null)
    {
        // Static fields declared on any type in the game's and the engine's assemblies; open
        // generic types are skipped since their fields cannot be read, and so are constants and
        // readonly fields, which therefore keep their values across Starts.
        IEnumerable<FieldInfo> statics = new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (initialStatics == null)
        {
            // Running each declaring type's class constructor first makes the snapshot hold
            // initializer values rather than the defaults of types not yet touched.
            foreach (FieldInfo f in statics) RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle);
            initialStatics = statics.ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (KeyValuePair<FieldInfo, object> f in initialStatics) f.Key.SetValue(null, f.Value);
        Engine.Boot();
        // Seeding after the reset keeps the reset from putting back any random state held in a
        // static field.
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        Engine.scenes[0] = Scene0.Build;
        Engine.LoadScene(0);
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Splits at the first space only, into the command and the rest as one argument, so
        // "scroll GlobalScroll 0.5" gives "scroll" and "GlobalScroll 0.5".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                // Takes the first match in Engine.All's order; a throwing listener is logged and
                // the command still ends with a frame.
                Button button = Engine.All().Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null && b.name == argument && b.interactable);
                if (button == null) Console.WriteLine("no active button " + argument);
                else
                    try { button.onClick.Invoke(); }
                    catch (Exception e) { Engine.LogException(e); }
                break;
            case "key":
                // The name must match a KeyCode member exactly, case included; it is stored before
                // the frame at the end of Run.
                Engine.pressedKey = Enum.Parse<KeyCode>(argument);
                break;
            case "scroll":
                string[] parts = argument.Split(' ');
                ScrollRect scroll = Engine.All().Select(go => go.GetComponent<ScrollRect>()).FirstOrDefault(s => s != null && s.name == parts[0]);
                if (scroll == null) Console.WriteLine("no active scroll view " + parts[0]);
                else scroll.verticalNormalizedPosition = float.Parse(parts[1], CultureInfo.InvariantCulture);
                break;
            case "wait":
                // Seconds become frames at 60 per second; the loop starts at 1 because Run's
                // closing frame supplies the last one, so "wait 0.5" gives 30 frames, 29 here and
                // 1 after, and "wait 0" still gives 1.
                int frames = (int)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) * 60);
                for (int i = 1; i < frames && !Engine.quit; i++) Engine.Frame();
                break;
            case "show":
                if (argument == "") ShowScreen();
                else ShowObject(argument);
                break;
            case "quit":
                Engine.quit = true;
                return;
            // Blank lines, quit and unknown commands return before the closing frame and advance
            // nothing.
            case "":
                return;
            default:
                Console.WriteLine("unknown command: " + line + " (click NAME, key NAME, scroll NAME VALUE, wait SECONDS, show [NAME], quit)");
                return;
        }
        // Every command that reaches this point gets one more frame.
        if (!Engine.quit) Engine.Frame();
    }

    static void ShowScreen()
    {
        GameObject canvas = GameObject.Find("Canvas");
        // Lists only active panels under Canvas; beneath each, at any depth, objects with an
        // enabled Text print name and text, and interactable buttons print their name in brackets.
        foreach (Transform panel in canvas.transform.children.Where(p => p.gameObject.activeSelf))
        {
            Console.WriteLine("== " + panel.name + " ==");
            foreach (GameObject go in Engine.All().Where(o => o != panel.gameObject && IsUnder(o.transform, panel)))
            {
                Text text = go.GetComponent<Text>();
                Button button = go.GetComponent<Button>();
                if (text != null && text.enabled) Console.WriteLine("  " + go.name + ": " + text.text);
                if (button != null && button.interactable) Console.WriteLine("  [" + go.name + "]");
            }
        }
        CubePathGenerator path = UnityEngine.Object.FindObjectOfType(typeof(CubePathGenerator)) as CubePathGenerator;
        GameObject cursor = GameObject.Find("PlayerPos");
        if (path != null && cursor != null && GameObject.Find("GameplayUI") != null)
        {
            float x = cursor.transform.position.x;
            string steps = "";
            // Up to five Cube-tagged path cubes more than 0.1 above the cursor, lowest first, each
            // told as right or left of the one before, starting from the cursor's x: cursor x 0
            // with cubes at 0.5 then 0 prints " right left"; an equal x counts as left.
            foreach (GameObject cube in path.mCubePath.Where(c => c != null && c.CompareTag("Cube") && c.transform.position.y > cursor.transform.position.y + 0.1f).OrderBy(c => c.transform.position.y).Take(5))
            {
                steps += cube.transform.position.x > x ? " right" : " left";
                x = cube.transform.position.x;
            }
            Console.WriteLine("steps ahead:" + steps);
        }
        if (BannerView.current != null) Console.WriteLine("banner: " + (BannerView.current.shown ? "shown" : "hidden"));
        foreach (string label in Engine.guiLabels) Console.WriteLine("gui: " + label);
    }

    static bool IsUnder(Transform t, Transform root)
    {
        // Starts at the parent, so an object is never under itself.
        for (t = t.parent; t != null; t = t.parent)
            if (t == root) return true;
        return false;
    }

    static void ShowObject(string name)
    {
        GameObject go = Engine.All(false).FirstOrDefault(o => o.name == name);
        if (go == null)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        string line = name + ": active " + go.activeInHierarchy + ", position " + go.transform.position;
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null) line += ", sprite " + sprite.sprite?.name;
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer?.material != null) line += ", material " + renderer.material.name + " " + renderer.material.color + " offset " + renderer.material.mainTextureOffset;
        Image image = go.GetComponent<Image>();
        if (image != null) line += ", image " + image.sprite?.name + " " + image.color + " fill " + image.fillAmount;
        Text text = go.GetComponent<Text>();
        if (text != null) line += ", text " + text.text + " " + text.color;
        Animation animation = go.GetComponent<Animation>();
        if (animation != null) line += ", animation " + (animation.isPlaying ? "playing" : "stopped");
        Console.WriteLine(line);
    }
}
