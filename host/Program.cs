// The start example: does the engine's part and no more. It registers the scenes, keeps PlayerPrefs
// in game.prefs in the working directory, loads "loading", runs the frames for the given seconds
// (default 8) and quits.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 8f;
        Engine.PrefsFile = Path.Combine(Directory.GetCurrentDirectory(), "game.prefs");
        Scenes.Register();
        SceneManager.LoadScene("loading");
        Engine.Run(seconds);
        Engine.Quit();
        return 0;
    }
}
