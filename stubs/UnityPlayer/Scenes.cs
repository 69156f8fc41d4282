// Stand-in for the Unity editor's scenes and prefabs of the game: built from what the scripts find,
// index and hold in the inspector. Clips and sprites are blank placeholders for the missing art.
using System.Collections.Generic;
using System.Reflection;
using Game.Screen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    static readonly string[] sKinds = { "Machinegun", "Testla", "Laser", "Rocket", "Cannon", "Fire", "Plasma", "Acid", "Crystal", "Radar", "Ham" };
    static readonly List<PointerListener> sListeners = new List<PointerListener>();

    public static void register()
    {
        Engine.scenes["Splash"] = () => node("SplashManager").AddComponent<SplashManager>();
        Engine.scenes["Loading"] = () => node("Loading").AddComponent<Loading>();
        // These three scenes add no objects at all.
        Engine.scenes["Menu"] = Engine.scenes["Store"] = Engine.scenes["Play"] = () => { };
        Engine.scenes["Home"] = home;
        Engine.scenes["Main"] = main;
        Engine.prefabs["Map/Map1"] = () => map(false);
        Engine.prefabs["Map/Map2"] = () => map(true);
        for (int state = 1; state <= 11; state++)
        {
            for (int level = 1; level <= Global.sTowerPrice[state - 1].Length; level++)
            {
                int s = state, l = level;
                Engine.prefabs["Prefab/Tower/" + sKinds[s - 1] + "/" + l] = () => tower(s, l);
            }
        }
        Engine.prefabs["Prefab/Banner"] = () => node("Banner");
        Engine.prefabs["Pool/Sound"] = () => node("Sound").AddComponent<AudioSource>().gameObject;
        Engine.prefabs["Pool/Enemy"] = () => node("Meme").AddComponent<EnemyMeme>().gameObject;
        Engine.prefabs["Pool/Sparks"] = () => effect("Sparks");
        Engine.prefabs["Pool/Explosion"] = () => effect("Explosion");
        Engine.prefabs["Pool/SkillCannon"] = () => effect("SkillCannon").AddComponent<TurretSystem_Projectile>().gameObject;
        Engine.prefabs["Pool/Plasma"] = () =>
        {
            GameObject go = effect("Plasma");
            go.transform.localScale = new Vector3(8, 1, 8);
            return go.AddComponent<EffectAria>().gameObject;
        };
    }

    static GameObject node(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.position = new Vector3(x, 0, z);
        go.SetActive(active);
        return go;
    }

    static Text text(string name, GameObject parent, bool active = true)
    {
        return node(name, parent, active: active).AddComponent<Text>();
    }

    static GameObject listener(GameObject parent, string name, int state)
    {
        PointerListener listener = node(name, parent).AddComponent<PointerListener>();
        listener.state = state;
        sListeners.Add(listener);
        return listener.gameObject;
    }

    static GameObject effect(string name)
    {
        GameObject go = node(name);
        go.AddComponent<AutoDisable>().time = 1;
        return go;
    }

    static ObjectPooler pooler(GameObject parent, string name, string prototype)
    {
        ObjectPooler pooler = node(name, parent).AddComponent<ObjectPooler>();
        pooler.pooledObject = Engine.asset(prototype);
        return pooler;
    }

    static GameObject map(bool isSecond)
    {
        GameObject map = node("Map");
        GameObject lines = node("Lines", map);
        for (int l = 0; l < 2; l++)
        {
            GameObject line = node("Line" + l, lines);
            for (int x = 0; x <= 26; x += 2)
            {
                node("Point", line, x, (l == 0 ? 2 : -2) * (isSecond && x % 4 == 0 ? 1.5f : 1));
            }
        }
        GameObject tiles = node("Tiles", map);
        for (int i = 0; i < 26; i++)
        {
            GameObject tile = node("Tile" + i, tiles, 1 + 2 * (i % 13), i < 13 ? 5 : 0);
            tile.transform.localScale = new Vector3(1.8f, 0.4f, 1.8f);
            tile.AddComponent<Collider>();
            if (i % 13 != 0)
            {
                tile.layer = LayerMask.NameToLayer("TowerBase");
                tile.AddComponent<TowerBase>();
            }
        }
        foreach (string name in new[] { "Ground", "Rock", "Tree", "Wall", "Plant", "Effect", "Floor" })
        {
            node(name, map);
        }
        return map;
    }

    static GameObject tower(int state, int level)
    {
        GameObject tower = node(sKinds[state - 1] + level);
        node("Body", tower);
        GameObject range = node("Range", tower);
        range.transform.localScale = new Vector3(8, 1, 8);
        range.AddComponent<MeshRenderer>().enabled = false;
        // Every tower gets fixed stats for its level: level 3, for example, gives damage 60 and
        // speed 0.5.
        range.AddComponent<TowerRange>().mModel = new TowerModel { state = state, level = level, damage = 20 * level, speed = 0.5f };
        return tower;
    }

    static GameObject camera()
    {
        GameObject go = node("Main Camera");
        go.transform.position = new Vector3(14, 20, 0);
        go.AddComponent<Camera>().orthographicSize = 8;
        go.AddComponent<Bloom>().enabled = false;
        go.AddComponent<ScreenSpaceAmbientOcclusion>().enabled = false;
        return go;
    }

    static void sounds()
    {
        AudioManager audio = node("AudioManager").AddComponent<AudioManager>();
        foreach (FieldInfo field in typeof(AudioManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                // Every public AudioClip field of AudioManager gets a blank clip that is one
                // second long and named after the field.
                field.SetValue(audio, new AudioClip { name = field.Name, length = 1 });
            }
        }
        audio.effect = new List<AudioClip>();
        audio.enemy = new List<AudioClip>();
        for (int i = 1; i <= 6; i++)
        {
            audio.effect.Add(new AudioClip { name = "effect" + i, length = 1 });
            audio.enemy.Add(new AudioClip { name = "enemy" + i, length = 1 });
        }
        GameObject music = node("MainSound");
        node("Tesla", music, active: false);
        node("Wind", music);
        node("Birds", music);
        GameObject tracks = node("Music", music);
        for (int i = 0; i < 3; i++)
        {
            node("Track" + i, tracks);
        }
    }

    static void home()
    {
        sListeners.Clear();
        camera();
        sounds();
        GameObject pools = node("ObjectPoolerManager");
        pools.AddComponent<ObjectPoolerManager>().soundPooler = pooler(pools, "Sound", "Pool/Sound");
        GameObject canvas = node("Canvas");
        Home home = node("Home").AddComponent<Home>();
        foreach (string name in new[] { "Play", "Map", "Rate", "Rank", "Survival", "Store" })
        {
            MethodInfo click = typeof(Home).GetMethod("click" + name);
            node(name, canvas).AddComponent<Button>().onClick.AddListener(() => click.Invoke(home, null));
        }
        home.txQuality = text("Text", listener(canvas, "Quality", 9));
        node("Icon", listener(canvas, "Music", 11)).AddComponent<Image>();
        node("Icon", listener(canvas, "Sound", 12)).AddComponent<Image>();
    }

    static void main()
    {
        sListeners.Clear();
        camera().AddComponent<CameraShake>();
        Light light = node("Light").AddComponent<Light>();
        sounds();
        GameObject pools = node("ObjectPoolerManager");
        ObjectPoolerManager manager = pools.AddComponent<ObjectPoolerManager>();
        manager.soundPooler = pooler(pools, "Sound", "Pool/Sound");
        manager.enemyPooler = pooler(pools, "Enemy", "Pool/Enemy");
        manager.sparksPooler = pooler(pools, "Sparks", "Pool/Sparks");
        manager.skillCannonPooler = pooler(pools, "SkillCannon", "Pool/SkillCannon");
        manager.rocketExplosionPooler = pooler(pools, "RocketExplosion", "Pool/Explosion");
        manager.explosionFlasmaPooler = pooler(pools, "ExplosionPlasma", "Pool/Plasma");
        node("AutoPlusMoney", null, 13, 7).AddComponent<AutoPlusMoney>();
        GameObject script = node("Script");
        script.AddComponent<InitMap>();
        InitCanvas canvas = script.AddComponent<InitCanvas>();
        DrapDropController drag = script.AddComponent<DrapDropController>();

        GameObject ui = node("Canvas");
        GameObject floats = node("Float", ui);
        for (int i = 0; i < 6; i++)
        {
            Text t = text("Text" + i, floats, false);
            t.gameObject.AddComponent<AnimationDynamic>();
            t.gameObject.AddComponent<AutoDisable>().time = 1;
        }
        GameObject top = node("pnTop", ui);
        foreach (string name in new[] { "Wave", "Health", "Coins", "Diamonds" })
        {
            GameObject item = node(name, top);
            node("Icon", item).AddComponent<Image>();
            text("Value", item).gameObject.AddComponent<Animator>();
        }
        GameObject towers = node("pnTower", ui, active: false);
        towers.AddComponent<RectTransform>().sizeDelta = new Vector2(1280, 150);
        for (int i = 0; i <= 10; i++)
        {
            GameObject slot = node("Slot" + i, towers);
            node("Icon", slot).AddComponent<Image>();
            text("Price", node("PriceBg", slot));
            node("Lock", slot, active: i >= 2);
            int state = Global.getTowerState(i, true);
            slot.AddComponent<Button>().onClick.AddListener(() => canvas.clickTower(state));
        }
        GameObject option = node("pnTowerOption", ui, active: false);
        text("Level", option);
        GameObject upgrade = listener(option, "Upgrade", 1);
        upgrade.AddComponent<Image>();
        node("Icon", upgrade);
        text("Price", node("PriceBg", upgrade));
        GameObject sell = listener(option, "Sell", 2);
        node("Icon", sell);
        text("Price", node("PriceBg", sell));
        GameObject pause = node("pnPause", ui, active: false);
        listener(pause, "Resume", 6);
        canvas.txQuality = text("Text", listener(pause, "Quality", 9));
        canvas.imgMusic = node("Icon", listener(pause, "Music", 11)).AddComponent<Image>();
        canvas.imgSound = node("Icon", listener(pause, "Sound", 12)).AddComponent<Image>();
        listener(pause, "Restart", 7);
        listener(pause, "Menu", 10);
        GameObject result = node("pnResult", ui, active: false);
        listener(node("Win", result), "Next", 14);
        node("Lose", result);
        text("Text", node("Title", result));
        GameObject buttons = node("Buttons", result);
        listener(buttons, "Restart", 7);
        listener(buttons, "Menu", 10);
        text("Text", listener(result, "Revive", 13));
        for (int i = 1; i <= 3; i++)
        {
            node("Star" + i, result).AddComponent<Image>().color = Color.black;
        }
        node("Coin", ui).AddComponent<Image>();
        canvas.txtAlert = text("Alert", ui, false);
        canvas.txtAlert.gameObject.AddComponent<ALertText>();
        canvas.txtAlert.gameObject.AddComponent<Animator>();
        canvas.txtAlert.gameObject.AddComponent<AutoDisable>().time = 3;
        canvas.txtGuild = text("Guide", ui, false);
        canvas.imgGuild = node("GuideArrow", ui, active: false).AddComponent<Image>();
        listener(ui, "Strike", 3);
        canvas.imgForward = listener(ui, "Forward", 4).AddComponent<Image>();
        canvas.imgPause = listener(ui, "Pause", 5).AddComponent<Image>();
        drag.btnPower = listener(ui, "Power", 15);
        listener(ui, "Store", 8);

        canvas.mLight = light;
        canvas.pnTop = top.transform;
        canvas.pnTower = towers.transform;
        canvas.pnResult = result.transform;
        canvas.sPause = new Sprite { name = "pause" };
        canvas.sPlay = new Sprite { name = "play" };
        foreach (PointerListener l in sListeners)
        {
            l.imgForward = canvas.imgForward;
            l.btnPause = canvas.imgPause;
            l.sPause = canvas.sPause;
            l.sPlay = canvas.sPlay;
        }
        drag.pnTower = towers;
        drag.pnTowerOption = option;
        drag.bannerPre = Engine.asset("Prefab/Banner");
        drag.mTowerSprite = new List<Sprite>();
        foreach (string kind in sKinds)
        {
            drag.mTowerSprite.Add(new Sprite { name = kind });
        }
    }

    /// <summary>
    /// The object at a path of names or child numbers from a root, such as Canvas/pnPause/Music.
    /// </summary>
    public static GameObject at(string path)
    {
        string[] parts = path.Split('/');
        // A root is matched by name only. Each later part picks the first child whose name equals
        // it or, when the part is a number, whose index it is, so "Map/Tiles/4" reaches the fifth
        // tile.
        Transform t = Engine.roots.Find(r => r.name == parts[0]);
        for (int i = 1; i < parts.Length && t != null; i++)
        {
            int index;
            Transform parent = t;
            t = null;
            foreach (Transform child in parent)
            {
                if (child.name == parts[i] || int.TryParse(parts[i], out index) && child == parent.GetChild(index))
                {
                    t = child;
                    break;
                }
            }
        }
        return t?.gameObject;
    }

    /// <summary>
    /// A tap on a UI object: pointer down, the frame of the tap where the object is, and pointer up
    /// with it selected; or the tap and then its button's click; then a frame.
    /// </summary>
    public static bool press(string path)
    {
        GameObject go = at(path);
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        // The listener is called directly rather than through an event system raycast, so an
        // object covered by another still gets the press, while Unity's EventSystem sends pointer
        // events to the topmost raycast target.
        PointerEventData data = new PointerEventData { selectedObject = go };
        PointerListener listener = go.GetComponent<PointerListener>();
        listener?.OnPointerDown(data);
        Engine.tap(go.transform.position.x, go.transform.position.y);
        if (listener != null)
        {
            listener.OnPointerUp(data);
        }
        else
        {
            go.GetComponent<Button>().onClick.Invoke();
        }
        Engine.frame();
        return true;
    }

    public static void show()
    {
        System.Console.WriteLine("scene " + Engine.scene);
        foreach (Transform root in Engine.roots.ToArray())
        {
            texts(root, root.name);
        }
        GameObject enemies = GameObject.Find("Enemy");
        if (enemies != null)
        {
            foreach (GameObject go in ValriroUtil.Listchild(enemies))
            {
                EnemyModel m = go.GetComponent<EnemyMeme>().mModel;
                System.Console.WriteLine("enemy kind " + m.state + " line " + m.line + " at " + go.transform.position + " health " + m.curHeath + "/" + m.heath);
            }
        }
        GameObject tiles = GameObject.Find("Tiles");
        for (int i = 0; tiles != null && i < tiles.transform.childCount; i++)
        {
            Transform tile = tiles.transform.GetChild(i);
            if (tile.childCount > 0)
            {
                // A tile's last child is taken as its tower, and tower() adds Body before Range,
                // so child 1 is the Range that holds the model.
                TowerModel m = tile.GetChild(tile.childCount - 1).GetChild(1).GetComponent<TowerRange>().mModel;
                System.Console.WriteLine("tower on tile " + i + ": kind " + m.state + " level " + m.level);
            }
        }
    }

    static void texts(Transform t, string path)
    {
        // Inactive objects and everything under them are left out of the listing.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        if (t.GetComponent<Text>() != null)
        {
            System.Console.WriteLine(path + ": " + t.GetComponent<Text>().text.Replace("\n", "\\n"));
        }
        foreach (Transform child in t)
        {
            texts(child, path + "/" + child.name);
        }
    }
}
