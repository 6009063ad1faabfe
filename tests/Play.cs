using System;
using System.IO;
using example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Plays a scene of the example as its typed commands do, on a profile of its own.
    /// </summary>
    public static class Play
    {
        public static void Start(string scene, string profile_dir = null)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", profile_dir ?? Directory.CreateTempSubdirectory().FullName);
            PlayerLoop.Reset();
            // the stand-in catches a script's exception and logs "Exception in ...": that fails the test
            PlayerLoop.Log = line => Assert.False(line.StartsWith("Exception"), line);
            UnityEngine.Random.InitState(1);
            Scenes.Register();
            PlayerLoop.LoadScene(scene);
            PlayerLoop.RunFrame(0.02f);
        }

        /// <summary>
        /// Level_1 with its start dialog closed.
        /// </summary>
        public static void Level()
        {
            Start("Level_1");
            Do("click dialog_panel", "click dialog_panel", "click dialog_panel", "click dialog_panel");
        }

        public static void Do(params string[] commands)
        {
            foreach (string command in commands)
                Program.Run(command);
        }

        public static T Get<T>(string name) where T : Component
        {
            return PlayerLoop.Find(name).GetComponent<T>();
        }
    }
}
