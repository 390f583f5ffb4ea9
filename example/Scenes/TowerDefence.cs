// Tower defence: build index 6 "Tower_Defence" (DefensiveTowerGameManager) and the monster prefabs
// its 塔防 download fetches from the "GameAssetMsAndroid" list (fs1-fs3 monsters, towerboss). The
// world lies on the z axis: spawn points at z 20, the support towers at z 5 (their ranges reach the
// headquarters), the headquarters at the origin; the camera looks down the middle lane from z 30.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Vuforia;

public static partial class Scenes
{
    static partial void RegisterTowerDefence()
    {
        // The headquarters' crystal: one material the crystal, Moveing and Bullet share.
        var crystal = new Material { name = "Shuijing" };
        GameObject Effect(string name, string tag = null, float radius = 0) => Host.Prefab(name, go =>
        {
            if (tag != null) go.tag = tag;
            if (radius > 0) go.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = radius; });
        });
        // A projectile: Bullet id 1 arrow, 2 monster shot (at the tower, "Player"), 3 fire ball.
        GameObject Shot(string name, int id, float speed, float power, GameObject burst = null) => Host.Prefab(name, go =>
        {
            go.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 0.25f; });
            go.Add<Rigidbody>(r => r.isKinematic = true);
            go.Add<Bullet>(b => { b.id = id; b.speed = speed; b.Aggressivity = power; b.AddMonsterAggressivity = 1; b.Shuijing = crystal; b.FireSputtering = burst; });
        });
        var monsterShot = Shot("MonsterShot", 2, 10, 22);
        var arrow = Shot("Arrow", 1, 15, 30);
        var fireBall = Shot("FireBall", 3, 10, 20, Effect("FireBurst", "FireArrow", 1.5f));
        // A monster: Moveing id 1 ranged (LongAttack), 2 and 3 melee (Fs1Attack), 4 boss (BossAttack).
        GameObject Monster(string name, int id, string attack, float speed) => Host.Prefab(name, go =>
        {
            go.tag = "Monster";
            go.Add<BoxCollider>(c => { c.size = new Vector3(1, 2, 1); c.center = new Vector3(0, 1, 0); });
            go.Add<Rigidbody>(r => r.isKinematic = true);
            go.Add<NavMeshAgent>(a => a.speed = speed);
            var anim = go.Add<Animator>().AddEvent("Attack", 0.5f, attack).AddEvent("Die", 1, "DieDown");
            go.Add<Moveing>(m =>
            {
                m.id = id; m.ShortMonster = anim; m.Aggressivity = 1; m.Shuijing = crystal; m.AttackPrefab = monsterShot;
                m.Attacked = Obj("Attacked", go, new Vector3(0, 1, 0)).transform;
                m.AttakPos = Obj("AttackPos", go, new Vector3(0, 1, 0.6f)).transform;
            });
        });
        var monsters = new[] { Monster("fs1", 1, "LongAttack", 2), Monster("fs2", 2, "Fs1Attack", 2), Monster("fs3", 3, "Fs1Attack", 2.5f), Monster("towerboss", 4, "BossAttack", 1.5f) };
        // The spawn puff plays once (its particles set not to loop) and knows whether it is in view.
        var spawnEff = Host.Prefab("SpawnEff", go =>
        {
            go.Add<Switch_ParticleLoop_OnOff>(s => s.LoopControler = false);
            Child<ParticleSystem>(go, "Puff").gameObject.Add<MeshRenderer>().gameObject.Add<ShowScript>();
        });
        var effects = new[] { spawnEff, Effect("BossEff", null), Effect("ElectricEff", null), Effect("TowerEff", null) };
        var hitEff = Effect("HitEff", null);
        Host.RegisterScene(6, "Tower_Defence", () => BuildTowerDefence(crystal, monsters, monsterShot, arrow, fireBall, effects, hitEff));
    }

    static void BuildTowerDefence(Material crystal, GameObject[] monsters, GameObject monsterShot, GameObject arrow, GameObject fireBall, GameObject[] effects, GameObject hitEff)
    {
        var cam = MainCamera(new Vector3(0, 1, 30));
        cam.transform.localRotation = Quaternion.Euler(0, 180, 0);
        var canvasGo = Obj("Canvas");
        var canvas = canvasGo.Add<Canvas>(c => c.enabled = false);
        Text Label(string name, string text, GameObject parent = null, bool active = true) => Child<Text>(parent ?? canvasGo, name, t => t.text = text, active: active);
        Image Fill(string name, float fill) => Child<Image>(canvasGo, name, i => i.fillAmount = fill);

        // The world the marker carries: headquarters, spawn and boss points, support towers.
        var world = Obj("World");
        var hq = Obj("Headquarters", world);
        hq.tag = "HeadquartersTower";
        hq.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(8, 4, 8); });
        var hqAnim = hq.Add<Animation>();
        Obj("InHeadTower", hq).Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(3, 4, 3); }).tag = "InHeadTower";
        var shuijing = Obj("Crystal", hq, new Vector3(0, 3, 0));
        shuijing.Add<MeshRenderer>(r => r.sharedMaterial = crystal);
        var core = Obj("TowerCore", hq, new Vector3(0, 1, 0));
        core.tag = "Player";
        core.Add<BoxCollider>(c => c.size = new Vector3(1, 2, 1));
        core.Add<AudioSource>();
        var spawns = new List<Transform>();
        for (int i = 0; i < 3; i++) spawns.Add(Obj("Spawn" + (i + 1), world, new Vector3(6 * i - 6, 0, 20)).transform);
        var bossPos = new[] { Obj("BossPos1", world, new Vector3(-3, 0, 22)).transform, Obj("BossPos2", world, new Vector3(3, 0, 22)).transform };

        // A support tower: its trigger range (TowerAttack), muzzle, and the model shown while open.
        GameObject show = null;
        TowerAttack Tower(string name, int id, float x, GameObject bullet)
        {
            var range = Obj(name + "Range", world, new Vector3(x, 0, 5));
            range.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 5; });
            range.layer = 2; // Ignore Raycast: the mouse reaches the tower inside its range
            show = Obj("Show" + name, range, new Vector3(0, 1, 0), false);
            show.Add<BoxCollider>(c => c.size = new Vector3(1, 2, 1));
            show.Add<DefensiveTower>();
            return range.Add<TowerAttack>(t => { t.TowerID = id; t.Bullet = bullet; t.Fire = Obj("Fire", range, new Vector3(0, 2, 0)).transform; t.shuijing = shuijing.transform; });
        }
        var bow = Tower("ArrowTower", 1, -4, arrow);
        var showArrow = show;
        showArrow.Add<test2a>(t => t.dis = hq); // prints its distance to the headquarters while open
        var electric = Tower("ElectricTower", 2, 0, null);
        var showElectric = show;
        electric.Electric = Obj("Lightning", showElectric);
        electric.Electric.Add<LineRenderer>();
        electric.Electric.Add<UVChangLightning>();
        var fire = Tower("FireTower", 3, 4, fireBall);
        var showFire = show;

        // The UI: health bars, counters, the wave banner, cooling images, prompts and the result.
        var banner = Obj("WaveBanner", canvasGo);
        var waveAnim = banner.Add<Animator>().AddEvent("Delay", 2, "JustCreatMonster");
        banner.Add<ListenerAnimator>();
        var checkPoint = Label("CheckPoint", "第  一  波", banner);
        var background = Obj("BackGound", canvasGo, active: false);
        var failPanel = Obj("FailPanel", background);
        var success = Obj("SuccessPanel", canvasGo, active: false);
        var pauseImage = new GameObject("PauseImage").Add<RectTransform>().gameObject;
        pauseImage.transform.SetParent(canvasGo.transform, false);
        pauseImage.transform.localScale = Vector3.zero;
        var clips = new AudioClip[13];
        for (int i = 0; i < clips.Length; i++) clips[i] = Clip("td" + i);

        var manager = core.Add<DefensiveTowerGameManager>(m =>
        {
            m._ExitPos = core.transform;
            m._cam = cam;
            m.allUI = canvas;
            m.MonsterCreat = spawns;
            m.BossPostion = bossPos;
            m.MonsterEff = effects;
            m.Attacked_Eff = hitEff;
            m.MonsterNameList = new List<string> { "fs1", "fs2", "fs3", "towerboss" };
            m.Monsters = new List<GameObject>();
            m.BossMonster = new List<GameObject>();
            m.taList = new[] { bow, electric, fire };
            m.WaveAnimation = waveAnim;
            m.HeadquartersTower = hqAnim;
            m._audioList = clips;
            m.TowerHp = Fill("TowerHp", 1);
            m.BossHp = Fill("BossHp", 1);
            m.CurBulletnum = Label("CurBulletnum", "30");
            m.CurWave = Label("CurWave", "1");
            m.CheckPoint = checkPoint;
            m.NoneBullet = Label("NoneBullet", "没有子弹，请换弹", active: false).gameObject;
            m.ElerictCooling = Fill("ElectricCooling", 1);
            m.FireCooling = Fill("FireCooling", 1);
            m.ArrowCooling = Fill("ArrowCooling", 1);
            m.ShowElectricTower = showElectric;
            m.ShowFireTower = showFire;
            m.ShowArrowTower = showArrow;
            m.PauseWindow = pauseImage.Add<Image>();
            m.BackGound = background;
            m.FailAnim = failPanel.Add<Animator>();
            m.DefNum1 = Label("DefNum1", "", failPanel);
            m.LostHp1 = Label("LostHp1", "", failPanel);
            m.UsingTime1 = Label("UsingTime1", "", failPanel);
            m.SuccessAnim = success.Add<Animator>();
            m.Success = success.Add<Image>();
            m.DefNum = Label("DefNum", "", success);
            m.LostHp = Label("LostHp", "", success);
            m.UsingTime = Label("UsingTime", "", success);
        });

        // The gun's receiver and its crosshair (obj1 on the UI, obj following it).
        var crosshair = GunCrosshair();
        var aimPoint = Obj("AimPoint");
        Obj("ReciveBluetooth").Add<ReciveBluetooth>(r =>
        {
            r.gameType = ReciveBluetooth.GAMETYPE.塔防;
            r.obj = aimPoint.transform;
            r.obj1 = crosshair.transform;
            r.image = manager.PauseWindow;
        });

        // The 塔防 download of the monsters (StartLoad, called by the manager's Start).
        Obj("DownloadAssetBundle").Add<DownloadAssetBundle>(d =>
        {
            d.loadType = DownloadAssetBundle.LOADTYPE.塔防;
            d.assetbundleName = "GameAssetMsAndroid";
            d.serverAddress = Player.ServerAddress;
        }).gameObject.Add<AudioSource>();

        // The three marker cards (ids 1-3 set the monsters' strength): the factory starter installs
        // the project's factory, which builds them. A card's picture is drawn in the editor only.
        Host.Wake(Obj("ARCamera").Add<ComponentFactoryStarterBehaviour>());
        var otherMarker = Label("OtherMarker", "请使用同一张识别图", active: false).gameObject;
        GameObject Card(string name, string trackable, int id)
        {
            var card = Obj(name);
            VuforiaRuntime.CreateImageTarget(card, trackable);
            card.Add<MeshRenderer>(); card.Add<MeshFilter>();
            BehaviourComponentFactory.Instance.AddTurnOffBehaviour(card);
            card.Add<DefaultTrackableEventHandler>(h =>
            {
                h.OpenDEFTower = "DefTower";
                h.id = id;
                h.gameobj = world.transform;
                h.text = otherMarker;
                h.MonserAttack = monsters;
                h.BulletAttack = monsterShot;
            });
            return card;
        }
        var marker = Card("ImageTarget", "DefTower", 1);
        Card("ImageTarget2", "DefTower2", 2);
        Card("ImageTarget3", "DefTower3", 3);
        // The first card's printed title word (a Word target) and the board's mask (hides what lies
        // under the board): turned off or masked while Vuforia runs.
        var word = Obj("Word", marker);
        BehaviourComponentFactory.Instance.AddWordBehaviour(word);
        word.Add<MeshRenderer>(); Obj("Text", word); word.Add<TurnOffWordBehaviour>();
        var board = Obj("BoardMask", world, new Vector3(0, -0.5f, 10));
        board.Add<MeshRenderer>(r => r.sharedMaterials = new[] { new Material { name = "Board" }, new Material { name = "BoardSide" } });
        BehaviourComponentFactory.Instance.AddMaskOutBehaviour(board).maskMaterial = new Material { name = "DepthMask" };
    }
}
