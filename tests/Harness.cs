using System;
using System.IO;
using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts a scene as the example does, on a fresh engine and data folder, and feeds it commands.
    /// </summary>
    public static class Harness
    {
        public static StringWriter output;

        public static void Fresh(int seed = 1)
        {
            Engine.Reset();
            UI.inHelp = UI.inMove = UI.inPurchase = false;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "hexgame-tests", Guid.NewGuid().ToString("N"));
            UnityEngine.Random.InitState(seed);
            output = new StringWriter();
            Engine.Out = output;
            Program.Register();
        }

        public static void Start(string scene, int seed = 1)
        {
            Fresh(seed);
            Engine.LoadScene(scene);
            Engine.Frame();
        }

        /// <summary>
        /// Runs the commands and returns what they printed.
        /// </summary>
        public static string Run(string commands)
        {
            int from = output.GetStringBuilder().Length;
            Commands.Run(new StringReader(commands));
            return output.ToString().Substring(from);
        }

        public static T Find<T>(string name) where T : Component
        {
            return Commands.Find(name).GetComponent<T>();
        }
    }
}
