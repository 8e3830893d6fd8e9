using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh device with the example's scenes, as the program joins them.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Engine.BuildScene = Scenes.Build;
        typeof(gp).TypeInitializer.Invoke(null, null);
        foreach (FieldInfo f in typeof(PurchaseManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
    }

    protected static void Load(string scene)
    {
        AsyncOperation loading = SceneManager.LoadSceneAsync(scene);
        Host.RunUntil(() => loading.isDone);
        Engine.Step();
    }

    /// <summary>The loading screen, run until the menu is up.</summary>
    protected static void Boot()
    {
        Load("Start");
        Host.RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Level N, started and spawned.</summary>
    protected static PlayerHelper Play(int level = 1)
    {
        gp.Level = level;
        Load(gp.NameLevelEn);
        Find<StartGame>().Game();
        Engine.Step();
        Engine.Step();
        return Find<GameHelper>().Player;
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static GameObject Named(string name) => GameObject.Find(name);

    /// <summary>A scene object with a collider, a sprite and the script, as a level would hold it.</summary>
    protected static T Place<T>(string name, bool trigger = true) where T : Component
    {
        var g = new GameObject(name);
        g.AddComponent<Collider2D>().isTrigger = trigger;
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<Animator>();
        return g.AddComponent<T>();
    }

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
