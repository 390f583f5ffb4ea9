// Launcher and downloads (jobs L1–L4): scene 0 driven as the Android host drives it, the scanner
// launcher, and the main load from the local asset server.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class LauncherTests
{
    /// <summary>The values the host got from unitySendLoadValue for a game, in order.</summary>
    static string[] LoadValues(string output, string game) =>
        Regex.Matches(output, @"android: unitySendLoadValue\(([^,]+), " + game + @"\)").Select(m => m.Groups[1].Value).ToArray();

    /// <summary>Runs game time until the condition holds (a download takes a few frames a bundle).</summary>
    static string WaitFor(Session s, Func<bool> done)
    {
        string output = "";
        // The loop polls for at most 60 half-second steps, 30 seconds of game time, and keeps all
        // output. Callers can therefore still read the progress reports made while they were
        // waiting.
        for (int i = 0; i < 60 && !done(); i++) output += s.Do("wait 0.5");
        // The condition is checked once more here, so a download that never finishes fails the
        // test at this point rather than later.
        Assert.True(done());
        return output;
    }

    static LoadGameManager Launcher => Object.FindObjectOfType<LoadGameManager>();

    [Fact]
    public void L1_HostAnswersGameZero_ReadyAndGunTypeStored()
    {
        using var s = new Session("0");
        // The host's answer "0,2" means game 0 with gun type 2. Two seconds let the launcher
        // respond to it.
        var output = s.Do("send LoadGameManager SendEnterOrExit 0,2", "wait 2");
        // The request and the ready call must appear on consecutive lines in this order. Carriage
        // returns are removed so that Windows line endings still match.
        Assert.Contains("android: unityGetEnterOrExit()\nandroid: UnitySceneReady()", output.Replace("\r", ""));
        Assert.DoesNotContain("exitUnity", output);
        // The second number of the answer is stored as the string prefs key gunType.
        Assert.Equal("2", PlayerPrefs.GetString("gunType"));
        // Once the game is accepted, ChooseGame reports ready again without a new answer from the
        // host.
        Assert.Contains("android: UnitySceneReady()", s.Do("send LoadGameManager ChooseGame"));
    }

    [Theory]
    [InlineData(null)]       // the host never answers
    [InlineData("3,1")]      // the host asks for another game
    public void L1_NoAnswerOrOtherGame_Exits(string answer)
    {
        using var s = new Session("0");
        // A null answer means only time passes. Two seconds without a reply must also lead to
        // exitUnity.
        var output = answer == null ? s.Do("wait 2") : s.Do("send LoadGameManager SendEnterOrExit " + answer, "wait 2");
        Assert.Contains("android: exitUnity()", output);
        Assert.DoesNotContain("UnitySceneReady", output);
    }

    [Fact]
    public void L2_NewDevice_DownloadsGameThenOpensIt()
    {
        using var s = new Session("0");
        var output = s.Do("send LoadGameManager playGame 3");
        // On a device with no allGame keys, requesting game 3 queues it for download.
        Assert.Equal(new[] { "3" }, Launcher.loadingGameList);
        // The allGame3 prefs key is what marks game 3 as downloaded.
        output += WaitFor(s, () => PlayerPrefs.HasKey("allGame3"));
        // The extra 1.1 seconds let the final progress value of 1 arrive after the key is stored.
        output += s.Do("wait 1.1");
        var values = LoadValues(output, "3");
        Assert.Equal("0", values.First());
        Assert.Equal("1", values.Last());
        Assert.Empty(Launcher.loadingGameList);
        // Requesting game 3 a second time, now installed, opens build index 3 instead of
        // downloading.
        s.Do("send LoadGameManager playGame 3", "wait 2");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void L2_Progress_IsBundlesLoadedOverAllBundlesInTheManifest_ThenOne()
    {
        using var s = new Session("0");
        // The manifest as served: every bundle counts, texture and material bundles are fetched only as dependencies.
        var lines = new WWW(Player.ServerAddress + "/a_resource/ar_resource/StreamingAssets/GameAssetFruitAndroid/GameAssetFruitAndroid")
            .text.Split('\n').Select(l => l.Trim().Split(' ')).Where(l => l[0].Length > 0).ToArray();
        // The expected progress values are built from the manifest itself. The denominator is the
        // number of manifest lines, but texture and material bundles are skipped as steps. Each
        // kept line reports k/N once for every dependency (entries from index 2 on), then (k+1)/N
        // after the bundle itself. For example, with 4 lines, one of them a texture bundle, a
        // first bundle with one dependency gives 0 and 0.25, the next two give 0.5 and 0.75, and a
        // final "1" follows.
        var expected = new System.Collections.Generic.List<string>();
        int k = 0;
        foreach (var l in lines.Where(l => !l[0].Contains("texture") && !l[0].Contains("materials") && !l[0].Contains("matrials")))
        {
            for (int d = 2; d < l.Length; d++) expected.Add(Value((float)k / lines.Length));
            expected.Add(Value((float)++k / lines.Length));
        }
        expected.Add("1");
        var output = s.Do("send LoadGameManager playGame 3") + WaitFor(s, () => PlayerPrefs.HasKey("allGame3"));
        output += s.Do("wait 1.1");
        // The sequences are compared exactly, so both the order and the number of reports matter.
        Assert.Equal(expected, LoadValues(output, "3"));
    }

    /// <summary>
    /// Values are written with the invariant culture to match the host text, for example "0.25" and
    /// never "0,25".
    /// </summary>
    static string Value(float f) => Convert.ToString(f, CultureInfo.InvariantCulture);

    [Theory]
    [InlineData("1", "7")]
    [InlineData("6", "2")]
    public void L2_PairedGame_QueuedOnlyGetsZero_AndIsStoredWithItsPartner(string first, string partner)
    {
        using var s = new Session("0");
        var output = s.Do("send LoadGameManager playGame " + first, "send LoadGameManager playGame " + partner);
        // Two games requested together share a single DownloadAssetBundle1, and both stay in
        // loadingGameList.
        Assert.Single(Object.FindObjectsOfType<DownloadAssetBundle1>());
        Assert.Equal(new[] { first, partner }, Launcher.loadingGameList);
        output += WaitFor(s, () => PlayerPrefs.HasKey("allGame" + first));
        output += s.Do("wait 1.1");
        // Storing the first game also stores allGame for its partner.
        Assert.True(PlayerPrefs.HasKey("allGame" + partner));
        // The partner gets 0 when queued, then the progress of its partner's download, to 1.
        var own = LoadValues(output, first);
        var mirrored = LoadValues(output, partner);
        Assert.Equal("0", mirrored[0]);
        // After its initial 0, the partner's values repeat the tail of the first game's values,
        // ending at 1. Afterwards, only the partner remains in loadingGameList.
        Assert.Equal(own.TakeLast(mirrored.Length - 1), mirrored.Skip(1));
        Assert.Equal("1", mirrored.Last());
        Assert.Equal(new[] { partner }, Launcher.loadingGameList);
    }

    [Fact]
    public void L2_InstalledGame_ReportsDownloads_ShowsPanel_FillFollowsLoad()
    {
        using var s = new Session();
        // Setting allGame3 before Start makes game 3 count as installed, so it goes straight to
        // loading.
        PlayerPrefs.SetString("allGame3", "0");
        s.Start("0");
        var output = s.Do("send LoadGameManager playGame 5", "send LoadGameManager playGame 3");
        // Game 5 is not installed, so requesting it reports the download list (5) to the host.
        Assert.Contains("android: unityGameLoadingList(5)", output);
        Assert.Equal(1f, Launcher.uiPanel[2].alpha);
        // The panel at index 2 is shown, and its fill is the one the launcher drives as us.
        Assert.Same(Launcher.usList[2], Launcher.us);
        var fill = Launcher.usList[2];
        s.Do("wait 1.1");
        // Halfway through, the fill lies strictly between empty and full. One second later, scene
        // 3 is active.
        Assert.InRange(fill.fillAmount, 0.05f, 0.95f);
        s.Do("wait 1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void L2_GameZeroIgnored_EnterGameShowsLoadUI_SaveGame()
    {
        using var s = new Session("0");
        // Game 0 triggers no host call and queues nothing.
        Assert.DoesNotContain("android: unity", s.Do("send LoadGameManager playGame 0"));
        Assert.Empty(Launcher.loadingGameList);
        s.Do("send LoadGameManager SaveGame");
        // The default of -1 distinguishes a missing resetGame key from a stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("resetGame", -1));
        s.Do("send LoadGameManager EnterGame 0");
        Assert.True(GameObject.Find("LoadUI") != null);
        // After EnterGame 0, LoadUI appears and the Launcher scene loads within 1.5 seconds.
        Assert.Contains("scene: Launcher", s.Do("wait 1.5"));
    }

    [Fact]
    public void L2_DownloadError_IsLogged_AndNotFatal()
    {
        using var s = new Session("0");
        // Pointing creatBundle at "/missing" makes the manifest fetch return 404.
        Object.FindObjectOfType<DownloadAssetBundle>().creatBundle.serverAddress = Player.ServerAddress + "/missing";
        var output = s.Do("send LoadGameManager playGame 3", "wait 1");
        Assert.Contains("Error: 404", output);
        Assert.False(PlayerPrefs.HasKey("allGame3"));
        // A failed download leaves game 3 queued and unstored, and the launcher still answers
        // ChooseGame.
        Assert.Equal(new[] { "3" }, Launcher.loadingGameList);
        Assert.Contains("android: UnitySceneReady()", s.Do("send LoadGameManager ChooseGame"));
    }

    [Fact]
    public void L2_BundleFails_LoadGoesOnWithTheRest()
    {
        using var s = new Session("0");
        var output = s.Do("send LoadGameManager playGame 3");
        var load = Object.FindObjectOfType<DownloadAssetBundle1>();
        string address = load.serverAddress;
        // The address stays broken only until the first 404 appears. The loop polls in
        // 0.034-second steps, up to 30 times, and then the real address is restored.
        load.serverAddress += "/missing";   // the network fails for the first bundle, then comes back
        for (int i = 0; i < 30 && !output.Contains("Error: 404"); i++) output += s.Do("wait 0.034");
        load.serverAddress = address;
        output += WaitFor(s, () => PlayerPrefs.HasKey("allGame3")) + s.Do("wait 1.1");
        // Even with one failed bundle, the last reported value is still 1 and the queue empties.
        Assert.Equal("1", LoadValues(output, "3").Last());
        Assert.Empty(Launcher.loadingGameList);
    }

    [Fact]
    public void L3_ScannedCode_GoesToHost_ShowsOnLabel_LoadsScene1()
    {
        using var s = new Session("MainUI");
        // The scanned text goes to the host unchanged and is shown on the "ab" label.
        var output = s.Do("send MainUIManager onScannerMessage GUN-42");
        Assert.Contains("android: StartToConnect(GUN-42)", output);
        Assert.Equal("GUN-42", GameObject.Find("ab").GetComponent<UILabel>().text);
        var slider = GameObject.Find("Slider").GetComponent<UISlider>();
        s.Do("wait 0.2");
        // After 0.2 seconds the slider is partway. After a further 0.5 seconds, build index 1 is
        // active.
        Assert.InRange(slider.value, 0.05f, 0.95f);
        s.Do("wait 0.5");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void L3_StartLoadShowsUI_StartGameLoadsASecondLater_ExitGameQuits()
    {
        using var s = new Session("MainUI");
        s.Do("send MainUIManager StartLoad");
        Assert.True(GameObject.Find("Slider") != null);
        s.Do("send MainUIManager StartGame x", "wait 0.8");
        // Eight tenths of a second after StartGame, MainUI is still active. By 1.8 seconds, build
        // index 1 has loaded.
        Assert.Equal("MainUI", SceneManager.GetActiveScene().name);
        s.Do("wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // MainUI is started again in the same session so that ExitGame can be checked on a fresh
        // menu.
        s.Start("MainUI");
        Assert.Contains("quit", s.Do("send MainUIManager ExitGame"));
        Assert.True(s.Player.Quit);
    }

    [Fact]
    public void L4_KeyH_DownloadsGame4()
    {
        using var s = new Session("0");
        // Keyboard H starts the download of game 4, checked here the same way as a requested game.
        var output = s.Do("key H") + WaitFor(s, () => PlayerPrefs.HasKey("allGame4"));
        output += s.Do("wait 1.1");
        Assert.Equal("1", LoadValues(output, "4").Last());
    }

    [Fact]
    public void L4_InGameDownload_TakesOnlyTheBundlesItsListNames()
    {
        using var s = new Session("EndlessFire");
        s.Do("wait 3");
        var spawner = EndlessFruitCreat.spwan;
        Assert.NotEmpty(spawner.Fruit);
        // The list shares its manifest with the main load's "gameui", which the game does not take.
        Assert.All(spawner.Fruit, f => Assert.Contains(f.name.ToLower(), spawner.FruitNameList));
        // Every spawned fruit's name, in lower case, appears in FruitNameList, and the shared
        // "gameui" bundle is not among them.
        Assert.DoesNotContain(spawner.Fruit, f => f.name == "gameui");
    }

    [Fact]
    public void L4_InGameManifestFails_GameStillStarts()
    {
        using var s = new Session();
        // The server address is changed before Start, so the in-game manifest fetch gets a 404 and
        // the game is still expected to start.
        Player.ServerAddress += "/missing";
        var output = s.Start("SpaceGuard") + s.Do("wait 1.5");
        Assert.Contains("Error: 404", output);
        Assert.True(GameManager.gm.isStartRunGame);
    }

    [Fact]
    public void L4_OpenDownload_ClonesTheFirstDownloadedModel()
    {
        using var s = new Session("SpaceGuard");
        WaitFor(s, () => GameManager.gm.isStartRunGame);
        s.Do("send DownloadAssetBundle OpenDownload");
        // OpenDownload instantiates the first entry of Clone, whose name plus "(Clone)" must then
        // be in the scene.
        Assert.Contains(Host.SceneObjects, g => g.name == Object.FindObjectOfType<DownloadAssetBundle>().Clone[0].name + "(Clone)");
        s.Start("0");
        s.Do("send LoadGameManager playGame 3");
        WaitFor(s, () => PlayerPrefs.HasKey("allGame3"));
        // After the launcher has downloaded game 3, DownloadAssetBundle1's OpenDownload
        // instantiates gameui.
        s.Do("send DownloadAssetBundle1 OpenDownload");
        Assert.Contains(Host.SceneObjects, g => g.name == "gameui(Clone)");
    }

    [Theory]
    [InlineData("0")]
    [InlineData("SpaceGuard")]
    [InlineData("EndlessFire")]
    [InlineData("Tower_Defence")]
    public void L4_LoadEffectPlaysDownloadedSound_HelpersInstantiateBundleAsset(string scene)
    {
        using var s = new Session(scene);
        if (Time.timeScale == 0) s.Do("track found");   // tower defence's time runs once its marker is seen
        var da = Object.FindObjectOfType<DownloadAssetBundle>();
        s.Do("send DownloadAssetBundle LoadEffect", "wait 1.2");
        // The last clip played by the AudioSource must be the downloaded one named "5387".
        Assert.Equal("5387", da.GetComponent<AudioSource>().played.Last().name);
        var bundle = Player.ServerAddress + "/game/a_resource/ar_resource/StreamingAssets/GameAssetFruitAndroid/gameui.unity3d";
        // The uncached helper and the cached helper are started directly on the same gameui
        // bundle. Each leaves one instance, so two "gameui(Clone)" objects are expected.
        da.StartCoroutine(da.NoCacheingDownloadAsset(bundle, string.Empty));
        da.StartCoroutine(da.CacheingDownloadAsset(bundle, "gameui", 0));
        s.Do("wait 0.1");
        Assert.Equal(2, Host.SceneObjects.Count(g => g.name == "gameui(Clone)"));
    }
}
