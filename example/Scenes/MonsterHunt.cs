// Monster hunt and battlefield: the level pickers msLoading (2) and zdLoading (8) with MsChooseUI
// buttons, the level scenes the code loads (msslz1, msslz2, msslz0 for level 3; zdfy1, zdfy2, zdfy0
// for the battlefield, isBlackHole with gameTypeID 1) built by one builder, and the prefabs the
// 魔兽/战地 downloads fetch from the asset server (monsters, the boss "long", the map).
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Vuforia;

public static partial class Scenes
{
    /// <summary>The layer of the monsters' body parts, the only one the shot ray sees.</summary>
    public const int NpcLayer = 9;

    /// <summary>
    /// HuntShared has to run before HuntPrefabs, because each monster's setup looks up msHP,
    /// msHitFx, msShot, msSkillShot and the three drops in Host.prefabs. The two pickers get build
    /// indices 2 and 8. The six level scenes are registered with -1 and their names, each through
    /// HuntLevel with its game flag and level number.
    /// </summary>
    static partial void RegisterMonsterHunt()
    {
        HuntShared();
        // Runs HuntPrefabs once per prefix, so each game gets its own four monsters and its own
        // map prefab, "ms_map" or "zd_map".
        foreach (var p in new[] { "ms", "zd" }) HuntPrefabs(p);
        Host.RegisterScene(2, "msLoading", () => HuntPicker(false));
        Host.RegisterScene(8, "zdLoading", () => HuntPicker(true));
        // Index i of each array becomes level i + 1, so the third name in each list ("msslz0",
        // "zdfy0") is level 3.
        string[] ms = { "msslz1", "msslz2", "msslz0" }, zd = { "zdfy1", "zdfy2", "zdfy0" };
        for (int i = 0; i < 3; i++)
        {
            // The number is copied into a local declared inside the loop body, so each lambda
            // keeps its own level. A C# for-loop variable is shared across iterations, so
            // capturing i directly would give every scene the value 3.
            int level = i + 1;
            Host.RegisterScene(-1, ms[i], () => HuntLevel(false, level));
            Host.RegisterScene(-1, zd[i], () => HuntLevel(true, level));
        }
    }

    /// <summary>
    /// Builds a level-select screen with a camera and three buttons under "UI Root". Each button
    /// carries an MsChooseUI holding its level number, the scene to load, its game's key and its
    /// star and lock widgets.
    /// </summary>
    static void HuntPicker(bool war)
    {
        MainCamera();
        var root = Obj("UI Root");
        // These names must match the ones registered in RegisterMonsterHunt, because the buttons
        // pass them on as levelName.
        string[] scenes = war ? new[] { "zdfy1", "zdfy2", "zdfy0" } : new[] { "msslz1", "msslz2", "msslz0" };
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1, 2 the buttons sit at x = -300, 0 and 300.
            var button = Obj("level" + (i + 1), root, new Vector3(-300 + 300 * i, 0, 0));
            var starBG = Obj("starBG", button);
            // The star fill starts at 0, and the lock label below starts hidden.
            var stars = Child<UITexture>(starBG, "stars", u => u.fillAmount = 0);
            var locked = Child<UILabel>(button, "lock", l => l.text = "locked", active: false);
            // A per-iteration copy of i for the lambda, for the same closure reason as in
            // RegisterMonsterHunt.
            int n = i;
            // levelID counts from 1, so the third button gets levelID 3 and scenes[2].
            button.Add<MsChooseUI>(c => { c.levelID = n + 1; c.levelName = scenes[n]; c.levelKey = war ? "zlevel" : "mlevel"; c.starList = stars; c.starBG = starBG; c.lockObj = locked.gameObject; });
        }
    }

    // Monsters 0 (melee), 2 (ranged) and the bosses 1 ("long", flying) and 3, as the levels' wave
    // lists index them; the battlefield's lists hold the same kinds under its own names.
    static string[] HuntMonsterNames(string p) => p == "ms" ? new[] { "ms_monster1", "long", "ms_monster2", "ms_boss" } : new[] { "zd_soldier1", "zd_tank", "zd_soldier2", "zd_boss" };

    // What both games' monsters and the player's big skill instantiate.
    static void HuntShared()
    {
        // The HP slider prefab is the only TextManager here whose game_type is set. The break
        // texture's TextManager uses id 1.
        Host.Prefab("msHP", go => { go.Add<UISlider>(); go.Add<TextManager>(t => { t.id = 0; t.game_type = TextManager.GAME_TYPE.ms; }); });
        Host.Prefab("msBreak", go => { go.Add<UITexture>(); go.Add<TextManager>(t => t.id = 1); });
        Host.Prefab("msHitFx", go => go.Add<ParticleSystem>());
        // Ordinary shot: damage 1, speed 10. The skill shot below hits harder (3) but flies slower
        // (6). Both are tagged "bullet".
        Host.Prefab("msShot", go => { go.tag = "bullet"; go.Add<BulletManager>(b => { b.demage = 1; b.speed = 10; }); });
        Host.Prefab("msSkillShot", go => { go.tag = "bullet"; go.Add<BulletManager>(b => { b.demage = 3; b.speed = 6; }); });
        // The shell is built first and kept in child, because the msBomb setup reads its
        // bulletPlayerMS component.
        var child = Host.Prefab("msBombShell", go =>
        {
            Obj("pos", go);
            go.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 0.3f; });
            // typeID 1 marks the shell. It is a trigger sphere of radius 0.3 carrying the shared
            // hit effect.
            go.Add<bulletPlayerMS>(b => { b.typeID = 1; b.speed = 15; b.hit_tx = Host.prefabs["msHitFx"]; });
        });
        Host.Prefab("msBomb", go =>
        {
            // The bomb's "pos" sits one unit ahead on local z. As typeID 0 it holds the shell as
            // its bullet, and HuntLevel hands this bomb to ShootManager as s.bullet.
            Obj("pos", go, new Vector3(0, 0, 1));
            go.Add<bulletPlayerMS>(b => { b.typeID = 0; b.bullet = child.GetComponent<bulletPlayerMS>(); b.hit_tx = Host.prefabs["msHitFx"]; });
        });
        // Each name is paired with the ITEM_TYPE whose value is its index, so the order of this
        // array decides which prefab holds which item type.
        string[] drops = { "msDropHP", "msDropAmmo", "msDropScore" };
        for (int i = 0; i < 3; i++)
        {
            // Declared inside the loop body, so each setup lambda captures its own type.
            var type = (itemManager.ITEM_TYPE)i;
            Host.Prefab(drops[i], go =>
            {
                go.Add<Animator>();
                var item = Obj("item", go);
                go.Add<itemManager>(m => { m.item_type = type; m.myChild = item.transform; });
            });
        }
    }

    static void HuntPrefabs(string p)
    {
        // Names come from HuntMonsterNames, so slots 0 to 3 line up with ShootManager's
        // monsterList_string in HuntLevel.
        var names = HuntMonsterNames(p);
        // Regular monsters get 100 HP and both bosses 400. Slot 1 is the boss passed with flying
        // set to true.
        HuntMonster(names[0], test11112.NPC_TYPE.monster1, 100, false);
        HuntMonster(names[1], test11112.NPC_TYPE.boss, 400, true);
        HuntMonster(names[2], test11112.NPC_TYPE.monster2, 100, false);
        HuntMonster(names[3], test11112.NPC_TYPE.boss, 400, false);
        // The map prefab is a ground mesh plus a 2x2x2 rock collider at (5, 1, 5). HuntLevel's
        // download names it by the same p + "_map".
        Host.Prefab(p + "_map", go => { Child<MeshRenderer>(go, "ground"); Child<BoxCollider>(go, "rock", c => c.size = new Vector3(2, 2, 2), new Vector3(5, 1, 5)); });
    }

    /// <summary>
    /// Builds one monster prefab from a nav agent, an animator, effect spots, a melee hit box, two
    /// shooting points, the test11112 component with its stats and references, three shootable body
    /// parts and the clip events. Which parts are used depends on whether type is boss, monster2 or
    /// neither.
    /// </summary>
    static void HuntMonster(string name, test11112.NPC_TYPE type, int hp, bool flying) => Host.Prefab(name, go =>
    {
        // Any type that is neither boss nor monster2 takes the melee branches below.
        bool boss = type == test11112.NPC_TYPE.boss, ranged = type == test11112.NPC_TYPE.monster2;
        // Bosses walk at 2 and the others at 4.
        go.Add<NavMeshAgent>(a => a.speed = boss ? 2 : 4);
        var anim = go.Add<Animator>();
        Child<SkinnedMeshRenderer>(go, "body");
        var pos = Obj("pos", go, new Vector3(0, 3, 0));
        var fx = Obj("fx", go, active: false);
        // The melee hit box is a trigger 1.5 units ahead at chest height. It starts disabled, so
        // its damage of 2 applies only while the attack clip's OpenHitPoint events switch it on.
        var hit = Child<BoxCollider>(go, "hitPoint", c => { c.isTrigger = true; c.enabled = false; }, new Vector3(0, 1, 1.5f));
        hit.gameObject.Add<hitPoint>(h => h.demage = 2);
        // Two muzzle points one unit ahead, at heights 1.5 and 2.5.
        var shoot = new[] { Obj("shoot0", go, new Vector3(0, 1.5f, 1)).transform, Obj("shoot1", go, new Vector3(0, 2.5f, 1)).transform };
        var t = go.Add<test11112>(m =>
        {
            // maxHP and curHP both start at hp (100 or 400). Damage is 5 for bosses and 1
            // otherwise.
            m.npc_type = type; m.maxHP = m.curHP = hp; m.demage = boss ? 5 : 1;
            // The label, effect, drops and bullets all point at prefabs registered by HuntShared,
            // fetched by component.
            m.hpText_pref = Host.prefabs["msHP"].GetComponent<TextManager>();
            m.hit_tx = Host.prefabs["msHitFx"];
            m.myDropItem = new[] { "msDropHP", "msDropAmmo", "msDropScore" }.Select(d => Host.prefabs[d].GetComponent<itemManager>()).ToArray();
            // Index 0 is the ordinary shot and index 1 the skill shot.
            m.bulletList = new[] { Host.prefabs["msShot"].GetComponent<BulletManager>(), Host.prefabs["msSkillShot"].GetComponent<BulletManager>() };
            // Only bosses get both points as shootPosList. Every kind also gets the lower point as
            // shoot_pos.
            m.shootPosList = boss ? shoot : new Transform[0];
            m.shoot_pos = shoot[0];
            m.myHitPoint = hit;
            m._fx = fx;
            // All kinds give the same 20 HP and 100 score values.
            m._hp = 20; m._score = 100;
            m.isSkill = ranged;  // the ranged kind opens with its skill shot (the study's skill step)
            // skillTime is set only for bosses. The others keep the component's default.
            if (boss) m.skillTime = 10;
        });
        // Body parts the shot ray finds (tag "npc", their own layer).
        void Part(string n, HitBodyManager.HIT_TYPE kind, Vector3 at, Vector3 size)
        {
            var part = Child<BoxCollider>(go, n, c => c.size = size, at);
            part.gameObject.tag = "npc";
            // Must stay NpcLayer, because HuntLevel builds ShootManager's maskList from this
            // constant. A part on any other layer would not be hit.
            part.gameObject.layer = NpcLayer;
            // Each part points back at the monster's test11112 through myRoot, which is why t is
            // created before the parts.
            part.gameObject.Add<HitBodyManager>(h => { h.hit_type = kind; h.myRoot = t; });
        }
        // An 0.8 cube at head height 2.2, a thin box offset to one side for the hand, and a low
        // box for the leg.
        Part("head", HitBodyManager.HIT_TYPE.head, new Vector3(0, 2.2f, 0), new Vector3(0.8f, 0.8f, 0.8f));
        Part("hand", HitBodyManager.HIT_TYPE.hand, new Vector3(0.7f, 1.3f, 0.3f), new Vector3(0.4f, 0.8f, 0.4f));
        Part("leg", HitBodyManager.HIT_TYPE.leg, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1f, 0.6f));
        // The clips' events: attack (melee hit box on, then off; a shot), skill, death.
        if (boss) anim.AddEvent("isAttack", 0.5f, "ShootSkill_boss1").AddEvent("isSkill", 0.2f, "Skill").AddEvent("isSkill", 2.8f, "SkillOver");
        else if (ranged) anim.AddEvent("isAttack", 0.5f, "Shoot_anim_event").AddEvent("isSkill", 0.3f, "Shoot_anim_event1");
        else anim.AddEvent("isAttack", 0.4f, "OpenHitPoint").AddEvent("isAttack", 0.7f, "OpenHitPoint").AddEvent("isSkill", 0.3f, "Shoot_anim_event1");
        // Every kind, boss or not, calls DropItem from the death clip at 1 second.
        anim.AddEvent("isDie", 1f, "DropItem");
    });

    /// <summary>
    /// Builds one hunt or battlefield level in this order: the AR camera as the player, the marker
    /// carrying the map and spawn points, the NGUI screens, then a ShootManager wired to all of
    /// them, the asset download and the Bluetooth receiver. war selects the "zd" names and game
    /// type 1, and level 1 turns on the study steps.
    /// </summary>
    static void HuntLevel(bool war, int level)
    {
        // p prefixes the marker, the map prefab, the monster names and the study, story and sound
        // placeholders.
        string p = war ? "zd" : "ms";
        // The Vuforia factory object is created before the image target further down.
        Host.Wake(Obj("VuforiaFactory").Add<ComponentFactoryStarterBehaviour>());

        // The player: the AR camera with the manager, "mine" (what monsters walk to and hit), guns.
        var cam = MainCamera(new Vector3(0, 61, -8));
        var camGo = cam.gameObject;
        // Besides the tag, this box is handed to ShootManager as its private myBody.
        var mine = Child<BoxCollider>(camGo, "mine", c => c.size = new Vector3(3, 4, 3));
        mine.gameObject.tag = "target";
        var shootPos = Obj("shootPos", camGo, new Vector3(0, -0.3f, 0.5f));
        // The fire effect and the machine gun start hidden, and the pistol starts shown.
        var fireTX = Obj("fireTX", camGo, active: false);
        var pistol = Obj("gun0", camGo);
        var machine = Obj("gun1", camGo, active: false);
        var muzzle = Child<ParticleSystem>(camGo, "muzzle");
        var bmob = Child<ParticleSystem>(camGo, "bmob", active: false);
        var npcs = Obj("NPCS");

        // The marker with its content: the map (door, map spot), birth and move points, walls.
        var marker = Obj("ImageTarget");
        // The marker image is named from the prefix, for example "ms_marker".
        VuforiaRuntime.CreateImageTarget(marker, p + "_marker");
        marker.Add<DefaultTrackableEventHandler>(h => h.OpenDEFTower = "");
        var map = Obj("map", marker, new Vector3(0, 59.6f, 0));
        var mapPos = Obj("MapPos", map);
        var door = Obj("door", map, new Vector3(0, 0, 10)).Add<Animator>();
        // Ten points in two rows of five: x = -6 + (i % 5) * 3 and z = start + (i / 5) * 4. For i
        // = 7 that gives x = 0 and z = start + 4.
        Transform[] Points(string n, float z) => Enumerable.Range(0, 10).Select(i => Obj(n + i, marker, new Vector3(-6 + i % 5 * 3, 59.6f, z + i / 5 * 4)).transform).ToArray();
        // birthA covers z 12 and 16, and birthB covers z 16 and 20, so the two sets share the z 16
        // row.
        var birthA = Points("birthA", 12);
        var birthB = Points("birthB", 16);
        // Three points in a shallow arc just ahead of the camera at z -8. They are passed to
        // ShootManager as moveDir.
        var moves = new[] { new Vector3(-2, 59.6f, -6), new Vector3(0, 59.6f, -5.5f), new Vector3(2, 59.6f, -6) }.Select((v, i) => Obj("move" + i, marker, v).transform).ToArray();
        // The two side walls get no setter and are created inactive.
        var walls = new[] { Child<BoxCollider>(marker, "wall0", null, new Vector3(-8, 59.6f, 0), false), Child<BoxCollider>(marker, "wall1", null, new Vector3(8, 59.6f, 0), false) };

        // The NGUI camera and UI.
        var uiCam = Obj("Camera1", null, new Vector3(1000, 0, -1)).Add<Camera>(c => { c.orthographic = true; c.orthographicSize = 1; });
        var root = Obj("UI Root", null, new Vector3(1000, 0, 0));
        root.transform.localScale = Vector3.one / 360f;
        var allUI = Child<UIPanel>(root, "allUI");
        var ui = allUI.gameObject;
        // Alpha and fill default to 1. Elements given alpha 0 start invisible, and winStar starts
        // empty with fill 0.
        UITexture Tex(GameObject parent, string n, float alpha = 1, float fill = 1) => Child<UITexture>(parent, n, u => { u.alpha = alpha; u.fillAmount = fill; });
        UILabel Label(GameObject parent, string n, string text) => Child<UILabel>(parent, n, l => l.text = text);
        var hp = Tex(ui, "hp");
        var def = Tex(ui, "def");
        var ammo = Label(ui, "ammo", "40/40");
        var ammoList = Label(ui, "ammoList", "10/10");
        var wave = Label(ui, "wave", "1");
        var waveMax = Label(ui, "waveMax", "/  5");
        var time = Label(ui, "time", "1:00");
        var skills = new[] { Tex(ui, "skillBig"), Tex(ui, "skillHeal") };
        var gunIcon = Tex(ui, "gunIcon", 0);
        var tips = Label(ui, "tips", "");
        // The tips fade tween starts disabled, running from 1 to 0.
        tips.gameObject.Add<TweenAlpha>(t => { t.from = 1; t.to = 0; t.enabled = false; });
        var radar = Obj("radar", ui);
        var defBG = Tex(ui, "defBG", 0);
        var defEff = Tex(defBG.gameObject, "defEff");
        // Each button gets a hidden "g" child and two hidden hint labels.
        GameObject Button(string n)
        {
            var b = Obj(n, ui);
            Obj("g", b, active: false);
            Label(b, "tips", "cooling down").gameObject.SetActive(false);
            Label(b, "tips1", "needs the skill gun").gameObject.SetActive(false);
            return b;
        }
        // Hp first, skill second, in the order stored as maskButtonList.
        var buttons = new[] { Button("hpButton"), Button("skillButton") };
        var aim1 = Obj("aim1", root);
        var aim = Obj("aim", root);

        var story = new[] { Tex(root, "story0", 0), Tex(root, "story1", 0) };
        var study = Tex(root, "study", 0);
        study.gameObject.Add<TweenPosition>(t => t.enabled = false);
        var studyMask = Tex(root, "studyMask", 0);
        // The win, lose, unlock and pause panels all start at alpha 0.
        var win = Child<UIPanel>(root, "win", w => w.alpha = 0);
        var winStar = Tex(win.gameObject, "winStar", 1, 0);
        var lose = Child<UIPanel>(root, "lose", w => w.alpha = 0);
        var loseScore = Label(lose.gameObject, "loseScore", "0");
        var unlock = Child<UIPanel>(root, "unlock", w => w.alpha = 0);
        var warn = Obj("warn", root, active: false);
        Label(warn, "warnText", "boss coming");
        // The hurt overlay starts transparent. The break image is opaque but starts hidden with
        // its fade tween off.
        var hurt = Tex(root, "hurt", 0);
        var hitBreak = Tex(root, "break", 1);
        hitBreak.gameObject.Add<TweenAlpha>(t => { t.from = 1; t.to = 0; t.enabled = false; });
        hitBreak.gameObject.SetActive(false);
        var pause = Child<UIPanel>(root, "pause", w => w.alpha = 0);

        camGo.Add<ShootManager>(s =>
        {
            // 1 << 9 = 512, so the ray sees only the monsters' body parts.
            s.maskList = 1 << NpcLayer;
            s.allBirthPosList = birthA.ToList(); s.allBirthPosList1 = birthB.ToList();
            // The same door Animator goes into both fields.
            s.doorAnim = s.__doorAnim = door;
            // Same names, same order as the prefabs HuntPrefabs registered for p.
            s.monsterList_string = HuntMonsterNames(p).ToList();
            s.eff = new[] { muzzle };
            // Set reaches these private inspector fields through reflection. The "ammoList" label
            // goes to ammoText and the "ammo" label to ammoText1.
            Set(s, "ammoText", ammoList); Set(s, "ammoText1", ammo); Set(s, "myBody", mine.transform);
            s.viewObj = cam.transform; s.npcSRoot = npcs.transform; s.lockObj = radar;
            s.ammoList = new GameObject[0];
            s.waveText_cur = wave; s.waveText_max = waveMax; s.allUI = allUI;
            // Only level 1 starts in study mode. It uses four placeholder pictures, p_study0 to
            // p_study3.
            s.isStudy = level == 1;
            s.studyPicList = Enumerable.Range(0, 4).Select(i => Blank(p + "_study" + i)).ToArray();
            s.studyObj = study; s.studyObj_mask = studyMask; s.def_eff = defEff;
            // The "def" texture is assigned to both mp_ut and def_ut.
            s.levelID = level; s.hp_ut = hp; s.mp_ut = def; s.def_ut = def;
            // 40 rounds to start. firstGunList puts the machine gun before the pistol.
            s.cur_Ammo = 40; s.firstGun = pistol; s.SecondGun = machine; s.firstGunList = new[] { machine, pistol };
            s.mapList = new[] { map }; s.allCollier = walls; s.maskButtonList = buttons;
            s.starTimeText = time; s.winStar = winStar;
            s.gameTypeID = war ? 1 : 0; s.isBlackHole = war;
            // Ten placeholder clips, p_sound0 to p_sound9.
            s.allAudio = Enumerable.Range(0, 10).Select(i => Clip(p + "_sound" + i)).ToArray();
            // Two on-screen story textures and three story images.
            s.storyTexture = story; s._storyTexture = Enumerable.Range(0, 3).Select(i => Blank(p + "_story" + i)).ToArray();
            s.unlockUP = unlock; s.gunUITexture = gunIcon; s.gunUITextureList = new[] { Blank("pistol"), Blank("machinegun") };
            s.bullet = Host.prefabs["msBomb"].GetComponent<bulletPlayerMS>(); s.shootPos = shootPos.transform;
            s.skillList = skills; s.tips_text = tips; s.warnPauel = warn; s.moveDir = moves;
            // Both score fields show the lose panel's label.
            s.winPauel = win; s.losePauel = lose; s.scoreEnd1 = s.scoreEnd = loseScore;
            // s_pos is the aim transform that the Bluetooth receiver below also gets as obj.
            s.ut = hurt; s.bmob = bmob; s.camera_ui = uiCam; s.s_pos = aim.transform; s.hitbyBreak = hitBreak.gameObject;
            s.texList = new[] { Blank("crack0"), Blank("crack1") }; s.breakTex = Host.prefabs["msBreak"].GetComponent<UITexture>();
            s.fireTX = fireTX;
        });

        // Downloads the game's bundle and places p + "_map" at MapPos with unit scale. An
        // AudioSource is added to the same object.
        Obj("Download").Add<DownloadAssetBundle>(d =>
        {
            d.serverAddress = Player.ServerAddress;
            d.loadType = war ? DownloadAssetBundle.LOADTYPE.战地 : DownloadAssetBundle.LOADTYPE.魔兽;
            d.assetbundleName = war ? "GameAssetWarAndroid" : "GameAssetMsAndroid";
            d.mapName = p + "_map"; d.mapSPos = mapPos.transform; d.mapScale = Vector3.one;
        }).gameObject.Add<AudioSource>();

        // The receiver moves aim and aim1 and is given the pause panel.
        Obj("Bluetooth").Add<ReciveBluetooth>(r =>
        {
            r.gameType = war ? ReciveBluetooth.GAMETYPE.战地 : ReciveBluetooth.GAMETYPE.魔兽追猎;
            r.obj = aim.transform; r.obj1 = aim1.transform; r.pauseUI = pause;
        });
    }

    // A private inspector field ([SerializeField]), set as the scene file would.
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(o, value);
}
