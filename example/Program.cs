using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: starts at Title, then reads lines until standard input ends and prints the screen
/// after each. "N [KEY ...]" runs N frames holding the keys (down on the first), "stick X Y" sets
/// the left stick, "click NAME" clicks a button by object name or label.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Title");
        Console.Write(Screen.Render());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Run(words);
            Console.Write(Screen.Render());
        }
    }

    private static void Run(string[] words)
    {
        CultureInfo culture = CultureInfo.InvariantCulture;
        if (words[0] == "stick" && words.Length == 3)
        {
            Input.SetAxis("LeftStickX", float.Parse(words[1], culture));
            Input.SetAxis("LeftStickY", float.Parse(words[2], culture));
        }
        else if (words[0] == "click" && words.Length > 1)
        {
            string name = string.Join(" ", words, 1, words.Length - 1);
            if (!Screen.Click(name))
            {
                Console.WriteLine("no button " + name);
            }
        }
        else if (int.TryParse(words[0], out int frames))
        {
            var keys = new List<KeyCode>();
            for (int i = 1; i < words.Length; ++i)
            {
                if (Enum.TryParse(words[i], true, out KeyCode key))
                {
                    keys.Add(key);
                }
                else
                {
                    Console.WriteLine("unknown key " + words[i]);
                }
            }
            Input.SetKeys(keys.ToArray());
            for (int i = 0; i < frames; ++i)
            {
                EngineLoop.Frame();
            }
        }
        else
        {
            Console.WriteLine("unknown command: " + string.Join(" ", words));
        }
    }
}
