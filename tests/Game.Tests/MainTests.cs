/*
 * Plays the Main scene frame by frame to check the in-level systems. These cover per-map coins,
 * locks, light, music and quality, wave alerts and bonuses, building, upgrading and selling
 * towers, towers hitting enemies and enemies leaking, diamond-paid strike and power, speed and
 * pause, the pause panel's quality and music toggles, and the capped sound pool. spawn places
 * enemies directly through InitMap.initEnemy, while towers are built with the same taps and
 * presses a player uses. Each test starts with empty PlayerPrefs; tests that need a stored level
 * or quality write it and then reopen the scene with Play.open so the scene reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MainTests
{
    static GameObject spawn(int kind, int line, float x)
    {
        EnemyModel model = new EnemyModel { state = kind, line = line, curHeath = Global.enemyHeath[kind], posX = x, posZ = line == 0 ? 2 : -2 };
        List<GameObject> before = ValriroUtil.Listchild(GameObject.Find("Enemy"));
        GameObject.Find("Script").GetComponent<InitMap>().initEnemy(model, false);
        return ValriroUtil.Listchild(GameObject.Find("Enemy")).Find(e => !before.Contains(e));
    }

    [Fact]
    public void LevelStartsWithItsMapCoinsLocksLightAndQuality()
    {
        // The test sets level 7 and quality 5 for map 12, then reopens the scene so the new prefs
        // take effect.
        Play.load("Main", 12);
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 7);
        PlayerPrefs.SetInt(Global.KEY_QUALITY, 5);
        Play.open("Main");
        // Map 12's lines start at z 3, against 2 on map 1, and its coins are 440, against 200.
        Assert.Equal(3f, Scenes.at("Map/Lines/Line0/0").transform.position.z);
        Assert.Equal("440", Play.text("Canvas/pnTop/Coins/Value"));
        Assert.Equal("20", Play.text("Canvas/pnTop/Health/Value"));
        Assert.Equal("1/9", Play.text("Canvas/pnTop/Wave/Value"));
        Assert.Equal("$120", Play.text("Canvas/pnTower/Slot2/PriceBg/Price"));
        Assert.Equal("$40", Play.text("Canvas/pnTower/Slot0/PriceBg/Price"));
        // At level 7, slots 1 to 3 are open and slots 4 to 10 are locked.
        for (int slot = 1; slot <= 10; slot++)
        {
            Assert.Equal(slot > 3, Scenes.at("Canvas/pnTower/Slot" + slot + "/Lock").activeSelf);
        }
        Assert.InRange(GameObject.Find("Light").GetComponent<Light>().intensity, 0.2f, 1f);
        // Map 12 plays Track2 instead of Track1, and quality 5 turns on ambient occlusion and
        // bloom.
        Assert.False(Scenes.at("MainSound/Music/Track1").activeSelf);
        Assert.True(Scenes.at("MainSound/Music/Track2").activeSelf);
        Assert.True(Camera.main.GetComponent<ScreenSpaceAmbientOcclusion>().enabled && Camera.main.GetComponent<Bloom>().enabled);

        // Reloading wipes prefs, so map 1 runs at default quality with bloom off.
        Play.load("Main", 1);
        Assert.Equal(2f, Scenes.at("Map/Lines/Line0/0").transform.position.z);
        Assert.Equal("200", Play.text("Canvas/pnTop/Coins/Value"));
        Assert.False(Scenes.at("MainSound/Music/Track2").activeSelf);
        Assert.False(Camera.main.GetComponent<Bloom>().enabled);
    }

    [Fact]
    public void WavesComeWithAlertsAndBonuses()
    {
        Play.load("Main", 1);
        Text alert = Scenes.at("Canvas/Alert").GetComponent<Text>();
        List<string> alerts = new List<string>();
        bool walked = false;
        // Runs frames until FINAL WAVE shows, recording each distinct alert text once and in
        // order. walked records whether any enemy ever passed x 5.
        while (!alerts.Contains("FINAL WAVE"))
        {
            Engine.frame();
            if (alert.gameObject.activeSelf && !alerts.Contains(alert.text))
            {
                alerts.Add(alert.text);
                if (alert.text == "NEXT WAVE")
                {
                    // On map 1 the wave bonus is 10 coins, taking 200 to 210 and shown as +10.
                    Assert.Equal("210", Play.text("Canvas/pnTop/Coins/Value"));
                    Assert.Equal("+10", Play.text("Canvas/Float/Text0"));
                }
            }
            walked |= ValriroUtil.Listchild(GameObject.Find("Enemy")).Exists(e => e.transform.position.x > 5);
        }
        Assert.Equal(new[] { "WARNING", "NEXT WAVE", "FINAL WAVE" }, alerts);
        Assert.True(walked);
        Assert.Equal("3/3", Play.text("Canvas/pnTop/Wave/Value"));
    }

    [Fact]
    public void BuildPaysForAnOpenSlotOnly()
    {
        Play.load("Main", 1);
        // Tapping an empty tile opens the tower panel. Slot 1 costs 50 and builds a state 1, level
        // 1 tower with one spark.
        Play.tile(24);
        Assert.True(Scenes.at("Canvas/pnTower").activeSelf);
        Assert.Contains("sound gFlag", Engine.log);
        Scenes.press("Canvas/pnTower/Slot1");
        TowerModel tower = GameObject.Find("Tiles").transform.GetChild(24).GetChild(0).GetChild(1).GetComponent<TowerRange>().mModel;
        Assert.Equal(1, tower.state);
        Assert.Equal(1, tower.level);
        Assert.Equal("150", Play.text("Canvas/pnTop/Coins/Value"));
        Assert.Contains("sound gBuildSuccess", Engine.log);
        Assert.Single(ValriroUtil.Listchild(GameObject.Find("Sparks")));

        // Slot 5 is locked when no level is stored, and slot 1 can't be bought with 40 coins. Both
        // builds return null with an error sound and leave coins at 40.
        Assert.Null(Play.build(5, 23));
        Global.sPrice = 40;
        Assert.Null(Play.build(1, 22));
        Assert.Equal(2, Engine.log.FindAll(l => l == "sound gError").Count);
        Assert.Equal("40", Play.text("Canvas/pnTop/Coins/Value"));
    }

    [Fact]
    public void TowerOptionsShowLevelPricesAndMax()
    {
        Play.load("Main", 1);
        GameObject tower = Play.build(1);
        // Two taps on the built tower bring up its options and show its range mesh.
        Play.tile(24);
        Play.tile(24);
        Assert.True(tower.transform.GetChild(1).GetComponent<MeshRenderer>().enabled);
        Assert.Equal("LEVEL 1", Play.text("Canvas/pnTowerOption/Level"));
        // Upgrading costs 65. Selling refunds half the total spent, rounded down: 50 / 2 = 25 at
        // level 1 and (50 + 65) / 2 = 57 at level 2.
        Assert.Equal("$65", Play.text("Canvas/pnTowerOption/Upgrade/PriceBg/Price"));
        Assert.Equal("$25", Play.text("Canvas/pnTowerOption/Sell/PriceBg/Price"));
        Scenes.press("Canvas/pnTowerOption/Upgrade");
        Play.tile(24);
        Assert.Equal("LEVEL 2", Play.text("Canvas/pnTowerOption/Level"));
        Assert.Equal("$57", Play.text("Canvas/pnTowerOption/Sell/PriceBg/Price"));

        // A slot 0 tower shows MAX right away and has no Upgrade button.
        Play.build(0, 23);
        Play.tile(23);
        Play.tile(23);
        Assert.Equal("MAX", Play.text("Canvas/pnTowerOption/Level"));
        Assert.False(Scenes.at("Canvas/pnTowerOption/Upgrade").activeSelf);
    }

    [Fact]
    public void UpgradeAndSellPayAndRefund()
    {
        Play.load("Main", 1);
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 3);
        Play.open("Main");
        // Coins go 200 − 50 − 65 = 85 after building and upgrading. Selling then gives 85 + 57 =
        // 142 and empties the tile.
        Play.build(1);
        Play.tile(24);
        Play.tile(24);
        Scenes.press("Canvas/pnTowerOption/Upgrade");
        Transform tile = GameObject.Find("Tiles").transform.GetChild(24);
        Assert.Single(tile);
        Assert.Equal(2, tile.GetChild(0).GetChild(1).GetComponent<TowerRange>().mModel.level);
        Assert.Equal("85", Play.text("Canvas/pnTop/Coins/Value"));
        Assert.Contains("sound gUpgrade", Engine.log);
        Play.tile(24);
        Play.tile(24);
        Scenes.press("Canvas/pnTowerOption/Sell");
        Assert.Empty(tile);
        Assert.Equal("142", Play.text("Canvas/pnTop/Coins/Value"));
        Assert.Contains("sound gSell", Engine.log);
        Assert.Contains("sound gCoin", Engine.log);

        // A slot 2 tower keeps the Tesla sound active until it is sold.
        Global.sPrice = 500;
        Play.build(2);
        Assert.True(Scenes.at("MainSound/Tesla").activeSelf);
        Play.tile(24);
        Play.tile(24);
        Scenes.press("Canvas/pnTowerOption/Sell");
        Assert.False(Scenes.at("MainSound/Tesla").activeSelf);
    }

    [Fact]
    public void TowersHitEnemiesInRangeAndEnemiesCostHealthAtTheEnd()
    {
        Play.load("Main", 1);
        GameObject near = spawn(1, 0, 21);
        GameObject far = spawn(1, 1, 2);
        Assert.Single(Engine.log.FindAll(l => l == "sound enemy1"));
        Play.build(1);
        Play.run(0.55f);
        // One hit takes 20 off kind 1's 100 health within 0.55 s.
        Assert.Equal(80, near.GetComponent<EnemyMeme>().mModel.curHeath);
        Assert.Equal(100, far.GetComponent<EnemyMeme>().mModel.curHeath);
        Assert.Contains("sound t1", Engine.log);
        Assert.Contains("sound gHit", Engine.log);
        Play.run(2.5f);
        Assert.False(near.activeSelf);
        Assert.Contains("sound gEnemyDeath2", Engine.log);
        // An enemy at x 25.5 reaches the end within a second and costs 1 health, taking 20 to 19.
        GameObject last = spawn(1, 1, 25.5f);
        Play.run(1);
        Assert.False(last.activeSelf);
        Assert.Equal(19, Global.sHeath);
        Assert.Equal("19", Play.text("Canvas/pnTop/Health/Value"));
        Engine.log.Clear();
        // Twenty more seconds bring a wave enemy of kind 1, which logs enemy1 again.
        Play.run(20);
        Assert.Contains("sound enemy1", Engine.log);
    }

    [Fact]
    public void StrikeAndPowerCostDiamonds()
    {
        Play.load("Main", 1);
        // A strike costs 100 diamonds, so 150 leaves 50, and a second strike fails with an error
        // sound.
        PlayerPrefs.SetInt(Global.KEY_DIAMOND, 150);
        GameObject a = spawn(3, 0, 4), b = spawn(3, 1, 6);
        // The strike removes the enemy at x 4 at once and the one at x 6 within 0.1 s.
        Scenes.press("Canvas/Strike");
        Assert.False(a.activeSelf);
        Assert.True(b.activeSelf);
        Play.run(0.1f);
        Assert.False(b.activeSelf);
        Assert.Equal("50", Play.text("Canvas/pnTop/Diamonds/Value"));
        Scenes.press("Canvas/Strike");
        Assert.Contains("sound gError", Engine.log);
        Assert.Equal(50, PlayerPrefs.GetInt(Global.KEY_DIAMOND));

        GameObject c = spawn(3, 0, 10), d = spawn(3, 1, 20);
        // Power hides its button until a tap lands on an enemy. The tapped enemy c dies, d does
        // not, and the remaining 50 diamonds are spent.
        Scenes.press("Canvas/Power");
        Assert.False(Scenes.at("Canvas/Power").activeSelf);
        Vector3 pos = Camera.main.WorldToScreenPoint(c.transform.position);
        Engine.tap(pos.x, pos.y);
        Engine.frame();
        Assert.False(c.activeSelf);
        Assert.True(d.activeSelf);
        Assert.True(Scenes.at("Canvas/Power").activeSelf);
        Assert.Equal("0", Play.text("Canvas/pnTop/Diamonds/Value"));
        // With 0 diamonds, pressing Power keeps the button and does not arm power.
        Scenes.press("Canvas/Power");
        Assert.True(Scenes.at("Canvas/Power").activeSelf);
        Assert.False(Global.isPower);
    }

    [Fact]
    public void SpeedAndPauseToggleUnlessTheResultIsOpen()
    {
        Play.load("Main", 1);
        // Forward toggles time scale between 2 and 1 and is yellow while fast. Pause and Escape
        // set 0 and open the pause panel with the banner; Resume or a second Escape restores 1 and
        // hides them.
        Scenes.press("Canvas/Forward");
        Assert.Equal(2, Time.timeScale);
        Assert.Equal(Color.yellow, Scenes.at("Canvas/Forward").GetComponent<Image>().color);
        Scenes.press("Canvas/Forward");
        Assert.Equal(1, Time.timeScale);
        Scenes.press("Canvas/Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Scenes.at("Canvas/pnPause").activeSelf);
        Assert.Equal("ads: banner shown", Engine.log.FindLast(l => l.StartsWith("ads: banner")));
        Scenes.press("Canvas/pnPause/Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.at("Canvas/pnPause").activeSelf);
        Assert.Equal("ads: banner hidden", Engine.log.FindLast(l => l.StartsWith("ads: banner")));
        Engine.key(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Engine.key(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);

        // While the result panel is open, Pause, Forward and Escape leave time at 1 and the pause
        // panel closed.
        Scenes.at("Canvas/pnResult").SetActive(true);
        Scenes.press("Canvas/Pause");
        Scenes.press("Canvas/Forward");
        Engine.key(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.at("Canvas/pnPause").activeSelf);
    }

    [Fact]
    public void LowestQualityHidesTheDecorAndMusicTurnsOff()
    {
        // Memory 4000 allows up to quality 5, so one press wraps to LOWEST and hides the rock and
        // floor; the next press brings the rock back.
        SystemInfo.systemMemorySize = 4000;
        Play.load("Main", 1);
        PlayerPrefs.SetInt(Global.KEY_QUALITY, 5);
        Play.open("Main");
        Assert.True(Scenes.at("Map/Rock").activeSelf);
        Scenes.press("Canvas/Pause");
        Scenes.press("Canvas/pnPause/Quality");
        Assert.Equal("QUALITY: LOWEST", Play.text("Canvas/pnPause/Quality/Text"));
        Assert.False(Scenes.at("Map/Rock").activeSelf || Scenes.at("Map/Floor").activeSelf);
        Scenes.press("Canvas/pnPause/Quality");
        Assert.True(Scenes.at("Map/Rock").activeSelf);
        // Turning music off deactivates the music object and paints its icon black.
        Scenes.press("Canvas/pnPause/Music");
        Assert.False(Scenes.at("MainSound/Music").activeSelf);
        Assert.Equal(Color.black, Scenes.at("Canvas/pnPause/Music/Icon").GetComponent<Image>().color);
    }

    [Fact]
    public void SoundsPlayThroughThePoolUpToTheirCap()
    {
        Play.load("Main", 1);
        // Each of three rounds plays t1 once and t3 twice. t1 is logged only twice and t3 three
        // times, leaving five pooled sound objects active.
        for (int i = 0; i < 3; i++)
        {
            AudioManager.Instance.PlayTowerInit(1);
            AudioManager.Instance.PlayTowerInit(3);
            AudioManager.Instance.PlayTowerInit(3);
        }
        Assert.Equal(2, Engine.log.FindAll(l => l == "sound t1").Count);
        Assert.Equal(3, Engine.log.FindAll(l => l == "sound t3").Count);
        Assert.Equal(5, ValriroUtil.Listchild(GameObject.Find("Sound")).Count);
        // The played sounds are all gone from the pool within 1.1 s.
        Play.run(1.1f);
        Assert.Empty(ValriroUtil.Listchild(GameObject.Find("Sound")));
        // With MusicSound set to 1, neither click nor tower sounds take a pooled object.
        PlayerPrefs.SetInt("MusicSound", 1);
        AudioManager.Instance.PlayGClick();
        AudioManager.Instance.PlayTowerInit(1);
        Assert.Empty(ValriroUtil.Listchild(GameObject.Find("Sound")));
    }
}
