using System;
using System.IO;
using System.Linq;
using Prototype;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Plays the game as the host does: its scenes, frames run through the stand-in's loop, input as
    // a player gives it.
    public static class Game
    {
        public static void Load(string scene)
        {
            EngineLoop.Reset();
            Scenes.Register();
            SceneManager.LoadScene(scene);
        }

        // Runs frames holding the keys (down on the first), then lets go of them.
        public static void Run(int frames, params KeyCode[] keys)
        {
            Input.SetKeys(keys);
            for (int i = 0; i < frames; i++) EngineLoop.Frame();
            Input.SetKeys();
        }

        public static void Seconds(float seconds, params KeyCode[] keys) => Run((int)(seconds * 60), keys);

        public static void Click(string name) => Assert.True(Screen.Click(name), "no button " + name);

        // Clicks each button and runs a frame after it.
        public static void Press(params string[] buttons)
        {
            foreach (string button in buttons) { Click(button); Run(1); }
        }

        // The tutorial with its first three dialogs closed: the hero hovers at the origin facing -z.
        public static void Tutorial()
        {
            Load("Tutorial");
            Run(1);
            Press("Yes?", "K", "Yup");
            Run(8);
        }

        // Main with level one started by Attack, half a second in.
        public static Hero Level()
        {
            Load("Main");
            Run(1);
            Run(30, KeyCode.Z);
            return Hero.Instance;
        }

        public static string Shown => Screen.Render();

        // What the play printed: sounds and log lines.
        public static string Heard(Action play)
        {
            TextWriter console = Console.Out;
            var heard = new StringWriter();
            Console.SetOut(heard);
            try { play(); } finally { Console.SetOut(console); }
            return heard.ToString();
        }

        public static T[] All<T>() => SceneManager.GetActiveScene().GetRootGameObjects()
            .SelectMany(root => root.GetComponentsInChildren<T>()).ToArray();
    }
}
