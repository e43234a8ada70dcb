/*
 * Base for every game test. Its constructor resets the game's global-namespace static fields, the
 * engine and the Android store, opens empty prefs, fixes the random seed and captures console
 * output. Helpers then start the game, pass text commands to the host one at a time, look objects
 * up by name and return the captured output. Parallel runs are turned off because all of this
 * state lives in statics.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh: no prefs, no scene, a fresh device and store.</summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        // Only statics that are neither const nor readonly are reset, each to its type's default:
        // 0, false, a zeroed struct or null. Types with open generic parameters are skipped
        // because their static fields cannot be set.
        foreach (var f in typeof(MainMenu).Assembly.GetTypes().Where(t => t.Namespace == null && !t.ContainsGenericParameters)
                     .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                     .Where(f => !f.IsLiteral && !f.IsInitOnly))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Engine.Reset();
        AndroidStandIns.Reset();
        ObscuredPrefs.Open(null);
        // Seed 1 makes spawns and random gun picks repeat from test to test.
        UnityEngine.Random.seed = 1;
        // Console output goes into output, which Seen reads and then clears.
        Console.SetOut(output);
    }

    protected static void Start() { Host.Start(null); }

    /// <summary>Starts the game with the prefs set so far and a run from the menu.</summary>
    protected void StartRun(float wait = 0.1f)
    {
        Start();
        // The invariant culture keeps the wait text as 0.1 rather than 0,1 under comma-decimal
        // cultures.
        Run("click MainMenu LoadGame", "wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Seen();
    }

    protected static GameManager Gm { get { return GameManager.gManager; } }
    protected static GameObject First(string name) { return Engine.Active.FirstOrDefault(g => g.name == name); }
    protected static GameObject Spawn(GameObject prefab, float x, float y)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }

    protected static void Run(params string[] commands) { foreach (var c in commands) Host.Execute(c); }

    /// <summary>What the player has seen and heard since the last call.</summary>
    protected string Seen()
    {
        var s = output.ToString();
        output.GetStringBuilder().Clear();
        return s;
    }

    protected static GameObject Find(string name) { return Engine.Find(name); }
    protected static GameObject Child(string parent, string name)
    {
        // Matches on the object's own name and its direct parent's name; the first match wins, and
        // null is returned if none.
        return Engine.Active.FirstOrDefault(g => g.name == name && g.transform.parent != null && g.transform.parent.gameObject.name == parent);
    }
    /// <summary>
    /// Engine.Find gives null for a missing name, so this throws instead of returning.
    /// </summary>
    protected static T Get<T>(string name) where T : Component { return Engine.Find(name).GetComponent<T>(); }
    /// <summary>
    /// Scene name is looked up in Engine's scene list by Application.loadedLevel.
    /// </summary>
    protected static string Scene { get { return Engine.scenes[Application.loadedLevel].name; } }
}
