/*
 * Drives play sessions on the Main scene through Play, Scenes and Engine to check how waves and
 * games end: saving and resuming a map, timed income, losing and paying diamonds to revive,
 * winning and unlocking levels, stars, the tutorial and the ad counter. Each test starts from
 * Play.load, which wipes PlayerPrefs, so diamonds, level and saves are empty unless the test
 * writes them. Time moves forward only through Engine.frame, the until helper or Play.run, and
 * checks are made between those steps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndTests
{
    /// <summary>
    /// Steps frames until done holds or seconds × 60 frames have run, then asserts done; e.g.
    /// seconds 40 allows at most 2400 frames. done is checked before each frame, so a condition
    /// that is already true runs no frames.
    /// </summary>
    static void until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Engine.frame();
        }
        Assert.True(done());
    }

    [Fact]
    public void WavesFromTheSecondOnAreSavedAndResumed()
    {
        Play.load("Main", 1);
        Play.build(1);
        until(() => Global.sCurWave == 1, 40);
        // Reaching wave 1 does not write save1 at once; the save appears within the next ten
        // seconds.
        Assert.Equal(string.Empty, PlayerPrefs.GetString("save1"));
        until(() => PlayerPrefs.GetString("save1") != string.Empty, 10);
        string[] save = PlayerPrefs.GetString("save1").Split('@');
        // Save sections are split on '@'. The first holds wave, health and coins, here 150 after a
        // 50-coin tower out of 200. The second lists towers as tile_state_level, each ending in
        // '*'.
        Assert.Equal("1_20_150", save[0]);
        Assert.Equal("24_1_1*", save[1]);

        // A hand-written save resumes wave 2 with 15 health and 300 coins, a state 3 level 2 tower
        // on tile 24 and one enemy; the saved wave 2 is shown as 3/3.
        PlayerPrefs.SetString("save1", "2_15_300@24_3_2*@4_1_75_1_6_-2*");
        Play.open("Main");
        Assert.Equal("300", Play.text("Canvas/pnTop/Coins/Value"));
        Assert.Equal("15", Play.text("Canvas/pnTop/Health/Value"));
        Assert.Equal("3/3", Play.text("Canvas/pnTop/Wave/Value"));
        // The tower model sits on the TowerRange of the second child of the tile's first child.
        TowerModel tower = GameObject.Find("Tiles").transform.GetChild(24).GetChild(0).GetChild(1).GetComponent<TowerRange>().mModel;
        Assert.Equal((3, 2), (tower.state, tower.level));
        GameObject enemy = ValriroUtil.Listchild(GameObject.Find("Enemy"))[0];
        Assert.Equal((4, 1, 75f), (enemy.GetComponent<EnemyMeme>().mModel.state, enemy.GetComponent<EnemyMeme>().mModel.line, enemy.GetComponent<EnemyMeme>().mModel.curHeath));
        // x is checked within a small range rather than for equality, allowing for the frame that
        // Play.open runs.
        Assert.InRange(enemy.transform.position.x, 6f, 6.1f);
        Assert.Equal(-2f, enemy.transform.position.z);

        Scenes.press("Canvas/Pause");
        Scenes.press("Canvas/pnPause/Restart");
        // One frame runs after Restart, then the save is empty and coins are back to 200.
        Engine.frame();
        Assert.Equal(string.Empty, PlayerPrefs.GetString("save1"));
        Assert.Equal("200", Play.text("Canvas/pnTop/Coins/Value"));
        Assert.Empty(ValriroUtil.Listchild(GameObject.Find("Enemy")));
        Scenes.press("Canvas/Pause");
        Scenes.press("Canvas/pnPause/Menu");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void IncomeComesEveryThirtySecondsByMap()
    {
        // Map 9 pays 6 coins and map 24 pays 40 every thirty seconds.
        foreach ((int map, int amount) in new[] { (9, 6), (24, 40) })
        {
            Play.load("Main", map);
            // Running 29.9 s and then 0.2 s straddles the 30-second mark, so one payout lands
            // between the two reads of sPrice.
            Play.run(29.9f);
            int coins = Global.sPrice;
            Play.run(0.2f);
            Assert.Equal(coins + amount, Global.sPrice);
            Assert.Equal("+" + amount, Play.text("Canvas/Float/Text0"));
            Assert.Contains("sound gCoin", Engine.log);
        }
    }

    [Fact]
    public void LosingOpensTheResultAndReviveCostsDiamonds()
    {
        Play.load("Main", 2);
        until(() => Global.sCurWave == 2, 90);
        // Writing a save here lets the test see that losing erases it.
        PlayerPrefs.SetString("save2", "kept");
        // With 1 health left, the next enemy to reach the end loses the game.
        Global.sHeath = 1;
        until(() => Scenes.at("Canvas/pnResult").activeSelf, 120);
        Assert.Equal("LOSE", Play.text("Canvas/pnResult/Title/Text"));
        Assert.Equal("Save Me!\n(-300)", Play.text("Canvas/pnResult/Revive/Text"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("save2"));
        Assert.Contains("sound gLose", Engine.log);
        // The interstitial is logged one frame after the loss.
        Engine.frame();
        Assert.Contains("ads: interstitial shown", Engine.log);

        // Play.load leaves no diamonds, so the first revive fails with an error sound and the
        // result stays open. With 400 diamonds it costs 300, leaving 100, restores 20 health,
        // clears enemies, resumes time and saves again.
        Scenes.press("Canvas/pnResult/Revive");
        Assert.Contains("sound gError", Engine.log);
        Assert.True(Scenes.at("Canvas/pnResult").activeSelf);
        PlayerPrefs.SetInt(Global.KEY_DIAMOND, 400);
        Scenes.press("Canvas/pnResult/Revive");
        Assert.False(Scenes.at("Canvas/pnResult").activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt(Global.KEY_DIAMOND));
        Assert.Equal("20", Play.text("Canvas/pnTop/Health/Value"));
        Assert.Empty(ValriroUtil.Listchild(GameObject.Find("Enemy")));
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith(Global.sCurWave + "_20_", PlayerPrefs.GetString("save2"));
    }

    [Fact]
    public void ReviveInTheLastWaveWinsAndTheMapThenLoadsFresh()
    {
        Play.load("Main", 2);
        until(() => Scenes.at("Canvas/pnResult").activeSelf, 120);
        // No towers are built, so the map is lost; sIsLastEnemy shows the last enemies were
        // already out.
        Assert.True(Global.sIsLastEnemy);
        // This is exactly the 300-diamond price. Reviving here wins at once and clears the save,
        // so reopening starts at wave 1 of 4 with the starting coins read from sBonusPlus[1][0].
        PlayerPrefs.SetInt(Global.KEY_DIAMOND, 300);
        Scenes.press("Canvas/pnResult/Revive");
        Assert.True(Global.sIsWin);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("save2"));
        Play.open("Main");
        Assert.Equal("1/4", Play.text("Canvas/pnTop/Wave/Value"));
        Assert.Equal(Global.sBonusPlus[1][0], Global.sPrice);
    }

    [Fact]
    public void WinningMapOneWithItsCoinsOpensTheNextLevel()
    {
        Play.load("Main", 1);
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 1);
        // Four slot-1 towers at 50 coins each spend all 200 starting coins.
        foreach (int tile in new[] { 24, 23, 22, 21 })
        {
            Play.build(1, tile);
        }
        until(() => Global.sIsWin, 120);
        // A win first shows the VICTORY alert. Rocket explosions follow within a second, and the
        // result panel opens about five seconds after the win.
        Assert.Equal("VICTORY", Play.text("Canvas/Alert"));
        Assert.False(Scenes.at("Canvas/pnResult").activeSelf);
        Play.run(1);
        Assert.NotEmpty(ValriroUtil.Listchild(GameObject.Find("RocketExplosion")));
        Play.run(4);
        Assert.Equal("WIN", Play.text("Canvas/pnResult/Title/Text"));
        Assert.Equal(Color.yellow, Scenes.at("Canvas/pnResult/Star3").GetComponent<Image>().color);
        // With Star3 lit, the map entry stores 4 and the level rises from 1 to 2.
        Assert.Equal(4, PlayerPrefs.GetInt(Global.KEY_MAP + 1));
        Assert.Equal(2, PlayerPrefs.GetInt(Global.KEY_LEVEL));
        Scenes.press("Canvas/pnResult/Win/Next");
        Assert.Equal(("Main", 2), (Engine.scene, Global.sMap));
    }

    [Fact]
    public void StarsOnlyRiseAndTheNextLevelComesOnceAndNotPastTheLast()
    {
        // showResult is called directly with a faked win; map 27 is the last map.
        Play.load("Main", 27);
        InitCanvas canvas = GameObject.Find("Script").GetComponent<InitCanvas>();
        Global.sIsWin = true;
        // Health 12 lights two stars and stores 3. A later win with 4 health leaves the stored 3
        // in place, because stars only rise.
        Global.sHeath = 12;
        canvas.showResult();
        Assert.Equal(Color.yellow, Scenes.at("Canvas/pnResult/Star2").GetComponent<Image>().color);
        Assert.Equal(Color.black, Scenes.at("Canvas/pnResult/Star3").GetComponent<Image>().color);
        Assert.Equal(3, PlayerPrefs.GetInt(Global.KEY_MAP + 27));
        // Winning the last map leaves KEY_LEVEL at 0.
        Assert.Equal(0, PlayerPrefs.GetInt(Global.KEY_LEVEL));
        Global.sHeath = 4;
        canvas.showResult();
        Assert.Equal(3, PlayerPrefs.GetInt(Global.KEY_MAP + 27));

        // Winning map 3 raises the level to 4, but a level of 9 already stored is not lowered.
        Global.sMap = 3;
        canvas.showResult();
        Assert.Equal(4, PlayerPrefs.GetInt(Global.KEY_LEVEL));
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 9);
        canvas.showResult();
        Assert.Equal(9, PlayerPrefs.GetInt(Global.KEY_LEVEL));
    }

    [Fact]
    public void TutorialGuidesMapOne()
    {
        Play.load("Main", 1);
        // Each step's text changes after the action it names: a tile tap, a slot press, a tap on
        // the built tower, then an upgrade.
        Assert.Equal("HOW TO PLAY\n1. Tap the ground", Play.text("Canvas/Guide"));
        Play.tile(24);
        Assert.Equal("HOW TO PLAY\n2. Tap the tower", Play.text("Canvas/Guide"));
        Scenes.press("Canvas/pnTower/Slot1");
        Assert.Equal("HOW TO PLAY\n3. Tap the ground", Play.text("Canvas/Guide"));
        Play.tile(24);
        Assert.Equal("HOW TO PLAY\n4. Upgrade tower", Play.text("Canvas/Guide"));
        Scenes.press("Canvas/pnTowerOption/Upgrade");
        Assert.Equal("HOW TO PLAY\n5. Great job. Enjoy it!", Play.text("Canvas/Guide"));
        Assert.False(Scenes.at("Canvas/GuideArrow").activeSelf);
        // After the last step the arrow hides at once, and the guide itself hides 5 seconds later.
        Play.run(5);
        Assert.False(Scenes.at("Canvas/Guide").activeSelf);
    }

    [Fact]
    public void AdsMakeOneBannerAndShowAnInterstitialOnTheSizethCall()
    {
        // Clearing prefs resets the Ads counter that showFullScreen uses.
        PlayerPrefs.DeleteAll();
        Ads.showBanner();
        Engine.log.Clear();
        // After the log is cleared, a second showBanner logs only "banner shown", so no further
        // banner is made.
        Ads.showBanner();
        Ads.hideBanner();
        Assert.Equal(new[] { "ads: banner shown", "ads: banner hidden" }, Engine.log);
        // showFullScreen(3) counts its calls in the Ads pref. The third call resets the pref to 0
        // and starts the interstitial, which is logged as shown one frame later.
        Ads.showFullScreen(3);
        Ads.showFullScreen(3);
        Assert.Equal(2, PlayerPrefs.GetInt("Ads"));
        Assert.DoesNotContain("ads: interstitial loading", Engine.log);
        Ads.showFullScreen(3);
        Assert.Equal(0, PlayerPrefs.GetInt("Ads"));
        Assert.DoesNotContain("ads: interstitial shown", Engine.log);
        Engine.frame();
        Assert.Contains("ads: interstitial shown", Engine.log);
    }
}
