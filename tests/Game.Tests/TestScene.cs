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
    }
}
