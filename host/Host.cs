/*
 * Turns typed lines into game input: Start registers the four scenes in a fixed order and loads
 * index 0, MainMenu, and Execute splits each line on spaces and tabs and dispatches click, key,
 * wait, hit, answer and look. Each command checks its word count in its case guard, so a line with
 * too few or too many words falls to the unknown-command message. Click and Hit end with one
 * Engine.Frame, as does a dialog answer that finds an open dialog, so the game reacts before the
 * next line.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's commands, as the player's touches, keys and the physics engine deliver them.</summary>
public static class Host
{
    /// <summary>Opens the prefs file (none: those in memory stay), registers the scenes and loads MainMenu.</summary>
    public static void Start(string prefsFile)
    {
        if (prefsFile != null) ObscuredPrefs.Open(prefsFile);
        // Cleared first so a second Start does not add the scenes twice; the add order fixes each
        // scene's index.
        Engine.scenes.Clear();
        Engine.scenes.Add(("MainMenu", Scenes.MainMenu));
        Engine.scenes.Add(("GamePlay", Scenes.GamePlay));
        Engine.scenes.Add(("Shop", Scenes.Shop));
        Engine.scenes.Add(("CashShop", Scenes.CashShop));
        Engine.LoadScene(0);
    }

    public static void Execute(string line)
    {
        var w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "click" when w.Length == 3: Click(w[1], w[2]); break;
            case "key" when w.Length == 2:
                if (Enum.TryParse(w[1], out KeyCode key) && key != KeyCode.None) Engine.Press(key);
                else Console.WriteLine("unknown key: " + w[1]);
                break;
            // Parsed with the invariant culture, so 0.5 reads the same in any locale; a number
            // that fails to parse falls to the unknown-command case.
            case "wait" when w.Length == 2 && float.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s):
                Engine.Run(s);
                break;
            case "hit" when w.Length == 3: Hit(w[1], w[2]); break;
            case "answer" when w.Length == 2:
                if (!Enum.TryParse(w[1], out AndroidDialogResult r)) Console.WriteLine("unknown answer: " + w[1]);
                else if (!AndroidDialog.Answer(r)) Console.WriteLine("no dialog is open");
                else Engine.Frame();
                break;
            case "look": Look(); break;
            default: Console.WriteLine("unknown command: " + line.Trim()); break;
        }
    }

    static GameObject Find(string name)
    {
        var g = Engine.Find(name);
        if (g == null) Console.WriteLine("no active object: " + name);
        return g;
    }

    /// <summary>A UI button's press: the public method on the named object, then a frame.</summary>
    public static void Click(string objectName, string method)
    {
        var g = Find(objectName);
        if (g == null) return;
        // GetMethod with Type.EmptyTypes finds only a public method without parameters, so the
        // first component that has one by that name is called.
        var target = g.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(method, Type.EmptyTypes) != null);
        if (target == null) { Console.WriteLine(objectName + " has no method " + method); return; }
        Engine.Call(target, method);
        Engine.Frame();
    }

    /// <summary>The physics engine's contact between two objects' colliders, then a frame.</summary>
    public static void Hit(string a, string b)
    {
        var ga = Find(a);
        // b is looked up only when a was found, so at most one missing-object message prints.
        var gb = ga == null ? null : Find(b);
        if (gb == null) return;
        if (!Engine.Contact(ga, gb)) Console.WriteLine("no contact: " + a + " or " + b + " has no enabled collider");
        Engine.Frame();
    }

    /// <summary>The loaded scene and each active object, with its text, as the player sees the screen.</summary>
    public static void Look()
    {
        // loadedLevel indexes Engine.scenes, which Start filled in index order.
        Console.WriteLine("scene " + Engine.scenes[Application.loadedLevel].name);
        foreach (var g in Engine.Active)
        {
            var path = g.name;
            for (var p = g.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
            // A Text's string wins over a tk2dTextMesh's; an Image appends its sprite name and
            // colour in brackets, so a Text "Play" on an Image with sprite btn prints as "Play
            // [btn, colour]".
            var text = g.GetComponent<Text>()?.text ?? g.GetComponent<tk2dTextMesh>()?.text;
            var image = g.GetComponent<Image>();
            if (image != null) text = (text == null ? "" : text + " ") + "[" + (image.sprite != null ? image.sprite.name + ", " : "") + image.color + "]";
            Console.WriteLine("  " + path + (text != null ? ": " + text : ""));
        }
    }
}
