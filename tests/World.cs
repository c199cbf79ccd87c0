// Shared test helpers: a fresh engine world with the start example's scenes, console capture, and
// small lookups.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    /// <summary>Empties the engine and the game's singletons, then registers the example's scenes.</summary>
    public static void Fresh()
    {
        Engine.Reset();
        IapManager.instance.paidForTests = false;
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters &&
                    (f.FieldType == t || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(bool)))
                    f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
        Scenes.Register();
    }

    /// <summary>Loads "loading" and runs until the start screen has shown.</summary>
    public static void ToStartScene()
    {
        SceneManager.LoadScene("loading");
        Engine.Run(5);
        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
    }

    /// <summary>Builds objects as a scene holds them: wired before their Awake runs.</summary>
    public static void Build(string scene, Action build)
    {
        Engine.AddScene(scene, build);
        SceneManager.LoadScene(scene);
    }

    /// <summary>What the game and the stand-ins print while the action runs.</summary>
    public static string Output(Action action)
    {
        TextWriter old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }

    public static GameObject Find(string path) => GameObject.Find(path);
    public static void Click(string path) => GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    public static void Click(Transform root, string path) => root.Find(path).GetComponent<Button>().onClick.Invoke();
    public static string Text(Transform root, string path) => root.Find(path).GetComponent<Text>().text;
    public static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

    /// <summary>A sprite with a box collider, as the house and plant scenes hold their things.</summary>
    public static GameObject Sprite(string name, Vector3 position, Vector2 size, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    public static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    /// <summary>Presses at a world point, moves through the others a frame each, and releases.</summary>
    public static void Drag(params Vector3[] worldPoints)
    {
        Engine.Press(Screen(worldPoints[0]));
        Engine.Frame();
        for (int i = 1; i < worldPoints.Length; i++) { Engine.MoveTo(Screen(worldPoints[i])); Engine.Frame(); }
        Engine.Release();
        Engine.Frame();
    }

    public static void Tap(Vector3 world) => Drag(world);
}
