// Space guard (scene 1) and black hole (scene 7): jobs S1-S5 through the player, then the rules
// they rest on (waves to win, star bands, shield, heal, gun switch, black hole growth).
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test reaches the game through the static singletons and the shared PlayerPrefs file of its
/// own Session. The Session assembly attribute turns off parallel runs, so one scene is live at a
/// time and these static reads see that scene.
/// </summary>
public class SpaceGuardTests
{
    /// <summary>
    /// The singleton is read on every use rather than cached, so it always points at the
    /// GameManager of the scene the current Session started.
    /// </summary>
    static GameManager Gm => GameManager.gm;
    /// <summary>
    /// The black hole is also an NpcManager. Filtering it out keeps counts, HP sums and
    /// Assert.Single over monsters and bosses only.
    /// </summary>
    static NpcManager[] Npcs => Object.FindObjectsOfType<NpcManager>().Where(n => n.npc_type != NpcManager.NPC_TYPE.blackHole).ToArray();

    // The scene with its NPCs downloaded (the level choice open), and level n started when n > 0.
    static Session Play(string scene = "1", int level = 1)
    {
        // The 2 s wait lets the NPC download finish so the level choice is open. Level 0 stops
        // there: S5_EachBlackHoleAndNpcComesStronger drives OpenBlackHole by hand with no level
        // running. Otherwise the 5 s after ChooseLevel brings in the first wave.
        var s = new Session(scene);
        s.Do("wait 2");
        if (level > 0) s.Do("send GameManager ChooseLevel " + level, "wait 5");
        return s;
    }

    static void KillAll(Session s)
    {
        // The 1.2 s wait comes first so the wave's NPCs exist to be found. 10000 damage is far
        // above any HP these tests use, and the boss in S2 has 200 plus a shield. The last 2.2 s
        // let the deaths finish, and the kill count and the next wave follow from them.
        s.Do("wait 1.2"); // born and moving
        foreach (var n in Npcs) n.Hitby(10000);
        s.Do("wait 2.2");
    }

    /// <summary>
    /// Writes a private instance field of the live GameManager. If the name is wrong, GetField
    /// returns null and the call throws.
    /// </summary>
    static void SetField(string name, object value) =>
        typeof(GameManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Gm, value);

    [Fact]
    public void S1_DownloadOpensTheChoiceAndChooseLevelStartsItsFirstWave()
    {
        using var s = new Session("1");
        // Uses a bare Session instead of Play to look at the state between the download and the
        // level choice.
        var output = s.Do("wait 2", "show");
        // Compared in download order, not sorted.
        Assert.Equal(new[] { "sgnpc0", "sgboss1", "sgnpc2", "sgboss3", "sgnpc4", "sgboss5", "sgboss6", "sgboss7" }, Gm.monsterList_pref.Select(p => p.name));
        Assert.DoesNotContain("choose alpha", output);
        Assert.Contains("stars1 fill 0.00", output);
        Assert.Contains("lock2: \"locked\"", output);
        // After ChooseLevel 1 the gun starts full and the level label reads 1.
        output = s.Do("send GameManager ChooseLevel 1", "wait 5", "show");
        Assert.Contains("ammo: \"40/40\"", output);
        Assert.Contains("level: \"1\"", output);
        // Level 1's first wave: "4,2,0,2".
        Assert.Equal(new[] { "sgnpc0(Clone)", "sgnpc2(Clone)", "sgnpc2(Clone)", "sgnpc4(Clone)" }, Gm.npc_level.Select(n => n.name).OrderBy(n => n));
        // Every first-wave NPC must stand within 3 units of some birth point.
        Assert.All(Gm.npc_level, n => Assert.Contains(Gm.allBirthPosList, b => Vector3.Distance(b.position, n.transform.position) < 3));
    }

    [Fact]
    public void S1_BossComesAfterTheWarning()
    {
        using var s = Play();
        KillAll(s);
        KillAll(s);
        // Two cleared waves put curWave at 3, the boss wave. The warning is up with no NPC yet,
        // and 4 s later the warning is gone and a single boss stands.
        Assert.Equal(3, Gm.curWave);
        Assert.Contains("bossWarning: \"boss coming\"", s.Do("show"));
        Assert.Empty(Gm.npc_level);
        Assert.DoesNotContain("bossWarning", s.Do("wait 4", "show"));
        Assert.Equal("sgboss1(Clone)", Assert.Single(Gm.npc_level).name);
    }

    [Fact]
    public void S2_AimedShotsKillWithHpLabelsAndTheNpcsHitBack()
    {
        using var s = Play();
        s.Do("aim sgnpc", "wait 0.1"); // the AR camera's pose is reset once when it first turns
        var target = Player.FindActive("sgnpc").GetComponent<NpcManager>();
        // Each aimed shot costs one bullet and, against this NPC, half its HP: 2 shots give 38/40
        // and an HP bar of 0.50. The third shot below, plus 2.5 s, removes it.
        var output = s.Do("aim " + target.name.Replace("(Clone)", ""), "gun a", "gun a", "show");
        Assert.Contains("sg_hp(Clone) value 0.50", output);
        Assert.Contains("ammo: \"38/40\"", output);
        s.Do("gun a", "wait 2.5");
        Assert.True(target == null);
        Assert.Equal(1, Gm.KillMonsterNum);
        // One of the four first-wave NPCs is gone, so 3 remain.
        Assert.Equal(3, Gm.npc_level.Count);
        // Shots and line attacks reach the player within a couple of rounds.
        Assert.Contains("hp fill 0.9", s.Do("wait 10", "show"));
        Assert.True(Gm.cur_HP < 1000);
    }

    [Fact]
    public void S2_BossShieldTakesTheShotsFirstAndBossesDropItems()
    {
        using var s = Play();
        KillAll(s);
        KillAll(s);
        // Two KillAll calls reach the boss wave, and the 5 s wait outlasts the warning. The boss
        // is aimed twice, as in the test above, before firing.
        s.Do("wait 5", "aim sgboss", "wait 0.1", "aim sgboss", "gun a", "gun a");
        var boss = Gm.npc_level[0];
        // The two shots all land on the shield. It has 40 left, and a 0.67 bar puts its maximum at
        // 60, so each shot took 10. Two more spend it, and the fifth takes 20 from the boss, 200
        // to 180.
        Assert.Equal(200, boss.cur_HP);
        Assert.Equal(40, boss.myHudun.curHP);
        Assert.Contains("bossShield value 0.67", s.Do("show"));
        s.Do("gun a", "gun a");
        Assert.False(boss.myHudun.gameObject.activeSelf);
        s.Do("gun a");
        Assert.Equal(180, boss.cur_HP);
        boss.Hitby(1000);
        s.Do("wait 2.2");
        // Killing the boss leaves exactly one dropped item in the scene.
        Assert.Single(Object.FindObjectsOfType<itemManager>());
    }

    [Fact]
    public void S2_ShieldHealReloadSwitchAndBigSkill()
    {
        using var s = Play();
        // "gun e" raises the shield. A 60-point hit leaves HP at 1000 and curDef at 40, so the
        // shield starts at 100.
        s.Do("gun e", "send GameManager Hitby 60");
        Assert.Equal((1000, 40), (Gm.cur_HP, Gm.curDef));
        s.Do("gun b");
        // ammoText is private, so it is read by reflection. Anything other than a UILabel yields
        // null and fails the comparison.
        Assert.Equal("14/15", Gm.GetType().GetField("ammoText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Gm) is UILabel l ? l.text : null);
        // The 40 s wait covers the heal's charge time, so "gun h" brings HP back to 1000.
        s.Do("wait 40", "gun h");
        Assert.Equal(1000, Gm.cur_HP);
        // Gun switch: locked before level 5 without the "gun" key; the machine gun fires while held.
        s.Do("gun d");
        Assert.Equal(0, Gm.curGunID);
        PlayerPrefs.SetInt("gun", 1);
        // Press, wait 1 s, release holds the trigger for a second. More than 3 of the 60 rounds
        // spent shows the machine gun kept firing.
        s.Do("gun d", "aim sgnpc", "press", "wait 1", "release");
        Assert.Equal(1, Gm.curGunID);
        Assert.True(Gm.gun2_ammo < 60 - 3);
        // Big skill (ready after 30 s): the second gun's lines hit every NPC.
        var hp = Npcs.Select(n => n.cur_HP).Sum();
        // The skill has charged during the 40 s wait above. The summed NPC HP falls within a
        // second of "gun c".
        s.Do("gun c", "wait 1");
        Assert.True(Npcs.Select(n => n.cur_HP).Sum() < hp);
    }

    [Fact]
    public void S2_ANpcHitAgainWhileItFallsIsKilledOnce()
    {
        using var s = Play();
        s.Do("wait 1.2");
        var npc = Npcs[0];
        // The second hit lands while the first death is still playing out. KillMonsterNum must
        // still count it once.
        npc.Hitby(10000);
        npc.Hitby(10000);
        s.Do("wait 2.2");
        Assert.Equal(1, Gm.KillMonsterNum);
    }

    [Fact]
    public void S2_TheBigSkillBombSpinsAboutItself()
    {
        using var s = Play();
        // The wait charges the big skill, and 0.6 s later the bomb is in flight. Its bulletTrans
        // staying within 0.01 of the bomb's own position means it turns in place rather than
        // circling an offset point.
        s.Do("wait 30", "gun c", "wait 0.6");
        var bomb = Player.FindActive("sg_bomb").GetComponent<bulletPlayer>();
        Assert.True(Vector3.Distance(bomb.transform.position, bomb.bulletTrans.transform.position) < 0.01f);
    }

    [Fact]
    public void S3_ClearedWavesBringTheNextThenTheWinAndWinGameGoesToLevel2()
    {
        using var s = Play();
        KillAll(s);
        Assert.Equal(2, Gm.curWave);
        Assert.Equal(4, Gm.npc_level.Count);
        // The second KillAll clears wave 2. The 3.5 s wait plus KillAll's own 1.2 s outlast the
        // boss warning, so the third KillAll kills the boss.
        KillAll(s);
        s.Do("wait 3.5");
        KillAll(s);
        // A win saves 3 stars for level 1, 3 in the total and 0 for level 2, whose star bar opens
        // at 0.
        var output = s.Do("wait 2", "show", "prefs");
        Assert.DoesNotContain("winUI alpha", output);
        Assert.Equal(1f, Gm.winStar.fillAmount);
        Assert.Contains("tlevel1 = 3", output);
        Assert.Contains("tlevel2 = 0", output);
        Assert.Contains("star = 3", output);
        Assert.Contains("stars2 fill 0.00", output);
        // On the win screen "gun a" moves on to level 2.
        output = s.Do("gun a", "wait 5", "show");
        Assert.Contains("level: \"2\"", output);
        Assert.Equal(4, Gm.npc_level.Count); // level 2's first wave: "0,4,0,0"
    }

    [Fact]
    public void S3_TimeOutLosesFailResetRestartsAndExitGameLeaves()
    {
        using var s = Play();
        // 119 s runs the level clock out to 0:00 and ends the game as a loss.
        var output = s.Do("wait 119", "show");
        Assert.True(Gm.isGameOver);
        Assert.DoesNotContain("loseUI alpha", output);
        Assert.Contains("time: \"0:00\"", output);
        // FailReset restarts the same level: the 4-NPC first wave returns and waves advance again
        // from it.
        s.Do("send GameManager FailReset", "wait 5");
        Assert.False(Gm.isGameOver);
        Assert.Equal(4, Gm.npc_level.Count);
        KillAll(s);
        Assert.Equal(2, Gm.curWave);
        output = s.Do("send GameManager ExitGame", "wait 1.1");
        Assert.Contains("scene: Launcher", output);
    }

    [Fact]
    public void S4_UpgradeCardRunsTheUpgradeSequence()
    {
        using var s = Play();
        // The upgrade card turns the gyro off while "gun upgrading" shows. About 4 s later the
        // gyro is on again and gun 1 is selected.
        var output = s.Do("track found", "wait 1", "show");
        Assert.Contains("upgrading: \"gun upgrading\"", output);
        Assert.DoesNotContain("scanCard", output);
        Assert.False(Input.gyro.enabled);
        output = s.Do("wait 3", "show");
        Assert.DoesNotContain("upgrading", output);
        Assert.True(Input.gyro.enabled);
        // The camera keeps its start view until the gyro attitude changes. A flat device, identity
        // attitude, then tilts it to x = 90.
        Assert.Equal(Vector3.zero, Camera.main.transform.eulerAngles);    // the start view kept
        Input.gyro.attitude = Quaternion.identity;                         // the device laid flat
        s.Do("wait 2");
        Assert.Equal(90, Camera.main.transform.eulerAngles.x, 0);         // the camera follows it
        Assert.Equal(1, Gm.curGunID);
        Assert.Equal(1f, Gm.AllUI.alpha);
    }

    [Fact]
    public void S5_BlackHolesOpenAndSendOutNpcsAndABossThenDesAllNpcBlowsThemUp()
    {
        // Ten seconds into scene 7, one hole is open with 270 HP, the labels show no kills and
        // under 20 s survived, and 3.1 s later one bhnpc has come out.
        using var s = Play("7");
        var output = s.Do("wait 10", "show");
        var hole = Assert.Single(Gm.BlackHole, h => h.activeSelf).GetComponent<NpcManager>();
        Assert.Equal(270, hole.max_HP);
        Assert.Contains("killedNpcs: \"消灭怪物：0\"", output);
        Assert.Contains("survived: \"坚持时间：0:1", output);
        s.Do("wait 3.1");
        var npc = Assert.Single(Npcs);
        Assert.StartsWith("bhnpc", npc.name);
        s.Do("aim bhnpc", "wait 0.1", "aim bhnpc", "gun a", "gun a", "wait 2.2");
        Assert.Contains("killedNpcs: \"消灭怪物：1\"", s.Do("show"));
        // Every tenth NPC a boss comes out with it.
        typeof(GameManager).GetField("NPCNUM", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Gm, 9);
        s.Do("send GameManager CreatHoleNpc");
        Assert.Contains(Npcs, n => n.name == "bhboss0(Clone)");
        // DesAllNpc clears both the scene's NPCs and the TempNpc list.
        s.Do("send GameManager DesAllNpc");
        Assert.Empty(Npcs);
        Assert.Empty(Gm.TempNpc);
    }

    [Fact]
    public void S3_KeyAInPlayKeepsTheStoredStars()
    {
        // A sceneless Session lets level 1's 3 stars be stored before Start, as on a device that
        // already won it. "key A" during play must leave both values alone.
        using var s = new Session();
        PlayerPrefs.SetInt("tlevel1", 3);
        PlayerPrefs.SetInt("star", 3);
        s.Start("1");
        s.Do("wait 2", "send GameManager ChooseLevel 1", "wait 5", "key A");
        Assert.Equal((3, 3), (PlayerPrefs.GetInt("tlevel1"), PlayerPrefs.GetInt("star")));
    }

    [Theory]
    [InlineData(100f, 3, 1f)]
    [InlineData(45f, 2, 0.669f)]
    [InlineData(10f, 1, 0.338f)]
    public void S3_StarsByTimeLeftAreStoredOnce(float timeLeft, int stars, float fill)
    {
        using var s = Play();
        // Setting curWave to maxWave makes a single KillAll win the level. starCountTimer is
        // private and set by reflection.
        Gm.curWave = Gm.maxWave;
        SetField("starCountTimer", timeLeft);
        KillAll(s);
        s.Do("wait 2");
        // Time left maps to stars: 100 s gives 3 stars and a full bar, 45 s gives 2 and 0.669, 10
        // s gives 1 and 0.338.
        Assert.Equal(fill, Gm.winStar.fillAmount, 3);
        Assert.Equal((stars, stars, 0), (PlayerPrefs.GetInt("tlevel1"), PlayerPrefs.GetInt("star"), PlayerPrefs.GetInt("tlevel2")));
        // Winning it again with fewer or as many stars adds none; with more, only the difference.
        s.Do("send GameManager ChooseLevel 1", "wait 5");
        Gm.curWave = Gm.maxWave;
        SetField("starCountTimer", 100f);
        KillAll(s);
        Assert.Equal((3, 3), (PlayerPrefs.GetInt("tlevel1"), PlayerPrefs.GetInt("star")));
    }

    [Fact]
    public void S2_ShieldAbsorbsUntilSpentThenBreaksOncePerLevel()
    {
        using var s = Play();
        // The first 60 lands on HP, leaving 940. After OpenDef, two 60s take the shield from 100
        // to -20 and it stays up, with HP untouched.
        s.Do("send GameManager Hitby 60", "send GameManager OpenDef", "send GameManager Hitby 60", "send GameManager Hitby 60");
        Assert.Equal((940, -20, true), (Gm.cur_HP, Gm.curDef, Gm.isDef));
        // Once curDef is below zero, the next hit goes to HP, 940 to 930, and drops the shield.
        s.Do("send GameManager Hitby 10");
        Assert.Equal((930, false), (Gm.cur_HP, Gm.isDef));
        // A second OpenDef in the same level has no effect: the hit lands on HP and the shield bar
        // is empty.
        s.Do("send GameManager OpenDef", "send GameManager Hitby 10");
        Assert.Equal(920, Gm.cur_HP);
        Assert.Equal(0f, Gm.mp_ut.fillAmount);
    }

    [Fact]
    public void S2_HealsCapAtMaxAndWaitForTheirCharge()
    {
        using var s = Play();
        // 1000 - 300 + 100 gives 800. Adding 500 more caps at 1000 instead of reaching 1300.
        s.Do("send GameManager Hitby 300", "send GameManager SetHP_out 100");
        Assert.Equal(800, Gm.cur_HP);
        s.Do("send GameManager SetHP_out 500");
        Assert.Equal(1000, Gm.cur_HP);
        s.Do("send GameManager Hitby 300", "send GameManager ReHP");
        Assert.Equal(700, Gm.cur_HP); // not charged yet (40 s)
        // The low-end gun (gun type 0) has no heal: its tip shows instead.
        Gm.GunTypeID = "0";
        Gm.isReHP = true;
        Assert.Contains("tips1: \"hpButton needs the skill gun\"", s.Do("send GameManager ReHP", "show"));
        Assert.Equal(700, Gm.cur_HP);
    }

    [Theory]
    [InlineData("1", 30, 15)]
    [InlineData("7", 120, 60)]
    public void S2_Level5UnlocksTheSecondGunWhoseShotsHitNpcsForHalf(string scene, int damage, int npcLoss)
    {
        using var s = Play(scene, 4);
        // Before level 5, "gun d" leaves gun 0. Finishing the wait into level 5 stores the "gun"
        // key that unlocks the switch.
        s.Do("gun d");
        Assert.Equal(0, Gm.curGunID);
        s.Do("send GameManager ChooseLevel 5", "wait 9.5");
        Assert.True(PlayerPrefs.HasKey("gun"));
        s.Do("gun d", "gun d");
        Assert.Equal((1, damage), (Gm.curGunID, Gm.demage));
        var npc = Npcs.First(n => n.npc_type != NpcManager.NPC_TYPE.boss);
        // 1000 HP keeps the NPC alive, so the loss can be measured: 15 with demage 30 in scene 1,
        // 60 with demage 120 in scene 7, half of demage each time.
        npc.cur_HP = npc.max_HP = 1000;
        s.Do("aim " + npc.name.Replace("(Clone)", ""), "wait 0.1", "aim " + npc.name.Replace("(Clone)", ""), "gun a", "gun a");
        Assert.Equal(1000 - npcLoss, npc.cur_HP);
    }

    [Fact]
    public void S5_ACrowdAtTheHoleStopsItsSpawnsButNotTheShieldClosing()
    {
        using var s = Play("7");
        // The shield is opened and hit once. Of the five CreatHoleNpc calls, only 4 NPCs are kept,
        // yet the shield still closes within 5.5 s.
        s.Do("wait 10", "send GameManager OpenDef", "send GameManager Hitby 10");
        for (int i = 0; i < 5; i++) s.Do("send GameManager CreatHoleNpc");
        Assert.Equal(4, Gm.TempNpc.Count);
        s.Do("wait 5.5");
        Assert.False(Gm.isDef);
    }

    [Fact]
    public void S5_EachBlackHoleAndNpcComesStronger()
    {
        using var s = Play("7", 0);
        // Two openings give 330 HP. Two hole NPCs then come with max HP 5 and 10 and leave
        // MonsterHp at 15 and MonsterAttack at 3.
        s.Do("send GameManager OpenBlackHole", "send GameManager OpenBlackHole");
        Assert.Equal(330, Gm.BlackHoleHP);
        s.Do("send GameManager CreatHoleNpc", "send GameManager CreatHoleNpc");
        Assert.Equal((15, 3), (Gm.MonsterHp, Gm.MonsterAttack));
        Assert.Equal(new[] { 5, 10 }, Npcs.Select(n => n.max_HP).OrderBy(h => h));
    }
}
