// The start: a console program that does Unity's part for the game's scripts. It builds the scenes
// (Scenes.cs), runs frames, and turns typed commands into taps and trigger contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public const float FrameSeconds = 0.02f;

    static void Main()
    {
        const string prefs = "playerprefs.txt";
        Start(prefs);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
        PlayerPrefs.Save(prefs);
    }

    /// <summary>Starts a fresh game (statics reset) with the PlayerPrefs of the file, if any, on the first scene.</summary>
    public static void Start(string prefsFile = null)
    {
        Engine.Reset(typeof(MainUIController).Assembly);
        if (prefsFile != null) PlayerPrefs.Load(prefsFile);
        Scenes.Register();
        Engine.LoadScene("Starter");
        Frame();
    }

    /// <summary>Runs one command line in a frame of its own; see README.md.</summary>
    public static void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        if ((w[0] == "slide" || w[0] == "where") && Find(w[1]) == null)
        {
            Engine.Write("No object " + w[1]);
            return;
        }
        switch (w[0])
        {
            case "click":
                Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                break;
            case "enter":
                Enter(w[1]);
                break;
            case "slide":
                Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
                break;
            case "wait":
                Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                return;
            case "screen":
                Frame();
                Engine.Write(Screen());
                return;
            case "where":
                Frame();
                Engine.Write(w[1] + " at " + Find(w[1]).transform.position + " rotation " + Find(w[1]).transform.rotation);
                return;
            default:
                Engine.Write("Unknown command: " + line);
                return;
        }
        Frame();
    }

    /// <summary>A frame, and after a scene load the next one, in which the new scene starts.</summary>
    public static void Frame()
    {
        while (Engine.Frame(FrameSeconds)) { }
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameSeconds); i++) Engine.Frame(FrameSeconds);
    }

    /// <summary>The object of that name, the newest active one first, else an inactive one.</summary>
    public static GameObject Find(string name)
    {
        var all = Engine.roots.ToList().SelectMany(Engine.Tree).Where(g => g.name == name).ToList();
        return all.LastOrDefault(g => g.activeInHierarchy) ?? all.LastOrDefault();
    }

    /// <summary>A tap, as a button's On Click does it.</summary>
    public static void Click(string objectName, string method, string arg = null)
    {
        var target = Find(objectName);
        if (target == null)
            Engine.Write("Tap refused: no object " + objectName);
        else if (target.GetComponent<Button>() is Button b && !b.interactable)
            Engine.Write("Tap refused: " + objectName + " is not interactable");
        else if (method == "SetActive")
            target.SetActive(bool.Parse(arg));
        else if (!target.activeInHierarchy)
            Engine.Write("Tap refused: " + objectName + " is not shown");
        else
        {
            for (var t = target.transform; t != null; t = t.parent)
                if (t.gameObject.SendMessage(method, arg)) return;
            Engine.Write("Tap: no " + method + " on " + objectName + " or its parents");
        }
    }

    /// <summary>The car touches a trigger: both sides get OnTriggerEnter with the other's collider.</summary>
    public static void Enter(string objectName)
    {
        var car = GameObject.Find("Car");
        var trigger = Find(objectName);
        if (car == null || trigger == null || !trigger.activeInHierarchy)
        {
            Engine.Write("No car or no active " + objectName + " to enter");
            return;
        }
        car.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
        trigger.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
    }

    /// <summary>The scene's name, then each active object, indented under its parent, with what it shows.</summary>
    public static string Screen()
    {
        var text = new StringBuilder("Scene " + Engine.sceneName + "\n");
        void Print(GameObject g, int depth)
        {
            if (!g.activeInHierarchy) return;
            text.Append(new string(' ', depth * 2)).Append(g.name);
            if (g.GetComponent<Text>() is Text t) text.Append(" \"" + t.text + "\"");
            if (g.GetComponent<Image>() is Image i && (i.sprite != null || i.fillAmount < 1))
                text.Append(" [" + i.sprite?.name + (i.fillAmount < 1 ? FormattableString.Invariant($" fill {i.fillAmount:F2}") : "") + "]");
            if (g.GetComponent<Button>() is Button b) text.Append(b.interactable ? " (button)" : " (button, not interactable)");
            if (g.GetComponent<Slider>() is Slider s) text.Append(FormattableString.Invariant($" slider {s.value:F2}"));
            foreach (var a in g.GetComponents<AudioSource>())
            {
                if (a.playing) text.Append(" playing " + a.clip?.name);
                if (Time.realtime < a.oneShotEnd) text.Append(" playing " + a.oneShot?.name);
            }
            text.Append('\n');
            foreach (Transform child in g.transform) Print(child.gameObject, depth + 1);
        }
        foreach (var g in Engine.roots.ToList()) Print(g, 0);
        return text.ToString().TrimEnd();
    }
}
