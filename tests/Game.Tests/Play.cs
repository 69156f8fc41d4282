using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene of the player, from no saved prefs, and runs its frames.
/// </summary>
static class Play
{
    static Play()
    {
        Scenes.register();
    }

    public static void load(string scene, int map = 1)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Global.sMap = map;
        open(scene);
    }

    public static void open(string scene)
    {
        Engine.log.Clear();
        Engine.load(scene);
        Engine.frame();
    }

    public static void run(float seconds)
    {
        Engine.run(seconds);
    }

    public static void tile(int index)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(GameObject.Find("Tiles").transform.GetChild(index).position);
        Engine.tap(pos.x, pos.y);
    }

    public static string text(string path)
    {
        return Scenes.at(path).GetComponent<UnityEngine.UI.Text>().text;
    }
}
