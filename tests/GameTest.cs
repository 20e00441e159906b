/*
 * Gives each test fixture a fresh simulated engine with the game assembly launched; tests drive it
 * by loading scenes and sending messages by object name, each followed by a wait in simulated
 * time. Reset runs before launch and on Dispose, and clears the engine, the game's self-typed
 * static fields, other static state and the prefs folder; because all of this is static, the
 * assembly turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the host does, on a fresh engine, prefs folder and game singletons.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// There is one folder per test process; the game finds it through GAME_DATA_PATH, and each
    /// reset deletes it.
    /// </summary>
    static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        EngineHost.Echo = false;
        Reset();
        EngineHost.Launch(typeof(Intro).Assembly);
    }

    public void Dispose() { Reset(); }

    static void Reset()
    {
        EngineHost.Reset();
        // This clears each static field whose type is its own declaring type (the singleton
        // pattern), skipping readonly and constant fields.
        foreach (var type in typeof(Intro).Assembly.GetTypes())
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == type && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
        // The SDK stand-ins' own state (sign-in, consent, mute, notifications), as on a fresh device.
        foreach (var type in typeof(SoundManager).Assembly.GetTypes())
            if (!(type.Namespace ?? "").StartsWith("UnityEngine") || type == typeof(Social))
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.IsLiteral || type.ContainsGenericParameters) continue;
                    else if (!f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    else if (f.GetValue(null) is System.Collections.IDictionary d) d.Clear();
                    else if (f.GetValue(null) is System.Collections.IList l) l.Clear();
        // Neither loop can set a field to true, so this flag is put back by hand to the value a
        // first start needs.
        typeof(LevelLoaderScreen).GetField("isFirstTimeStart", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected static UserPref Pref { get { return GameData.SingleInstance.CurrentUserPref; } }
    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
    protected static bool Logged(string text) { return EngineHost.Log.Any(l => l.Contains(text)); }

    /// <summary>
    /// LoadScene only queues the load; the wait lets the host advance time so the load and the
    /// scene's start-up actually run.
    /// </summary>
    protected static void Load(string scene, float seconds = 1f)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Wait(seconds);
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so a missing or inactive target throws here; with
    /// no argument only a parameterless method is called, and the half-second wait lets whatever
    /// the message started run on.
    /// </summary>
    protected static void Send(string target, string method, object arg = null)
    {
        var go = GameObject.Find(target);
        if (arg == null) go.SendMessage(method); else go.SendMessage(method, arg);
        EngineHost.Wait(0.5f);
    }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
