// Stand-in for the Unity player: loads the first scene, runs the frames and turns the commands read
// from standard input, one a line, into taps, presses and key presses (see README.md).
using System;
using UnityEngine;

class Program
{
    static void Main()
    {
        Scenes.register();
        Engine.load("Splash");
        Engine.frame();
        string line;
        // Frames run only when a command calls for them, so game time stands still between input
        // lines, unlike the Unity player, which runs frames continuously.
        while ((line = Console.ReadLine()) != null)
        {
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0)
            {
                continue;
            }
            if (word[0] == "quit")
            {
                return;
            }
            try
            {
                run(word);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    static void run(string[] word)
    {
        switch (word[0])
        {
            case "wait":
                Engine.run(float.Parse(word[1]));
                break;
            case "tap":
                Engine.tap(float.Parse(word[1]), float.Parse(word[2]));
                break;
            case "tile":
                Vector3 pos = Camera.main.WorldToScreenPoint(GameObject.Find("Tiles").transform.GetChild(int.Parse(word[1])).position);
                Engine.tap(pos.x, pos.y);
                break;
            case "press":
                if (!Scenes.press(word[1]))
                {
                    Console.WriteLine("not on screen: " + word[1]);
                    Engine.frame();
                }
                break;
            case "key":
                Engine.key(Enum.Parse<KeyCode>(word[1]));
                break;
            case "load":
                Engine.load(word[1]);
                Engine.frame();
                break;
            case "pref":
                PlayerPrefs.SetInt(word[1], int.Parse(word[2]));
                Engine.frame();
                break;
            case "show":
                Engine.frame();
                Scenes.show();
                break;
            default:
                Console.WriteLine("unknown command: " + word[0]);
                break;
        }
    }
}
