/*
 * Checks the front-end scenes: the splash timing and frame rate, the loading screen, and the Home
 * scene's first-run seeding. It also covers Home's buttons for play, map, survival, store, rate,
 * rank, music, sound and quality. Scenes change on timers, so tests run a few tenths of a second
 * before reading Engine.scene. Quality caps depend on SystemInfo.systemMemorySize, which the tests
 * set.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashSetsTheFrameRateAndOpensHome()
    {
        Play.load("Splash");
        Assert.Equal(60, Application.targetFrameRate);
        // Home opens between 0.4 and 0.6 s after the splash starts.
        Play.run(0.4f);
        Assert.Equal("Splash", Engine.scene);
        Play.run(0.2f);
        Assert.Equal("Home", Engine.scene);
    }

    [Fact]
    public void LoadingShowsTheBannerAndOpensPlay()
    {
        Play.load("Loading");
        Assert.Contains("ads: banner shown", Engine.log);
        Play.run(1.1f);
        Assert.Equal("Play", Engine.scene);
    }

    [Fact]
    public void HomeSeedsTheFirstRunOnly()
    {
        // With empty prefs and memory 4000, Home seeds level 1, 1000 diamonds and FANTASTIC
        // quality with bloom and ambient occlusion. A second open keeps stored values such as
        // level 7 and quality LOW.
        SystemInfo.systemMemorySize = 4000;
        Play.load("Home");
        Assert.Equal(1, PlayerPrefs.GetInt(Global.KEY_LEVEL));
        Assert.Equal(1000, PlayerPrefs.GetInt(Global.KEY_DIAMOND));
        Assert.Equal("QUALITY: FANTASTIC", Play.text("Canvas/Quality/Text"));
        Assert.True(Camera.main.GetComponent<Bloom>().enabled && Camera.main.GetComponent<ScreenSpaceAmbientOcclusion>().enabled);
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 7);
        PlayerPrefs.SetInt(Global.KEY_QUALITY, 1);
        Play.open("Home");
        Assert.Equal(7, PlayerPrefs.GetInt(Global.KEY_LEVEL));
        Assert.Equal("QUALITY: LOW", Play.text("Canvas/Quality/Text"));
    }

    [Theory]
    [InlineData("Play", "Main", 4)]
    [InlineData("Map", "Menu", 1)]
    [InlineData("Survival", "Main", 27)]
    [InlineData("Store", "Store", 1)]
    public void HomeButtonsOpenTheirScenes(string button, string scene, int map)
    {
        Play.load("Home");
        // With level 4 stored, Play opens Main at map 4, Survival opens map 27 and Map opens Menu
        // with the map left at 1; Store is the only button without the click sound.
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 4);
        Global.sMap = 1;
        Scenes.press("Canvas/" + button);
        Play.run(0.6f);
        Assert.Equal(scene, Engine.scene);
        Assert.Equal(map, Global.sMap);
        Assert.Equal(button != "Store", Engine.log.Contains("sound gClick"));
    }

    [Fact]
    public void RateOpensTheMarketAndEscapeQuits()
    {
        Play.load("Home");
        Scenes.press("Canvas/Rate");
        Assert.Contains("open market://details?id=com.valriro.tower.defense.meme", Engine.log);
        // Escape on Home quits, which is logged as the last entry.
        Engine.key(KeyCode.Escape);
        Assert.Equal("quit", Engine.log[Engine.log.Count - 1]);
    }

    [Fact]
    public void RankReportsTheLevelPlusTheSurvivalWave()
    {
        Play.load("Home");
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 5);
        Scenes.press("Canvas/Rank");
        Assert.Contains("play games: score 5 to com.valriro.tower.defense.meme.survival", Engine.log);
        // Rank reports the level plus the wave in the first field of map 27's save: 5 + 12 = 17.
        PlayerPrefs.SetString(Global.KEY_SAVE + 27, "12_20_300@@");
        Scenes.press("Canvas/Rank");
        Assert.Contains("play games: score 17 to com.valriro.tower.defense.meme.survival", Engine.log);
        Assert.Contains("play games: leaderboard com.valriro.tower.defense.meme.survival", Engine.log);
        Assert.IsType<PlayGamesPlatform>(Social.Active);
    }

    [Fact]
    public void MusicAndSoundTurnOffAndOn()
    {
        Play.load("Home");
        Scenes.press("Canvas/Music");
        Assert.Equal(Color.black, Scenes.at("Canvas/Music/Icon").GetComponent<Image>().color);
        Assert.False(Scenes.at("MainSound/Music").activeSelf);
        Scenes.press("Canvas/Music");
        Assert.Equal(Color.white, Scenes.at("Canvas/Music/Icon").GetComponent<Image>().color);
        Assert.True(Scenes.at("MainSound/Music").activeSelf);
        // Turning sound off silences clicks such as the Rate button's, and turning it back on
        // restores them.
        Scenes.press("Canvas/Sound");
        Engine.log.Clear();
        Scenes.press("Canvas/Rate");
        Assert.DoesNotContain("sound gClick", Engine.log);
        Scenes.press("Canvas/Sound");
        Scenes.press("Canvas/Rate");
        Assert.Contains("sound gClick", Engine.log);
    }

    [Theory]
    [InlineData(4000, 6)]
    [InlineData(3000, 5)]
    [InlineData(2000, 4)]
    [InlineData(1000, 3)]
    [InlineData(500, 2)]
    public void QualityCyclesUnderTheMemoryCap(int memory, int cap)
    {
        // Memory sets the number of quality steps: 4000 allows 6 and 500 allows 2. Starting at cap
        // − 2, one press reaches the top step, cap − 1, and the next wraps to 0. For example,
        // memory 2000 gives cap 4, so 2 goes to GOOD (3) and then to LOWEST.
        string[] names = { "LOWEST", "LOW", "MEDIUM", "GOOD", "HIGH", "FANTASTIC" };
        Play.load("Home");
        SystemInfo.systemMemorySize = memory;
        PlayerPrefs.SetInt(Global.KEY_QUALITY, cap - 2);
        Scenes.press("Canvas/Quality");
        Assert.Equal("QUALITY: " + names[cap - 1], Play.text("Canvas/Quality/Text"));
        Assert.Equal(cap - 1, QualitySettings.level);
        Scenes.press("Canvas/Quality");
        Assert.Equal("QUALITY: LOWEST", Play.text("Canvas/Quality/Text"));
        Assert.Equal(0, PlayerPrefs.GetInt(Global.KEY_QUALITY));
    }
}
