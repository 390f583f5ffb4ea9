// Space guard (build index 1, "SpaceGuard") and black hole (build index 7, "BlackHole": GameManager's
// BlackHoleDemage "BlackHole"), one builder. GameManager sits on the main camera with the NGUI it
// drives under the UI camera "Camera1"; "mine" is the player the shots fly to; the NPCs come from the
// asset server (bundle list GameAssetSpaceAndroid, which the launcher's main load shares), built here as prefabs with
// their birth clip (entry state, 1 s: StartMove), shots, shields, HP/lock labels and drop items.
using System.Linq;
using UnityEngine;
using Vuforia;

public static partial class Scenes
{
    // GameManager's level data uses ids 0-7 of monsterList_string: 0, 2, 4 fly and shoot, the rest are bosses.
    static readonly string[] spaceNpcs = { "sgnpc0", "sgboss1", "sgnpc2", "sgboss3", "sgnpc4", "sgboss5", "sgboss6", "sgboss7" };
    // The black hole download puts names with "npc" among the hole's NPCs, the others among its bosses.
    static readonly string[] holeNpcs = { "bhnpc0", "bhnpc1", "bhboss0" };

    /// <summary>
    /// Registers both scenes (one builder with a hole flag) and every prefab they use. The shared
    /// parts are built first because the NPC builder and the bombs take them as references.
    /// </summary>
    static partial void RegisterSpaceGuard()
    {
        Host.RegisterScene(1, "SpaceGuard", () => BuildSpaceGuard(false));
        Host.RegisterScene(7, "BlackHole", () => BuildSpaceGuard(true));

        // Shared parts of the NPCs: labels (TextManager: 0 HP slider, 1 lock mark), effects, shots, drops.
        var hpText = Host.Prefab("sg_hp", go => { go.Add<UISprite>(); go.Add<UISlider>(); go.Add<TextManager>(); }).GetComponent<TextManager>();
        var lockText = Host.Prefab("sg_lock", go => { go.Add<UISprite>(); go.Add<UILabel>(l => l.text = "LOCK"); go.Add<TextManager>(t => t.id = 1); }).GetComponent<TextManager>();
        // Empty placeholder objects used as the NPC icon, the hit effect and the death effect.
        var icon = Host.Prefab("sg_icon", go => { });
        var hit = Host.Prefab("sg_hit", go => { });
        var die = Host.Prefab("sg_die", go => { });
        // Tagged "bullet" with a sphere collider and BulletManager defaults. Every NPC uses it for
        // all three bullet slots.
        var shot = Host.Prefab("sg_shot", go => { go.tag = "bullet"; go.Add<SphereCollider>(); go.Add<BulletManager>(); }).GetComponent<BulletManager>();
        // One item prefab per type, named from the enum value, for example "sg_item_AMMO". All
        // NPCs share the array as myDropItem.
        var items = new[] { itemManager.ITEM_TYPE.HP, itemManager.ITEM_TYPE.AMMO, itemManager.ITEM_TYPE.SCORE }.Select(t =>
            Host.Prefab("sg_item_" + t, go => { go.Add<Animator>(); go.Add<itemManager>(i => { i.item_type = t; i.myChild = Obj("body", go).transform; }); }).GetComponent<itemManager>()).ToArray();

        // Builds one NPC prefab and returns its NpcManager. kind becomes bossID for bosses and
        // npcID otherwise, and hole marks the black hole's NPCs.
        NpcManager Npc(string name, bool boss, int kind, bool hole) => Host.Prefab(name, go =>
        {
            go.tag = "npc";
            go.Add<BoxCollider>(c => c.size = new Vector3(3, 3, 3));
            // Only non-hole NPCs get the Animator with StartMove at 1 second. Hole NPCs get no
            // Animator at all.
            if (!hole) go.Add<Animator>().AddEvent(null, 1f, "StartMove");
            Obj("pos", go);
            Obj("posUI", go, new Vector3(0, 2.5f, 0));
            var body = Obj("body", go);
            var controller = Obj("controller", go);
            // Spreads count points along x at z 1.6 with x = i - count / 2. For count 3 that gives
            // -1.5, -0.5 and 0.5, and for count 5 it gives -2.5 to 1.5.
            Transform[] Points(string n, int count) => Enumerable.Range(0, count).Select(i => Obj(n + i, go, new Vector3(i - count / 2f, 0, 1.6f)).transform).ToArray();
            // Stays null for small NPCs, so their myHudun is null.
            hudun shield = null;
            if (boss)
            {
                // The shield stands between the boss and the player (the NPC faces the camera).
                var s = Obj("shield", go, new Vector3(0, 0, 2));
                // A thin 4x4x0.5 box tagged "hudun" with 60 HP and the shared hit effect.
                s.tag = "hudun";
                s.Add<BoxCollider>(c => c.size = new Vector3(4, 4, 0.5f));
                s.Add<Animator>();
                shield = s.Add<hudun>(h => { h.maxHP = h.curHP = 60; h.hit_tx = hit; });
            }
            go.Add<NpcManager>(n =>
            {
                n.npc_type = boss ? NpcManager.NPC_TYPE.boss : NpcManager.NPC_TYPE.monster1;
                // typeID is 1 for bosses and 0 for small NPCs.
                n.typeID = boss ? 1 : 0;
                if (boss) n.bossID = kind; else n.npcID = kind;
                n.isBlackHole = hole;
                // 200 HP for bosses and 40 for small NPCs. Every NPC gives 100 HP and 50 score.
                n.max_HP = n.cur_HP = boss ? 200 : 40;
                n._hp = 100; n._score = 50;
                n.myHudun = shield;
                n.myIconPref = icon; n.hpText = hpText; n.lockText = lockText; n.hit_tx = hit; n.hit_tx1 = die;
                n.myBulletPref = n.bossBulletPref1 = n.bossBulletPref2 = shot;
                // Three shoot points, two gun points and five skill points, all from Points.
                n.shootPosList = Points("shoot", 3);
                n.defShootPosList = Points("gun", 2).ToList();
                n.skillPosList = Points("skill", 5).ToList();
                n.shootTX_boss1 = Child<ParticleSystem>(go, "fx1");
                n.shootTX_boss2 = Child<ParticleSystem>(go, "fx2");
                // Both line renderers start inactive.
                n.shootLineList = new[] { Child<LineRenderer>(go, "line", null, default, false) }.ToList();
                n.shootLineList1 = new[] { Child<LineRenderer>(go, "line1", null, default, false) }.ToList();
                n.myController = controller; n.roteBody = body;
                n.myDropItem = items;
            });
        }).GetComponent<NpcManager>();

        // Small ones: 0 shoots bullets, 2 a line; bosses' kinds are their bossID (shots, fans, lines, turning lines).
        int[] spaceKinds = { 0, 0, 1, 2, 0, 1, 3, 4 };
        // spaceKinds runs parallel to spaceNpcs, and boss status comes from the name containing
        // "boss". "sgboss6" at index 6 becomes a boss with bossID 3, and "sgnpc2" becomes a small
        // NPC with npcID 1.
        for (int i = 0; i < spaceNpcs.Length; i++) Npc(spaceNpcs[i], spaceNpcs[i].Contains("boss"), spaceKinds[i], false);
        // These names must match holeNpcs. "bhboss0" is the hole's only boss.
        Npc("bhnpc0", false, 0, true);
        Npc("bhnpc1", false, 1, true);
        Npc("bhboss0", true, 0, true);
        // The prefab GameManager uses as bigSkill_line_pref.
        Host.Prefab("sg_bigline", go => go.Add<LineRenderer>());
        // The big skill's bomb (typeID 0: flies ahead, then sends a missile at every NPC of the level).
        var missile = Host.Prefab("sg_missile", go =>
        {
            // The missile is a trigger with typeID 1.
            Obj("pos", go);
            go.Add<SphereCollider>(c => c.isTrigger = true);
            go.Add<bulletPlayer>(b => { b.typeID = 1; b.hit_tx = hit; });
        }).GetComponent<bulletPlayer>();
        // Built after the missile because it holds it as bullet. Its "trans" child is stored as
        // bulletTrans.
        Host.Prefab("sg_bomb", go =>
        {
            Obj("pos", go);
            go.Add<bulletPlayer>(b => { b.typeID = 0; b.hit_tx = hit; b.bullet = missile; b.bulletTrans = Obj("trans", go); });
        });
        // Empty placeholder, used as both Boom and BlackHole3.
        Host.Prefab("sg_boom", go => { });
    }

    static void BuildSpaceGuard(bool hole)
    {
        // Vuforia's factory first, for the upgrade card marker.
        Host.Wake(Obj("VuforiaFactory").Add<ComponentFactoryStarterBehaviour>());

        // The camera stays at the origin.
        var cam = MainCamera();
        var camGo = cam.gameObject;
        // The player point sits one unit below and one ahead of the camera.
        Obj("mine", camGo, new Vector3(0, -1, 1));
        var shootPos = Obj("shootPos", camGo, new Vector3(0, -0.5f, 1));
        var gun0 = Obj("gun0", camGo);
        var gun1 = Obj("gun1", camGo, active: false);
        // Only gun0 gets the muzzle particles.
        var muzzle = Child<ParticleSystem>(gun0, "muzzle");
        var fireTX = Obj("fireTX", camGo, active: false);
        var bigSkillTx = Obj("bigSkillTx", camGo, active: false);
        camGo.Add<FruitGyroController>(g => g.enabled = false); // on once the upgrade card is used

        // Both scenes use the same bundle list and differ only in loadType.
        var download = Obj("DownloadAssetBundle").Add<DownloadAssetBundle>(d =>
        {
            d.loadType = hole ? DownloadAssetBundle.LOADTYPE.黑洞 : DownloadAssetBundle.LOADTYPE.太空;
            d.assetbundleName = "GameAssetSpaceAndroid";
            d.serverAddress = Player.ServerAddress;
        });
        download.gameObject.Add<AudioSource>();

        // Birth points (space: eight around the front; black hole: one under each hole).
        var birth = (hole
            ? new[] { new Vector3(-10, 3, 25), new Vector3(0, -2, 30), new Vector3(10, 3, 25) }
            : new[] { new Vector3(-8, 2, 22), new Vector3(8, 2, 22), new Vector3(-3, -2, 26), new Vector3(3, -2, 26),
                      new Vector3(-22, 4, 20), new Vector3(22, 4, 20), new Vector3(-14, -3, 28), new Vector3(14, -3, 28) })
            .Select((p, i) => Obj("birth" + i, null, p).transform).ToList();
        // The lock-on zone in front of the player (layer 2: shots pass through it).
        var zone = Child<BoxCollider>(null, "lockZone", c => { c.isTrigger = true; c.size = new Vector3(20, 14, 14); }, new Vector3(0, 0, 24));
        zone.gameObject.layer = 2;
        zone.gameObject.Add<TriggerEvent>();

        // The NGUI camera and its UI root.
        Obj("Camera1", null, new Vector3(0, 1000, -1)).Add<Camera>(c => { c.orthographic = true; c.orthographicSize = 1; });
        // The UI root sits 1000 units up, in front of the UI camera, scaled by 1/360 like the
        // camera's orthographic size 1 expects.
        var root = Obj("UIRoot", null, new Vector3(0, 1000, 0));
        root.transform.localScale = Vector3.one / 360f;
        UIPanel Panel(string n, float alpha) => Child<UIPanel>(root, n, p => p.alpha = alpha);
        UILabel Label(GameObject parent, string n, string text = "") => Child<UILabel>(parent, n, l => l.text = text);
        UITexture Tex(GameObject parent, string n, float alpha = 1, bool active = true) => Child<UITexture>(parent, n, t => t.alpha = alpha, default, active);
        // AllUI and the result panels start transparent. startUI starts visible.
        var allUI = Panel("AllUI", 0);
        var ui = allUI.gameObject;
        var startUI = Panel("startUI", 1);
        var winUI = Panel("winUI", 0);
        var loseUI = Panel("loseUI", 0);
        var chooseUI = Panel("chooseUI", 0);
        var choose = Panel("choose", 0);
        // sight and stick are handed to the Bluetooth receiver as obj and obj1.
        var sight = Obj("sight", root).transform;
        var stick = Obj("stick", root).transform;
        var defIcon = Tex(ui, "defIcon", 0);
        var breakTex = Tex(root, "breakTex");
        // The break texture's TextManager uses id 1.
        breakTex.gameObject.Add<TextManager>(t => t.id = 1);
        var tips = Label(ui, "tips");
        tips.gameObject.Add<TweenAlpha>(t => t.enabled = false);
        var score = Label(ui, "score", "0");
        score.gameObject.Add<TweenScale>(t => t.enabled = false);
        // Adds a hidden half-transparent "g" texture and two hidden hints named from n, for
        // example "hpButton not ready".
        GameObject Mask(string n)
        {
            var b = Obj(n, ui);
            Tex(b, "g", 0.5f, false);
            Label(b, "tips", n + " not ready").gameObject.SetActive(false);
            Label(b, "tips1", n + " needs the skill gun").gameObject.SetActive(false);
            return b;
        }
        // The level buttons: lock, or the star fill from "tlevel" keys.
        var buttons = Enumerable.Range(1, 10).Select(i =>
        {
            // Range(1, 10) yields levels 1 to 10. Each button gets numbered star and lock
            // children.
            var b = Obj("level" + i, choose.gameObject);
            var bg = Obj("starBG" + i, b);
            return b.Add<ChooseLevelManager>(m => { m.levelID = i; m.starBG = bg; m.starList = Tex(bg, "stars" + i); m.lockObj = Label(b, "lock" + i, "locked").gameObject; });
        }).ToList();
        // In black hole mode there is one inactive hole per birth point (three), tagged "npc" with
        // a 4-unit box. Otherwise the array is empty.
        var holes = hole ? birth.Select((p, i) =>
        {
            var h = Obj("hole" + i, null, p.position, false);
            h.tag = "npc";
            h.Add<BoxCollider>(c => c.size = new Vector3(4, 4, 4));
            Obj("pos", h);
            Obj("posUI", h, new Vector3(0, 3, 0));
            // The holes share the sg_hp label and sg_hit effect registered in RegisterSpaceGuard.
            h.Add<NpcManager>(n => { n.npc_type = NpcManager.NPC_TYPE.blackHole; n.isBlackHole = true; n.hpText = (TextManager)Host.prefabs["sg_hp"].GetComponent<TextManager>(); n.hit_tx = Host.prefabs["sg_hit"]; });
            return h;
        }).ToArray() : new GameObject[0];

        var gm = camGo.Add<GameManager>(g =>
        {
            g.BlackHoleDemage = hole ? "BlackHole" : "";
            // The player starts with 1000 HP, 40 rounds, damage 20 and defence 100.
            g.max_HP = g.cur_HP = 1000;
            g.max_Ammo = g.cur_Ammo = 40;
            g.demage = 20;
            g.maxDef = g.curDef = 100;
            // Picks the NPC list for the mode. The level data's ids index into this list.
            g.monsterList_string = (hole ? holeNpcs : spaceNpcs).ToList();
            g.allBirthPosList = birth;
            g.clm = buttons;
            g.maskButtonList = new[] { Mask("hpButton"), Mask("skillButton") };
            // 18 placeholder clips, sound0 to sound17.
            g.allAudio = Enumerable.Range(0, 18).Select(i => Clip("sound" + i)).ToArray();
            g.tips_text = tips; g.score_text = score;
            g.winUI = winUI; g.loseUI = loseUI; g.AllUI = allUI; g.startUI = startUI; g.chooseUI = chooseUI; g.choose = choose;
            g.warnUI = Panel("warnUI", 0);
            g.unlockUP = Panel("unlockUP", 0);
            // The boss warning label starts hidden.
            g.warnPauel = Label(root, "bossWarning", "boss coming").gameObject;
            g.warnPauel.SetActive(false);
            g.ballMask = Obj("ballMask", ui);
            // gun0 starts shown and gun1 hidden.
            g.firstGun = gun0; g.SecondGun = gun1; g.firstGunList = new[] { gun0, gun1 };
            g.eff = new[] { muzzle };
            g.fireTX = fireTX;
            g.bullet = Host.prefabs["sg_bomb"].GetComponent<bulletPlayer>();
            g.bigSkill_line_pref = Host.prefabs["sg_bigline"].GetComponent<LineRenderer>();
            g.bigSkillTx = bigSkillTx;
            g.Boom = Host.prefabs["sg_boom"];
            g.BlackHole3 = Host.prefabs["sg_boom"];
            g.BlackHole = holes;
            g.uplevel_ui = Label(root, "scanCard", "scan the upgrade card").gameObject;
            g.uplevel_ui1 = Label(root, "upgrading", "gun upgrading").gameObject;
            g.uplevel_ui1.SetActive(false);
            // Finds the UI camera created above by name, which works because that object is active
            // and named "Camera1".
            g.camera_ui = GameObject.Find("Camera1").GetComponent<Camera>();
            g.s_pos = sight;
            g.hp_us = Tex(ui, "hp");
            g.mp_ut = Tex(ui, "def");
            g.def_eff = Obj("defEffect", defIcon.gameObject);
            g.ut = Tex(ui, "hitFlash", 0);
            g.ammoText11 = Label(ui, "ammo");
            // [SerializeField] private fields, set in the inspector.
            SetField(g, "shootPos", shootPos.transform);
            // The "clips" label goes into the private ammoText, and the "ammo" label into
            // ammoText11 above.
            SetField(g, "ammoText", Label(ui, "clips"));
            g.levelText = Label(ui, "level");
            g.startLevelName = Label(startUI.gameObject, "startLevel");
            g.starTimeText = Label(ui, "time");
            g.scoreEnd = Label(winUI.gameObject, "scoreEnd");
            g.winStar = Tex(winUI.gameObject, "winStar");
            g.starNumText = Label(choose.gameObject, "starTotal");
            g.skillList = new[] { Tex(ui, "bigSkill"), Tex(ui, "heal") };
            // The gun icon starts transparent.
            g.gunUITexture = Tex(ui, "gunIcon", 0);
            g.gunUITextureList = new[] { Blank("gun0"), Blank("gun1") };
            g.texList = new[] { Blank("crack0"), Blank("crack1") };
            g.breakTex = breakTex;
            // Sliders for the boss's HP and its shield.
            g.bossHP_us = Child<UISlider>(ui, "bossHP");
            g.bossMP_us = Child<UISlider>(ui, "bossShield");
            g.ammoList = new[] { Tex(ui, "clip0").gameObject, Tex(ui, "clip1").gameObject };
            // Only the black hole gets these counters. Space guard leaves them unset.
            if (hole)
            {
                g.DESMonsternum = Label(ui, "killedNpcs");
                g.DESBlackHoleNum = Label(ui, "killedHoles");
                g.GameTimeHold = Label(ui, "survived");
            }
        });

        // The receiver gets the GameManager, sight, stick and its own pause panel.
        Obj("Bluetooth").Add<ReciveBluetooth>(r =>
        {
            r.gameType = hole ? ReciveBluetooth.GAMETYPE.黑洞 : ReciveBluetooth.GAMETYPE.太空守卫;
            r.gm11 = gm; r.obj = sight; r.obj1 = stick;
            r.pauseUI = Panel("pauseUI", 0);
        });

        // The weapon upgrade card.
        var card = Obj("UpgradeCard", null, new Vector3(0, -5, 10));
        // The card's image is "upgrade_card", placed 5 below and 10 ahead of the camera.
        VuforiaRuntime.CreateImageTarget(card, "upgrade_card");
        card.Add<DefaultTrackableEventHandler>();
    }

    /// <summary>
    /// Searches only non-public instance fields, unlike Set, which also searches public ones. For a
    /// missing name GetField returns null and SetValue then throws NullReferenceException.
    /// </summary>
    static void SetField(object o, string field, object value) =>
        o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, value);
}
