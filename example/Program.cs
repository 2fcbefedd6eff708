using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the named scene (Title when none is named) and runs the player loop from the
    /// commands on standard input.
    /// Options: --data DIR (persistentDataPath), --seed N, --server URL (the publisher server).
    /// </summary>
    public static class Program
    {
        public static void Register()
        {
            Engine.RegisterScene("Title", TitleScene.Build);
            Engine.RegisterScene("Game", GameScene.Build);
            Engine.RegisterScene("Editor", EditorScene.Build);
            Engine.RegisterScene("Tester", TesterScene.Build);
            Engine.RegisterScene("Login", LoginScene.Build);
        }

        public static void Main(string[] args)
        {
            string scene = "Title";
            string url = Environment.GetEnvironmentVariable("PUBLISHER_URL");
            if (url != null) LoginScene.server = url;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") Application.persistentDataPath = args[++i];
                else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
                else if (args[i] == "--server") LoginScene.server = args[++i];
                else scene = args[i];
            }
            Register();
            Engine.LoadScene(scene);
            Engine.Frame();
            Commands.Run(Console.In);
        }
    }
}
