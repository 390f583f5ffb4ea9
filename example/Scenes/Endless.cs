// The endless fruit game's scenes (EndlessFire, FishEndlessFire, AnimalsEndless: one builder, the
// GameID apart) and the prefabs its asset bundles hold: the fruit, fish and animals EndlessUi knows
// and the six pickups. EndlessUi downloads them (DownloadAssetBundle 水果1/鱼1/动物1), throws them
// with EndlessFruitCreat, and the strip of target pictures moves right across the hit zone.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Picture sprites are named after the fruit whose hit clears them (EndlessUi.HitFruit's names).
    public static readonly string[] EndlessFruit = { "Apple", "Lemon", "Watermelon", "Banana", "Orange", "Coconut", "Grape", "Hamimelon", "Kiwifruit", "Pear", "Pineapple" };
    /// <summary>
    /// Eleven names, as in EndlessFruit; the pictures still use EndlessFruit's names for every
    /// game.
    /// </summary>
    public static readonly string[] EndlessAnimals = { "Horse1", "Rooster1", "Bull1", "Rabbit1", "Pig1", "Sheep1", "Chick1", "Goat1", "Duck1", "Hen1", "Cow1" };
    public static readonly string[] EndlessFish = { "Cheqiyu1", "Jinqiangyu1", "Xiaohuangyu1", "Dinianyu1", "Shiziyu1", "Fangyu1", "Haigui1", "Hetun1", "Xiaolvyu1", "Tianshiyu1", "Xiaochouyu1" };
    /// <summary>
    /// The pickups are added to every endless game's throw list and prop list.
    /// </summary>
    public static readonly string[] EndlessPickups = { "Bomb", "Cartridge", "EndlessStar", "Heart", "Hourglass", "SnowFlower" };

    static partial void RegisterEndless()
    {
        // Each thrown thing gets a Rigidbody and a sphere collider of radius 1.5.
        foreach (var name in EndlessFruit.Concat(EndlessAnimals).Concat(EndlessFish).Concat(EndlessPickups))
            Host.Prefab(name, go =>
            {
                go.Add<Rigidbody>();
                go.Add<SphereCollider>(c => c.radius = 1.5f);
            });
        Host.Prefab("EndlessMuzzle", go => { });
        // Seventeen splashes, matching the seventeen ListWZ entries EndlessUi receives.
        for (int i = 0; i < 17; i++) Host.Prefab("EndlessSplash" + i, go => { });
        // The three scenes are registered under -1, like MainUI, so they are reached by name; they
        // differ only in GameID, load type, bundle list and thrown names.
        Host.RegisterScene(-1, "EndlessFire", () => BuildEndless("Fruit", DownloadAssetBundle.LOADTYPE.水果1, "GameAssetFruitAndroid", EndlessFruit));
        Host.RegisterScene(-1, "FishEndlessFire", () => BuildEndless("Fish", DownloadAssetBundle.LOADTYPE.鱼1, "GameAssetFishAndroid", EndlessFish));
        Host.RegisterScene(-1, "AnimalsEndless", () => BuildEndless("Animals", DownloadAssetBundle.LOADTYPE.动物1, "GameAssetAnimalAndroid", EndlessAnimals));
    }

    /// <summary>
    /// Builds the camera with its guns, the disabled canvas, the picture strip, the thrower, the UI
    /// script, the downloader and the gun receiver, wiring each to the objects made before it.
    /// </summary>
    static void BuildEndless(string gameID, DownloadAssetBundle.LOADTYPE loadType, string bundleList, string[] things)
    {
        var cam = MainCamera(new Vector3(0, 0, -10));
        var fire = Obj("OpenFire", cam.gameObject, new Vector3(0, -1, 1));
        var smallGun = Obj("ACOG_Sight", cam.gameObject);
        smallGun.Add<XLine>(x => x.Line = Obj("Laser", smallGun)); // the gun's laser sight
        // The big gun starts inactive; EndlessFruitChang gets both guns to switch between.
        var bigGun = Obj("Gun", cam.gameObject, active: false);

        // The UI: score, bullets, timer, guide, combo picture, the strip of target pictures.
        var canvasGo = Obj("Canvas");
        // The canvas starts disabled and is handed to EndlessUi as allUI, so Show prints none of
        // its texts until it is enabled.
        var canvas = canvasGo.Add<Canvas>(c => c.enabled = false);
        // Every text is a child of the canvas and returns its Text component.
        Text text(string name, string value, bool active = true) => Child<Text>(canvasGo, name, t => t.text = value, active: active);
        text("Score", "0");
        var bullet = text("Bullet", "30");
        var timeListen = text("TimeListen", "0:0");
        var guideText = text("Txt", "Shoot to start");
        var bg = Obj("BG", canvasGo);
        var guide1 = Obj("Guide1", canvasGo);
        var bulletDefect = text("BulletDefect", "Reload", active: false).gameObject;
        var changGun = Obj("ChangGun", canvasGo, active: false);
        var combPic = Child<Image>(canvasGo, "CombPic");
        var combing = combPic.gameObject.Add<Animator>();

        // The six slots sit 100 apart, at x 0 to 500 inside the strip, so the strip covers -600 to
        // -100 on the canvas, left of HitPos (300) and EndPos (500).
        var strip = Obj("MoveTarget", canvasGo, new Vector3(-600, 300, 0));
        var slots = new List<GameObject>();
        var pictures = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            var slot = Obj("Slot" + i, strip, new Vector3(100 * i, 0, 0));
            slots.Add(slot);
            var picture = Child<Image>(slot, "Picture" + i).gameObject;
            picture.Add<EndlessAnim>();
            picture.Add<testDestory1>(); // a picture tapped goes to the strip's front (testDestory)
            pictures.Add(picture);
        }
        // testDestory gets its own copies of the picture and slot lists and starts still.
        strip.Add<testDestory>(t => { t.pic = pictures.ToList(); t.pos = slots.Select(g => g.transform).ToList(); t.moveTarget = strip.transform; t.isMove = false; }); // EndlessFruitCreat moves it
        var hitPos = Obj("HitPos", canvasGo, new Vector3(300, 300, 0));
        var endPos = Obj("EndPos", canvasGo, new Vector3(500, 300, 0));
        var crosshair = GunCrosshair();

        // The thrower, three points below the view, throwing up.
        var creat = Obj("EndlessFruitCreat").Add<EndlessFruitCreat>(c =>
        {
            // Lower-cased thrown names followed by the six pickups: 17 entries for fruit, starting
            // "apple", "lemon".
            c.FruitNameList = things.Concat(EndlessPickups).Select(n => n.ToLower()).ToList();
            // Only the pickups count as props.
            c.PropNameList = EndlessPickups.Select(n => n.ToLower()).ToList();
            c.Rang = 400;
            // Three unparented spawn points at x -6, 0 and 6, 12 below and 20 ahead.
            c.CreatFruit = new[] { -6, 0, 6 }.Select(x => Obj("CreatFruit", null, new Vector3(x, -12, 20)).transform).ToList();
            c.Pos = Obj("Pos").transform;
            c.FruitChooseArray = slots;
            c.FruitCopyArray = pictures;
            // Blank sprites named after EndlessFruit, whichever game is built.
            c.sprite = EndlessFruit.Select(BlankSprite).ToArray();
            c.MoveTarget = strip.transform;
            c.HitPos = hitPos.transform;
            c.EndPos = endPos.transform;
        });
        Obj("EndlessDongjie").Add<EndlessDongjie>();
        Obj("EndlessFruitChang").Add<EndlessFruitChang>(c => { c.Gun = bigGun; c.ACOG_Sight = smallGun; });

        var ui = Obj("EndlessUi");
        ui.Add<AudioSource>();
        ui.Add<EndlessUi>(u =>
        {
            u.Txt = guideText.gameObject;
            u.BG = bg;
            u.Guide1 = guide1;
            u.allUI = canvas;
            u.Campos = cam.transform;
            // Host.prefabs throws KeyNotFoundException unless RegisterEndless has already
            // registered these prefabs.
            u.ps = Host.prefabs["EndlessMuzzle"];
            u.ListWZ = Enumerable.Range(0, 17).Select(i => Host.prefabs["EndlessSplash" + i]).ToArray();
            // Eleven impact clips, impact0 to impact10.
            u.impact = Enumerable.Range(0, 11).Select(i => Clip("impact" + i)).ToArray();
            u.Bullet = bullet;
            u.BulletDefect = bulletDefect;
            u.TimeListen = timeListen;
            u.ChangGun = changGun;
            u.CombPic = combPic;
            u.Combing = combing;
            // Range(2, 4) yields 2 to 5, so the sprites are Comb2 to Comb5.
            u.CombSprite = Enumerable.Range(2, 4).Select(i => BlankSprite("Comb" + i)).ToList();
            // An empty lock array.
            u.Lock = new Image[0];
        });
        Obj("DownloadAssetBundle").Add<DownloadAssetBundle>(d =>
        {
            d.loadType = loadType;
            d.assetbundleName = bundleList;
            // The address is read when the scene is built, so it is the one set by the Player that
            // is running.
            d.serverAddress = Player.ServerAddress;
        }).gameObject.Add<AudioSource>();
        Obj("ReciveBluetooth").Add<ReciveBluetooth>(r =>
        {
            r.gameType = ReciveBluetooth.GAMETYPE.水果作战;
            // The pause image gets a RectTransform, keeps its local placement under the canvas,
            // and starts at scale zero so it is hidden until scaled up.
            r.PauseImage = new GameObject("PauseImage").Add<RectTransform>().gameObject.Add<RawImage>(); // the gun's pause image
            r.PauseImage.transform.SetParent(canvasGo.transform, false);
            r.PauseImage.transform.localScale = Vector3.zero;
            r.GameID = gameID;
            // The receiver moves the crosshair (obj1) and the CrosshairPoint (obj).
            r.obj1 = crosshair.transform;
            r.obj = Obj("CrosshairPoint").transform;
        });
    }
}
