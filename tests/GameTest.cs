using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh launch: the stand-in started afresh, the game's static state as the
/// program starts with it, PlayerPrefs in a file of its own, and what the program prints captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        foreach ((FieldInfo field, object value) in initial)
            field.SetValue(null, value);
        Engine.PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        UnityEngine.Random.InitState(1);
        WebViewObject.IsInweb = false;
        Scenes.Register();
        Console.SetOut(Output);
    }

    /// <summary>The game's static fields as the program starts with them, read before any test runs.</summary>
    static readonly List<(FieldInfo, object)> initial = new List<(FieldInfo, object)>();

    static GameTest()
    {
        List<Type> types = new List<Type>(typeof(MatchManager).Assembly.GetTypes()) { typeof(Singleton<PoolManager>) };
        foreach (Type t in types)
        {
            if (t.IsGenericTypeDefinition) continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) initial.Add((f, f.GetValue(null)));
        }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Engine.PrefsFile);
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
    }

    /// <summary>Scene 1 restores the saved values and loads the menu (scene 2).</summary>
    protected void Menu()
    {
        Engine.Load(1);
        Host.Wait(0.05f);
    }

    /// <summary>The menu, then Button_Run (no help popup, as on a later run), then the first frame of the run.</summary>
    protected scr_Character Run()
    {
        Menu();
        Host.Tap("Button_Run");
        Host.Wait(Host.FrameTime);
        return scr_Character.Instance;
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
}
