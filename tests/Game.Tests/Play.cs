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

    /// <summary>
    /// Taps a tile and the tower slot; the tower built there, or null.
    /// </summary>
    public static GameObject build(int slot, int tile = 24)
    {
        Play.tile(tile);
        Scenes.press("Canvas/pnTower/Slot" + slot);
        Transform t = GameObject.Find("Tiles").transform.GetChild(tile);
        return t.childCount > 0 ? t.GetChild(0).gameObject : null;
    }

    public static string text(string path)
    {
        return Scenes.at(path).GetComponent<UnityEngine.UI.Text>().text;
    }
}
