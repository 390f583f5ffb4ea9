// Fruit, fish and animals (jobs F1-F4): menus, level picker, the wave game and its skills, through
// the real scenes, the asset server and the player loop; then the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Tests reach the games through static singletons and Host.SceneObjects. Times are absolute
/// Time.time values, reached with At.
/// </summary>
public class FruitTests
{
    static PlayFruitUIStaict Ui => PlayFruitUIStaict.us;
    static PlayFruitSpwan Spawner => PlayFruitSpwan.spwan;
    static FruitChangColor Skills => FruitChangColor.us;
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Rebuilt on each read, so it holds only objects in the scene at that moment.
    /// </summary>
    static GameObject[] Thrown => Host.SceneObjects.Where(g => g.GetComponent<FruitDes>() != null).ToArray();

    static void At(Session s, float t)
    {
        // Waits only forward, so a time already past does nothing. The gap is formatted
        // invariantly with three decimals: at Time.time 2.5, At(s, 5.7) sends "wait 3.200".
        if (t > Time.time) s.Do(FormattableString.Invariant($"wait {t - Time.time:F3}"));
    }

    // Throw n (from 0) comes 4 s after the scene starts, then every 5 s; 1.7 s later it is near its top.
    static float Top(int n) => 4 + 5 * n + 1.7f;

    /// <summary>A wave game at a level, downloaded and past its two guide clicks.</summary>
    static Session Wave(int level = 0, string scene = "Play", string key = "LevelID")
    {
        // Seeds UnityEngine.Random so the game's random draws, such as which prefabs are thrown,
        // repeat from run to run.
        UnityEngine.Random.InitState(7);
        var s = new Session();
        // The level key is written before Start so the scene finds it when it loads.
        PlayerPrefs.SetInt(key, level);
        s.Start(scene);
        // The wait covers the download, and the two clicks pass the two guide screens; F3_WaveGame
        // sees TextMustNum after the first click and shooting enabled after the second.
        s.Do("wait 2", "click", "click");
        return s;
    }

    [Fact]
    public void F1_MenuMusicPanelsAndQuit()
    {
        using var s = new Session("Fruit");
        Assert.Contains("SourceON sprite SoundOn", s.Do("show"));
        // Each OnSource toggles the music, and its button sprite follows.
        Assert.Contains("SourceON sprite SoundOff", s.Do("send Menu OnSource", "show"));
        Assert.Contains("SourceON sprite SoundOn", s.Do("send Menu OnSource", "show"));
        Assert.Contains("ChuangGuan: \"wave levels\"", s.Do("send Menu IsWave", "show"));
        var quit = s.Do("send Menu QuitGame", "wait 0.9");
        // The Android exit call is expected by 0.9 s while the scene is still Fruit; 0.2 s later
        // the active scene is build index 0.
        Assert.Contains("android: unitySetEnterOrExit(1)", quit);
        Assert.Equal("Fruit", Scene);
        s.Do("wait 0.2");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Theory]
    [InlineData("Fruit", "click 453 360", "Play")]       // the 3D wave button (FruitMode 0)
    [InlineData("Fruit", "send Menu OnPlayGame", "Play")]
    [InlineData("Fruit", "send Menu Wave", "WaveChoose")]
    [InlineData("FishInfer", "send Menu FishWave", "FishChoose")]
    [InlineData("AnimalsInfer", "send Menu AnimalsWave", "AnimalsChoose")]
    public void F1_MenusOpenTheirGamesScenes(string menu, string command, string scene)
    {
        using var s = new Session(menu);
        s.Do(command);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void F2_PickerOpensOnlyUnlockedLevels()
    {
        using var s = new Session();
        // A level k opens only when key Fruit(k-1) exists. Here Fruit0 opens Level2 as well as
        // showing its score, and with no Fruit2, Level3 stays shut.
        PlayerPrefs.SetInt("Fruit0", 35);
        PlayerPrefs.SetInt("Fruit1", 100);
        s.Start("WaveChoose");
        var shown = s.Do("show");
        Assert.Contains("Score1: \"35\"", shown);
        Assert.Contains("Score2: \"100\"", shown);
        Assert.Contains("Score3: \"\"", shown);
        s.Do("send JumpScence Level3");
        Assert.Equal("WaveChoose", Scene);
        Assert.False(PlayerPrefs.HasKey("LevelID"));
        s.Do("send JumpScence Level2");
        Assert.Equal("Play", Scene);
        // The stored level is zero-based: Level2 writes 1.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelID"));
        Assert.DoesNotContain("TextNextWave", s.Do("show"));                  // its Canvas is off until the download is in
        Assert.Contains("TextNextWave: \"30\"", s.Do("wait 2", "show"));
        // "send" looks the method up on the named object, so the picker's methods are absent from
        // PlayFruitUIStaict.
        Assert.Contains("no script on UI has a method Level2", s.Do("send PlayFruitUIStaict Level2"));
    }

    [Theory]
    [InlineData("FishChoose", "Fish", "Levelid", "FishWave")]
    [InlineData("AnimalsChoose", "Animals", "Level", "AnimalsWave")]
    public void F2_EachGameKeepsItsOwnLevelKey(string picker, string id, string key, string wave)
    {
        using var s = new Session();
        // With id+"3" set, Level4 opens. It stores the zero-based 3 under that game's own key, and
        // pass reads it back.
        PlayerPrefs.SetInt(id + "3", 200);
        s.Start(picker);
        s.Do("send JumpScence Level4", "wait 0.1");
        Assert.Equal(wave, Scene);
        Assert.Equal(3, PlayerPrefs.GetInt(key));
        Assert.Equal(3, Ui.pass);
    }

    [Fact]
    public void F3_WaveGameThrowsScoresAndReloads()
    {
        UnityEngine.Random.InitState(3);
        using var s = new Session("Play");
        var load = s.Do("wait 2");
        // The loading log line is expected to report seven items loaded.
        Assert.Contains("加载进度：7/", load);
        Assert.Equal(new[] { "WaveApple", "WaveLemon", "WaveWatermelon", "WaveBanana", "WaveOrange", "WavePear", "WavePineapple" }, Spawner.Fruit.Select(f => f.name));
        Assert.Contains("TextMustNum: \"20\"", s.Do("click", "show"));
        s.Do("click");
        Assert.True(Ui.isShoot && Spawner.isSpwan);

        At(s, Top(0));
        var first = Thrown;
        Assert.Equal(7, first.Length);
        s.Do("aim Wave", "gun a");
        // A single hit is expected to score between 3 and 5.
        Assert.InRange(Ui.fenshu1, 3, 5);
        var shown = s.Do("show");
        Assert.Contains("TextIntgral: \"" + Ui.fenshu1 + "\"", shown);
        Assert.Contains("TextBullet: \"29\"", shown);

        At(s, Top(1));
        Assert.Contains("TextNowWave: \"2\"", s.Do("show"));
        // Twenty-nine bullets were left, so thirty shots empty the clip with one shot to spare.
        for (int i = 0; i < 30; i++) s.Do("gun a");
        Assert.Contains("BulletDefect: \"out of bullets: reload\"", s.Do("show"));
        int score = Ui.fenshu1;
        s.Do("aim Wave", "gun a");
        Assert.Equal(score, Ui.fenshu1);
        // A shot with an empty clip scores nothing and plays the "Empty" clip.
        Assert.Equal("Empty", Ui._audio.played.Last().name);
        var reloaded = s.Do("gun b", "show");
        Assert.Contains("TextBullet: \"30\"", reloaded);
        Assert.DoesNotContain("BulletDefect", reloaded);

        // Every object of the first throw should compare equal to null by now, meaning it has been
        // removed.
        Assert.All(first, f => Assert.True(f == null));  // fallen out of sight and removed
    }

    [Fact]
    public void F3_StarsCount()
    {
        using var s = Wave();
        int n = 0;
        while (!Thrown.Any(g => g.name == "StarYellow(Clone)")) At(s, Top(n++) - 1.6f);
        At(s, Top(n - 1));
        s.Do("aim StarYellow", "gun a");
        Assert.Equal(1, Ui.Starnum);
        Assert.Contains("TextStar: \"1\"", s.Do("show"));
    }

    [Fact]
    public void F3_LevelPassedUnlocksTheNextFruitAndStoresTheKeys()
    {
        using var s = Wave();
        for (int n = 0; Spawner.isSpwan; n++)
        {
            At(s, Top(n));
            foreach (var aim in new[] { "StarYellow", "Wave" })
                if (Thrown.Any(g => g.name.StartsWith(aim))) s.Do("aim " + aim, "gun a");
            // Reloads before the clip runs low, so no throw is missed for lack of bullets.
            if (Ui.ButtleNum < 5) s.Do("gun b");
        }
        // Level 0 needs four stars to unlock its next prefab, as its row in
        // F3_LevelTargetsAndUnlockOrder states.
        Assert.True(Ui.fenshu1 >= Scenes.FruitOne && Ui.Starnum >= 4, Ui.fenshu1 + " points, " + Ui.Starnum + " stars");
        Assert.True(Ui.Successful.GetBool("Success"));
        Assert.Contains("TextScores: \"" + Ui.fenshu1 + "\"", s.Do("show"));
        s.Do("wait 2.1");
        // 2.1 s after success, the unlocked prefab leads the list.
        Assert.Equal("WaveHamimelon", Spawner.Fruit[0].name);
        int best = Ui.fenshu1;
        s.Do("click", "wait 2.1", "click", "wait 2.1");
        Assert.Equal(1, Ui.pass);
        Assert.True(Spawner.isSpwan);
        Assert.Equal(best, PlayerPrefs.GetInt("Fruit0"));
        // Passing stores the best score under Fruit0 and writes 100 under Fruit1, which opens
        // level 2 in the picker.
        Assert.Equal(100, PlayerPrefs.GetInt("Fruit1"));
        // 30 is level 1's last wave, as in its theory row.
        Assert.Contains("TextNextWave: \"30\"", s.Do("show"));
    }

    [Fact]
    public void F3_LevelPassedAgainKeepsTheNextLevelsBest()
    {
        using var s = Wave();
        PlayerPrefs.SetInt("Fruit1", 250);
        At(s, Top(0) + 0.1f);
        (Spawner.WaveNum, Ui.fenshu1) = (20, Scenes.FruitOne);
        At(s, Top(1));
        s.Do("click", "wait 2.1", "click", "wait 2.1");
        Assert.Equal(1, Ui.pass);
        // A score already stored for the next level is kept rather than reset to 100.
        Assert.Equal(250, PlayerPrefs.GetInt("Fruit1"));
    }

    [Fact]
    public void F3_LevelFailedShowsTheShortfallAndRetries()
    {
        using var s = Wave();
        // No shot is fired, and Top(20) + 0.1 is past level 0's last wave.
        At(s, Top(20) + 0.1f);
        Assert.False(Spawner.isSpwan);
        Assert.True(Ui.Fail.GetBool("Fail"));
        // The text names how many points were still needed to pass.
        Assert.Contains("TextLostScore: \"离闯关成功还差20分\"", s.Do("show"));
        s.Do("click", "wait 2.1");
        Assert.False(Ui.Fail.GetBool("Fail"));
        Assert.True(Spawner.isSpwan);
        Assert.Equal(0, Ui.pass);
    }

    // Level (pass), its last wave, the target field, the stars that unlock the next prefab, its hit-list index.
    [Theory]
    [InlineData(0, 20, Scenes.FruitOne, 4, 7)]
    [InlineData(1, 30, Scenes.FruitOne, 5, 5)]
    [InlineData(2, 30, Scenes.FruitTwo, 0, 6)]
    [InlineData(3, 45, Scenes.FruitTwo, 7, 8)]
    public void F3_LevelTargetsAndUnlockOrder(int level, int lastWave, int target, int stars, int unlocked)
    {
        // Each row is tried three times: one point under, one star under, and both met. Row 0 runs
        // (target-1, 4), (target, 3) and (target, 4), and only the last unlocks name index 7.
        foreach (var (score, starnum) in new[] { (target - 1, stars), (target, stars - 1), (target, stars) })
        {
            using var s = Wave(level);
            At(s, Top(0) + 0.1f);
            Spawner.WaveNum = lastWave;
            Ui.fenshu1 = score;
            Ui.Starnum = starnum;
            // 0.1 s after throw 1 would come, spawning has already stopped, so the level ends on
            // its last wave.
            At(s, Top(1) - 1.6f);
            Assert.False(Spawner.isSpwan);
            Assert.Equal(score >= target, Ui.Successful.GetBool("Success"));
            Assert.Equal(score < target, Ui.Fail.GetBool("Fail"));
            At(s, Top(1) + 0.5f);
            bool unlocks = score >= target && starnum >= stars;
            Assert.Equal(unlocks, Spawner.Fruit[0].name == Scenes.FruitGames[0].names[unlocked]);
        }
    }

    [Fact]
    public void F3_LastLevelEndsTheGame()
    {
        using var s = Wave(4);
        At(s, Top(0) + 0.1f);
        Assert.Equal(5, Spawner.CreatFruit.Count);
        (Spawner.WaveNum, Ui.fenshu1) = (50, Scenes.FruitThree);
        At(s, Top(1));
        // Passing the last level sets isOver and the SuccessOver animator's "WTF" flag instead of
        // moving on; CreatFruit grows from 5 to 7.
        Assert.True(Ui.isOver && Ui.SuccessOver.GetBool("WTF"));
        Assert.Equal(7, Spawner.CreatFruit.Count);
    }

    [Fact]
    public void F3_ComboIsHitsInOneShotOrWithinASecondAfter()
    {
        using var s = Wave();
        s.Do("wait 0.5");
        var apple = Host.prefabs["WaveApple"];
        // Each copy lies on the line y = 0.3 z, so one shot along that line can pass through both
        // the copy at z 20 and the one at z 24.
        GameObject Put(float z) => UnityEngine.Object.Instantiate(apple, new Vector3(0, 0.3f * z, z), Quaternion.identity);
        Put(20); Put(24);
        s.Do("aim WaveApple", "gun a");
        // Two hits at 5 each.
        Assert.Equal(10, Ui.fenshu1);
        Assert.True(Ui.Combing.GetBool("Combe"));
        Assert.Equal("Combo2", Ui.CombPic.sprite.name);
        Put(20);
        s.Do("aim WaveApple", "gun a");
        Assert.Equal("Combo3", Ui.CombPic.sprite.name);
        s.Do("wait 1.1");
        Assert.False(Ui.Combing.GetBool("Combe"));
        Put(20);
        s.Do("aim WaveApple", "gun a");
        Assert.False(Ui.Combing.GetBool("Combe"));
        // Four hits at 5; the last hit came more than a second after the previous one, so it makes
        // no combo.
        Assert.Equal(20, Ui.fenshu1);
    }

    [Fact]
    public void F4_SkillsOnceTheirBarsAreEmpty()
    {
        using var s = Wave();
        s.Do("gun e", "gun h", "gun d");
        // At the start no skill works: spawning goes on, the small gun stays and time runs at 1.
        Assert.True(Spawner.isSpwan && Skills.MinFire && Time.timeScale == 1);
        At(s, 40);
        // By 40 s the freeze bar is empty, which makes the skills usable.
        Assert.Contains("FreezeBar fill 0.00", s.Do("show"));

        int wave = Spawner.WaveNum;
        s.Do("gun e");
        var frozen = Thrown.First().transform.position;
        Assert.True(Skills.Snow_eff.activeSelf);
        s.Do("wait 3.8");
        // While frozen, no new wave comes and the fruit does not move; the freeze ends about 4 s
        // after use.
        Assert.Equal(wave, Spawner.WaveNum);
        Assert.Equal(frozen, Thrown.First().transform.position);
        s.Do("wait 0.4");
        Assert.False(Skills.Snow_eff.activeSelf);
        Assert.True(Spawner.isSpwan);

        s.Do("gun h");
        Assert.Equal(0.3f, Time.timeScale);
        s.Do("wait 3.1");
        Assert.Equal(1f, Time.timeScale);

        s.Do("gun d");
        Assert.True(Skills.Gun.activeSelf && !Skills.ACOG_Sight.activeSelf);
        int bullets = Ui.ButtleNum;
        s.Do("gun a");
        // The big gun spends no bullets.
        Assert.Equal(bullets, Ui.ButtleNum);
        Assert.True(Ui.ChangGun.activeSelf);
        s.Do("gun j", "wait 10");
        Assert.False(Ui.ChangGun.activeSelf);
        Assert.True(Skills.MinFire && Skills.ACOG_Sight.activeSelf);

        s.Do("send FruitChangColor Strokes");
        Assert.Equal(2, Ui.StrokesFraction);
        s.Do("wait 5.1");
        // Strokes sets StrokesFraction to 2 for about 5 s, then it falls back to 1.
        Assert.Equal(1, Ui.StrokesFraction);
    }

    [Fact]
    public void F4_LowEndGunPromptsAndQuitOnlyWhenOver()
    {
        using var s = Wave();
        var said = s.Do("send FruitChangColor Bisha1", "show");
        // The log line asks for the high-end gun.
        Assert.Contains("请使用高配枪", said);
        Assert.Contains("Promt2: \"use the high-end gun: Bisha1\"", said);
        Assert.DoesNotContain("Promt2", s.Do("wait 7.1", "show"));
        Ui.deviceTypeID = "1";
        // With deviceTypeID "1", Promt6 is shown instead of Promt2.
        Assert.Contains("Promt6:", s.Do("send FruitChangColor Bisha1", "show"));

        s.Do("send FruitChangColor QuitGame");
        // Quitting is ignored while the level is still running.
        Assert.Equal("Play", Scene);
        At(s, Top(20) + 0.1f);
        s.Do("send FruitChangColor QuitGame");
        Assert.Equal("Fruit", Scene);
    }

    [Fact]
    public void F4_GunBLeavesForTheMenuOnceOver()
    {
        using var s = Wave(0, "FishWave", "Levelid");
        At(s, Top(20) + 0.1f);
        s.Do("gun b");
        // Once the fish level is over, "gun b" returns to the fish menu.
        Assert.Equal("FishInfer", Scene);
    }
}
