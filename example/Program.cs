/*
 * Builds the game's scene from named objects and plays it from standard input. Load hands Layout
 * to Engine, queues scene 0 and runs one frame; in that frame Engine clears its objects, calls
 * Layout, then sends Awake, Start and Update. Each input line goes to Run, which sets a key,
 * messages a shown object or picks a frame count, and then steps that many frames. Status prints a
 * one-line summary after the load and after each line.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Starts the game's scene on the engine stand-in and plays the engine's part, one command a line
// on standard input; after each command a status line is printed.
Scene.Load();
Console.WriteLine(Scene.Status());
string line;
// Reading stops at end of input or once a message has called Application.Quit; hasQuit is tested
// first, so no further line is read after a quit.
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    Scene.Run(line);
    Console.WriteLine(Scene.Status());
}

/// <summary>
/// The game's scene, laid out as Unity's loader would, and the commands that stand in for the
/// player's taps and keys.
/// </summary>
public static class Scene
{
    /// <summary>The time of one frame, in seconds.</summary>
    public const float Step = 0.125f;

    public static void Load()
    {
        Engine.layout = Layout;
        SceneManager.LoadScene(0);
        Engine.Frame(Step);
    }

    static void Layout()
    {
        // Place's flag decides whether an object starts active; GameObject.Find sees only active
        // objects, so a hidden object takes no command until the game shows it.
        Manger manger = Place("Manger", true).AddComponent<Manger>();
        manger.Terrain = Place("Terrain");
        manger.terrain2 = Place("terrain2");
        manger.Playui = Place("Playui");
        manger.Menui = Place("Menui", true);
        manger.carslt = Place("carslt", true);
        manger.levelslt = Place("levelslt");
        manger.pausepanel = Place("pausepanel");
        manger.quitpanel = Place("quitpanel");
        manger.failed = Place("failed");
        // Set writes non-public fields, so the name must match a private instance field exactly,
        // or GetField returns null and SetValue throws.
        Set(manger, "MiniMap", Place("MiniMap"));
        Set(manger, "QuitePanel", Place("QuitePanel"));
        Set(manger, "Timetext", Place("Timetext", true).AddComponent<Text>());
        Set(manger, "LevelTwolocked", Place("LevelTwolocked", true));
        Set(manger, "LevelThreelocked", Place("LevelThreelocked", true));
        Set(manger, "levelselectedpanel", Enumerable.Range(0, 3).Select(i => Place("levelselectedpanel" + i)).ToArray());
        Set(manger, "otherlock", new[] { 10, 18, 19, 20, 22, 23, 24, 25, 26, 27, 28, 29, 30 }.Select(n => Place("Lock" + n, true)).ToArray());

        // stages shares the Manger object, so a command sent to Manger also reaches stages'
        // methods.
        stages stages = manger.gameObject.AddComponent<stages>();
        GameObject complete = Place("Complete");
        // Stage1 sits at index 0, matching myStart's levels[LeveleSelected - 1].
        stages.levels = Enumerable.Range(1, 30).Select(n => Place("Stage" + n)).ToArray();
        foreach (GameObject stage in stages.levels)
        {
            stage.AddComponent<gamepeople>().LevelComplete = complete;
        }
        stages.cars = Enumerable.Range(0, 3).Select(i => Place("Car" + i)).ToArray();
        foreach (GameObject car in stages.cars)
        {
            // civilian and gamepeople compare against the "player" tag; the Collider is what Run
            // hands to OnTriggerEnter, found only while the car is shown.
            car.tag = "player";
            car.AddComponent<RCC_CarControllerV3>();
            car.AddComponent<Collider>();
        }

        Place("Civilian", true).AddComponent<civilian>();
        // Every button shares this one lock sprite, and each Image starts with its own sprite;
        // Status counts a level as locked only when the Image holds this very instance, compared
        // by reference.
        Sprite lockSprite = new Sprite();
        for (int n = 1; n <= 30; n++)
        {
            GameObject button = Place("Button" + n, true);
            Locked locked = button.AddComponent<Locked>();
            locked.LevelNumber = n;
            locked.LockedImage = lockSprite;
            button.AddComponent<Image>().sprite = new Sprite();
        }
        GameObject fence = Place("Fence", true);
        fence.AddComponent<MeshRenderer>();
        Set(fence.AddComponent<FenceAnimator>(), "_animationSpeed", 0.5f);
    }

    static GameObject Place(string name, bool shown = false)
    {
        GameObject o = new GameObject(name);
        o.SetActive(shown);
        return o;
    }

    static void Set(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, value);
    }

    /// <summary>
    /// "OBJECT MESSAGE [ARGUMENT]", "Escape" or "wait SECONDS", then the frames.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "Escape")
        {
            Input.keyDown = KeyCode.Escape;
        }
        else if (words[0] == "wait")
        {
            // Seconds become whole frames, rounded down and at least one: wait 1 gives 8 frames,
            // wait 3.75 gives 30, and wait 0.1 gives 0, which is raised to 1.
            frames = Math.Max(1, (int)(float.Parse(words[1]) / Step));
        }
        else if (GameObject.Find(words[0]) == null || words.Length < 2)
        {
            Console.WriteLine("no shown object " + words[0] + " to message");
            return;
        }
        else
        {
            object argument = null;
            if (words.Length > 2)
            {
                // A number goes in as an int, as in "Manger carselect 2"; any other word names a
                // shown object whose Collider is passed, and null is passed if none is found.
                argument = int.TryParse(words[2], out int number) ? number : GameObject.Find(words[2])?.GetComponent<Collider>();
            }
            GameObject.Find(words[0]).SendMessage(words[1], argument);
        }
        // The message runs before the frames, so the same command's Update already sees its
        // effect.
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(Step);
        }
    }

    /// <summary>
    /// The shown objects that the game switches, the timer, the fence's offset and the locked levels.
    /// </summary>
    public static string Status()
    {
        string[] fixedNames = { "Manger", "Civilian", "Fence", "Timetext" };
        GameObject[] buttons = Engine.objects.Where(o => o.GetComponent<Locked>() != null).ToArray();
        return "shown: " + string.Join(" ", Engine.objects.Where(o => o.activeSelf && !fixedNames.Contains(o.name) && !buttons.Contains(o)).Select(o => o.name))
            + " | timer " + GameObject.Find("Timetext").GetComponent<Text>().text
            + " | fence " + GameObject.Find("Fence").GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").x
            + " | locked " + string.Join(" ", buttons.Where(b => b.GetComponent<Image>().sprite == b.GetComponent<Locked>().LockedImage).Select(b => b.GetComponent<Locked>().LevelNumber));
    }
}
