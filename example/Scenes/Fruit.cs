// The fruit, fish and animal games (GameID "Fruit", "Fish", "Animals"): menus, level pickers and
// wave games, one builder each shared by the three games (only the GameID and names differ), and
// the wave prefabs: those the asset bundles hold (FruitNameList) and the scene's own (the star and
// the fruit a passed level unlocks). Art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LT = DownloadAssetBundle.LOADTYPE;

public static partial class Scenes
{
    /// <summary>
    /// One game's settings: scene names for menu, picker, wave and endless, its build index, load
    /// type, bundle list and wave prefab names.
    /// </summary>
    public class FruitGame
    {
        public string id, menu, picker, wave, endless, bundle;
        /// <summary>
        /// The menu scene's build index; the other scenes are registered under -1.
        /// </summary>
        public int index;
        public LT load;
        /// <summary>The wave prefabs in the order of PlayFruitUIStaict.Shexian's hit list (effect index).</summary>
        public string[] names;
    }

    /// <summary>
    /// Fruit, Fish and Animals use menus 3, 4 and 5; each has eleven names in hit-list order.
    /// </summary>
    public static readonly FruitGame[] FruitGames =
    {
        new FruitGame { id = "Fruit", index = 3, menu = "Fruit", picker = "WaveChoose", wave = "Play", endless = "EndlessFire", bundle = "GameAssetFruitAndroid", load = LT.水果,
            names = new[] { "WaveApple", "WaveLemon", "WaveWatermelon", "WaveBanana", "WaveOrange", "WaveCoconut", "WaveGrape", "WaveHamimelon", "WaveKiwifruit", "WavePear", "WavePineapple" } },
        new FruitGame { id = "Fish", index = 4, menu = "FishInfer", picker = "FishChoose", wave = "FishWave", endless = "FishEndlessFire", bundle = "GameAssetFishAndroid", load = LT.鱼,
            names = new[] { "Cheyu", "Jinqiangyu", "Xiaohuangyu", "Dinianyu", "Shuzi", "Fangyu", "Haigui", "Hetun", "Xiaolvyu", "Tianshiyu", "Xiaochouyu" } },
        new FruitGame { id = "Animals", index = 5, menu = "AnimalsInfer", picker = "AnimalsChoose", wave = "AnimalsWave", endless = "AnimalsEndless", bundle = "GameAssetAnimalAndroid", load = LT.动物,
            names = new[] { "Hourse", "Rooster", "Bull", "Rabbit", "Pig", "Sheep", "Chick", "Goat", "Duck", "Hen", "Cow" } },
    };

    /// <summary>Hit-list indices of the prefabs levels 1-4 unlock (PrefabFruit..PrefabFruit3, after the
    /// UnLockHamiMelon/Coconut/Litchi/Strawberry pictures); the others are downloaded.</summary>
    public static readonly int[] FruitUnlocks = { 7, 5, 6, 8 };
    /// <summary>Level targets One, Two, Three (score to pass).</summary>
    public const int FruitOne = 20, FruitTwo = 40, FruitThree = 60;

    /// <summary>
    /// Names whose index is not an unlock index, without repeats. For fruit, indices 0-4, 9 and 10
    /// remain: WaveApple through WaveOrange, WavePear and WavePineapple, seven names.
    /// </summary>
    public static IEnumerable<string> FruitDownloads(FruitGame g) =>
        g.names.Where((n, i) => !FruitUnlocks.Contains(i)).Distinct();

    /// <summary>
    /// Registers each game's thrown prefabs, the star, and the three scenes for each game.
    /// </summary>
    static partial void RegisterFruit()
    {
        // Thrown things: 2 m across, a Rigidbody, FruitDes (Froce: the upward push from the spawn point).
        foreach (var g in FruitGames)
            for (int i = 0; i < g.names.Length; i++)
            {
                // Indices 0, 3, 6 and 9 are pushed up with 800 and the rest with 750: WaveApple
                // gets 800, WaveLemon 750.
                int froce = i % 3 == 0 ? 800 : 750;
                // A name already registered keeps its first prefab.
                if (!Host.prefabs.ContainsKey(g.names[i])) Host.Prefab(g.names[i], go => Thrown(go, froce));
            }
        // The star gets no upward push.
        Host.Prefab("StarYellow", go => Thrown(go, 0));
        foreach (var g in FruitGames)
        {
            // Only the menu is reachable by build index; picker and wave load by name.
            Host.RegisterScene(g.index, g.menu, () => FruitMenu(g));
            Host.RegisterScene(-1, g.picker, () => FruitPicker(g));
            Host.RegisterScene(-1, g.wave, () => FruitWave(g));
        }
    }

    /// <summary>
    /// Doubling the scale makes the default sphere collider, of radius 0.5, 2 across.
    /// </summary>
    static void Thrown(GameObject go, int froce)
    {
        go.transform.localScale = Vector3.one * 2;
        go.Add<SphereCollider>();
        go.Add<Rigidbody>();
        go.Add<FruitDes>(f => f.Froce = froce);
    }

    /// <summary>
    /// Returns the GameObject, so callers use GetComponent&lt;Text&gt;() when they need the
    /// component.
    /// </summary>
    static GameObject FruitText(string name, GameObject parent, string text, bool active = true)
    {
        var go = Obj(name, parent, active: active);
        go.Add<Text>(t => t.text = text);
        return go;
    }

    // Menu: FruitModeShoot (wave/endless panels and scenes, quit), FruitControler (music), and for
    // the fruit game the 3D buttons (FruitMode) that open the fruit scenes.
    static void FruitMenu(FruitGame g)
    {
        MainCamera();
        var menu = Obj("Menu");
        var wave = FruitText("ChuangGuan", menu, "wave levels", false);
        var endless = FruitText("WuXian", menu, "endless", false);
        menu.Add<FruitModeShoot>(m => { m.ChuangGuan = wave; m.WuXian = endless; });
        // Index 0 is the sound-on sprite and index 1 the sound-off sprite.
        menu.Add<FruitControler>(c => c.soundsprite = new[] { BlankSprite("SoundOn"), BlankSprite("SoundOff") });
        var music = Obj("SourceON", menu);
        music.Add<Button>();
        music.Add<AudioSource>(a => { a.clip = Clip("MenuMusic"); a.loop = true; });
        // Reads the FruitControler added above, so it must come after that line.
        music.Add<Image>(i => i.sprite = menu.GetComponent<FruitControler>().soundsprite[0]);
        // Only the fruit game gets the 3D mode buttons.
        if (g.id != "Fruit") return;
        for (int id = 0; id < 2; id++)
        {
            // A for loop has one variable for all its passes; the copy keeps each button's own
            // mode if the callback runs after the loop.
            int mode = id;
            // The wave button is at x -3 and the endless button at x 3, both 10 ahead.
            var b = Obj(id == 0 ? "3DWave" : "3DEndless", null, new Vector3(id == 0 ? -3 : 3, 0, 10));
            b.transform.localScale = Vector3.one * 2;
            b.Add<BoxCollider>();
            b.Add<FruitMode>(f => f.id = mode);
            if (id == 0) b.Add<ModelTurn>(); else b.Add<modelRote>(); // the wave button turns, the endless one shakes
        }
    }

    // Level picker: JumpScence opens levels 1-5 when their lock is clear; chooseLevel_fruit shows
    // the stored score of each level and clears its lock.
    static void FruitPicker(FruitGame g)
    {
        MainCamera();
        var ui = Obj("JumpScence");
        // Five locks, one per level, shared by the level scripts and JumpScence.
        var locks = new UITexture[5];
        for (int i = 0; i < 5; i++)
        {
            // Copied for the same reason as mode in FruitMenu.
            int id = i;
            var level = Obj("Level" + (i + 1), ui);
            var score = Child<UILabel>(level, "Score" + (i + 1));
            // Only the first lock starts clear, with alpha 0; the others start opaque.
            locks[i] = Child<UITexture>(level, "Lock" + (i + 1), t => t.alpha = id == 0 ? 0 : 1);
            level.Add<chooseLevel_fruit>(c => { c.myID = id; c.myName = g.id; c.scoreText = score; c.unlock = locks[id]; });
        }
        ui.Add<JumpScence>(j =>
        {
            j.GameID = g.id;
            (j.UnLock, j.UnLock1, j.UnLock2, j.UnLock3, j.UnLock4) = (locks[0], locks[1], locks[2], locks[3], locks[4]);
        });
    }

    /// <summary>
    /// An effect already registered, for example by another game's wave scene, is reused; otherwise
    /// a prefab with a ParticleSystem is made.
    /// </summary>
    static GameObject Effect(string name) =>
        Host.prefabs.TryGetValue(name, out var p) ? p : Host.Prefab(name, go => go.Add<ParticleSystem>());

    // Wave game: PlayFruitUIStaict (UI, guide, shooting, levels), PlayFruitSpwan (throws),
    // FruitChangColor (skills), DownloadAssetBundle (the prefabs), ReciveBluetooth (the gun).
    static void FruitWave(FruitGame g)
    {
        var cam = MainCamera();
        // With this enabled, the aim command also turns Input.gyro.
        cam.gameObject.Add<FruitGyroController>(); // the player points the device (the gyro)
        var fire = Obj("OpenFire", cam.gameObject, new Vector3(0.3f, -0.3f, 1));

        var ui = Obj("UI");
        ui.Add<AudioSource>();
        // The canvas starts disabled, like the endless UI's, and PlayFruitUIStaict gets it as
        // allUI.
        var canvas = ui.Add<Canvas>(c => c.enabled = false);
        var nextWave = FruitText("TextNextWave", ui, "");
        FruitText("TextNowWave", ui, "0");
        FruitText("TextIntgral", ui, "0");
        FruitText("TextStar", ui, "0");
        var bullet = FruitText("TextBullet", ui, "30");
        var defect = FruitText("BulletDefect", ui, "out of bullets: reload", false);
        var bg = Obj("Bg", ui);
        var txt = FruitText("GuideText", ui, "shoot to start");
        var guide = Obj("Guide4", ui);
        guide.Add<Animator>();
        var must = FruitText("TextMustNum", guide, "");
        var success = Obj("SuccessGuide", ui);
        success.Add<Animator>();
        var scores = FruitText("TextScores", success, "");
        var starText = FruitText("TextStarGot", success, "");
        var fail = Obj("Fail", ui);
        fail.Add<Animator>();
        var getScore = FruitText("TextGetscore", fail, "");
        var lost = FruitText("TextLostScore", fail, "");
        var over = Obj("SuccessOver", ui);
        over.Add<Animator>();
        var overScore = FruitText("TextOverScore", over, "");
        var overStar = FruitText("TextOverStar", over, "");
        // These four pictures are the level-unlock animations that FruitUnlocks follows.
        foreach (var n in new[] { "UnLockHamiMelon", "UnLockCoconut", "UnLockLitchi", "UnLockStrawberry" })
        {
            var u = Obj(n, ui);
            u.Add<Animator>();
            u.Add<Image>();
        }
        var combo = Obj("Combo", ui);
        combo.Add<Animator>();
        var combPic = Child<Image>(combo, "CombPic");
        // Four lock images, SkillLock1 to SkillLock4.
        var locks = Enumerable.Range(1, 4).Select(i => Child<Image>(ui, "SkillLock" + i)).ToArray();
        var bigFire = Obj("BigGunFire", ui, active: false);
        var crosshair = GunCrosshair();
        // Built like the endless pause image: a RectTransform, local placement kept, and hidden at
        // scale zero.
        var pause = new GameObject("PauseImage").Add<RectTransform>().gameObject;
        pause.transform.SetParent(ui.transform, false);
        pause.transform.localScale = Vector3.zero;
        var pauseImage = pause.Add<RawImage>();

        var spawner = Obj("FruitCreat");
        // Seven spawn points at x -12, -8, -4, 0, 4, 8 and 12, 8 below and 25 ahead.
        var points = Enumerable.Range(0, 7).Select(i => Obj("Point" + i, spawner, new Vector3(-12 + 4 * i, -8, 25)).transform).ToList();
        var pos = Obj("Pos", spawner);
        spawner.Add<PlayFruitSpwan>(s =>
        {
            // The spawner and Backups each get their own copy of the points list.
            s.CreatFruit = points.ToList();
            s.Pos = pos.transform;
            s.Star = Host.prefabs["StarYellow"];
            // FruitUnlocks 7, 5, 6 and 8 pick WaveHamimelon, WaveCoconut, WaveGrape and
            // WaveKiwifruit for fruit.
            s.PrefabFruit = Host.prefabs[g.names[FruitUnlocks[0]]];
            s.PrefabFruit1 = Host.prefabs[g.names[FruitUnlocks[1]]];
            s.PrefabFruit2 = Host.prefabs[g.names[FruitUnlocks[2]]];
            s.PrefabFruit3 = Host.prefabs[g.names[FruitUnlocks[3]]];
            // The download names are lower-cased with invariant rules, so the result does not
            // depend on the culture.
            s.FruitNameList = FruitDownloads(g).Select(n => n.ToLowerInvariant()).ToList();
            s.Limti1 = 100;
        });

        ui.Add<PlayFruitUIStaict>(p =>
        {
            p.GameID = g.id;
            p.deviceTypeID = "0"; // the low-end gun: skill icons locked, the skill buttons prompt for the other gun
            p.allUI = canvas;
            p.NextWave = nextWave.GetComponent<Text>();
            p.Txt = txt;
            p.Bg = bg;
            p.MustNum = must.GetComponent<Text>();
            p.Bullet = bullet.GetComponent<Text>();
            p.BulletDefect = defect;
            p.ChangGun = bigFire;
            p.Scores = scores.GetComponent<Text>();
            p.StarText = starText.GetComponent<Text>();
            p.Getscore = getScore.GetComponent<Text>();
            p.LostScore = lost.GetComponent<Text>();
            p.SuccessOver = over.GetComponent<Animator>();
            p.Successfenshu = overScore.GetComponent<Text>();
            p.SuccessStar = overStar.GetComponent<Text>();
            p.Combing = combo.GetComponent<Animator>();
            p.CombPic = combPic;
            p.CombSprite = Enumerable.Range(2, 4).Select(i => BlankSprite("Combo" + i)).ToList();
            p.Lock = locks;
            p.Backups = points.ToList();
            (p.One, p.Two, p.Three) = (FruitOne, FruitTwo, FruitThree);
            p.camPos = cam.transform;
            p.ps = Effect("MuzzleFlash");
            // Twelve effects: Splash0 to Splash10, then StarBurst at index 11.
            p.ListWZ = Enumerable.Range(0, 11).Select(i => Effect("Splash" + i)).Append(Effect("StarBurst")).ToArray();
            // Seven clips, in this order.
            p.impact = new[] { "Shot", "Hit", "Empty", "BigShot", "Freeze", "Throw", "StarHit" }.Select(Clip).ToArray();
        });

        var skills = Obj("BD");
        // Four skill bars, in the order Xuli, Xuli1, Xuli2, Xuli3.
        var bars = new[] { "FreezeBar", "SlowBar", "BigGunBar", "DoubleBar" }.Select(n => Child<Image>(skills, n)).ToArray();
        var bigGun = FruitText("BigGun", skills, "big gun", false);
        var sight = Obj("ACOG_Sight", skills);
        var snow = FruitText("Snow_eff", skills, "frozen", false);
        // Nine prompts, Promt and Promt1 to Promt8: 0-3 ask for the high-end gun, 4-7 for a gun
        // key, 8 for a reload; Promt5 reads "press the gun's key: Strokes1".
        var prompts = new[] { "ChangFire1", "Strokes1", "Bisha1", "Slowdown1", "ChangFire1", "Strokes1", "Bisha1", "Slowdown1", "ZhuangDan" }
            .Select((n, i) => FruitText("Promt" + (i == 0 ? "" : i.ToString()), skills,
                (i < 4 ? "use the high-end gun: " : i < 8 ? "press the gun's key: " : "reload: ") + n, false)).ToArray();
        // The skill script gets the bars, the big gun, the sight, the frozen text and the nine
        // prompts.
        skills.Add<FruitChangColor>(c =>
        {
            c.GameID = g.id;
            (c.Xuli, c.Xuli1, c.Xuli2, c.Xuli3) = (bars[0], bars[1], bars[2], bars[3]);
            (c.Gun, c.ACOG_Sight, c.Snow_eff) = (bigGun, sight, snow);
            (c.Promt, c.Promt1, c.Promt2, c.Promt3, c.Promt4, c.Promt5, c.Promt6, c.Promt7, c.Promt8) =
                (prompts[0], prompts[1], prompts[2], prompts[3], prompts[4], prompts[5], prompts[6], prompts[7], prompts[8]);
        });

        var download = Obj("DownloadAssetBundle");
        download.Add<AudioSource>();
        download.Add<DownloadAssetBundle>(d =>
        {
            // The game's own load type and bundle list, with the address read when the scene is
            // built.
            d.loadType = g.load;
            d.assetbundleName = g.bundle;
            d.serverAddress = Player.ServerAddress;
        });

        var follow = Obj("Sight");
        Obj("ReciveBluetooth").Add<ReciveBluetooth>(r =>
        {
            // The wave game uses a different receiver type from the endless game and moves Sight
            // rather than CrosshairPoint.
            r.gameType = ReciveBluetooth.GAMETYPE.水果作战1;
            r.GameID = g.id;
            r.obj1 = crosshair.transform;
            r.obj = follow.transform;
            r.PauseImage = pauseImage;
        });
    }
}
