using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Loads the game's scene as the start does, with a fresh save folder for each test.
    public static class TestScene
    {
        public static string Load(int frames = 60, string save = null)
        {
            save = save ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host.Program.LoadScene(save);
            Engine.Step(frames);
            return save;
        }

        // The newest active component of the class: what the player sees on top.
        public static T Open<T>() where T : MonoBehaviour
        {
            return (T)Host.Script.Find(typeof(T).Name);
        }

        // What the game and the plugin stand-in print while the action runs.
        public static string Captured(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { action(); } finally { Console.SetOut(console); }
            return log.ToString();
        }
    }
}
