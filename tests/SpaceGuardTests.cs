// Space guard (scene 1) and black hole (scene 7): jobs S1-S5 through the player, then the rules
// they rest on (waves to win, star bands, shield, heal, gun switch, black hole growth).
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SpaceGuardTests
{
    static GameManager Gm => GameManager.gm;
    static NpcManager[] Npcs => Object.FindObjectsOfType<NpcManager>().Where(n => n.npc_type != NpcManager.NPC_TYPE.blackHole).ToArray();

    // The scene with its NPCs downloaded (the level choice open), and level n started when n > 0.
    static Session Play(string scene = "1", int level = 1)
    {
        var s = new Session(scene);
        s.Do("wait 2");
        if (level > 0) s.Do("send GameManager ChooseLevel " + level, "wait 5");
        return s;
    }

    static void KillAll(Session s)
    {
        s.Do("wait 1.2"); // born and moving
        foreach (var n in Npcs) n.Hitby(10000);
        s.Do("wait 2.2");
    }

    static void SetField(string name, object value) =>
        typeof(GameManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Gm, value);

    [Fact]
    public void S1_DownloadOpensTheChoiceAndChooseLevelStartsItsFirstWave()
    {
        using var s = new Session("1");
        var output = s.Do("wait 2", "show");
        Assert.Equal(new[] { "sgnpc0", "sgboss1", "sgnpc2", "sgboss3", "sgnpc4", "sgboss5", "sgboss6", "sgboss7" }, Gm.monsterList_pref.Select(p => p.name));
        Assert.DoesNotContain("choose alpha", output);
        Assert.Contains("stars1 fill 0.00", output);
        Assert.Contains("lock2: \"locked\"", output);
        output = s.Do("send GameManager ChooseLevel 1", "wait 5", "show");
        Assert.Contains("ammo: \"40/40\"", output);
        Assert.Contains("level: \"1\"", output);
        // Level 1's first wave: "4,2,0,2".
        Assert.Equal(new[] { "sgnpc0(Clone)", "sgnpc2(Clone)", "sgnpc2(Clone)", "sgnpc4(Clone)" }, Gm.npc_level.Select(n => n.name).OrderBy(n => n));
        Assert.All(Gm.npc_level, n => Assert.Contains(Gm.allBirthPosList, b => Vector3.Distance(b.position, n.transform.position) < 3));
    }

    [Fact]
    public void S1_BossComesAfterTheWarning()
    {
        using var s = Play();
        KillAll(s);
        KillAll(s);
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
        var output = s.Do("aim " + target.name.Replace("(Clone)", ""), "gun a", "gun a", "show");
        Assert.Contains("sg_hp(Clone) value 0.50", output);
        Assert.Contains("ammo: \"38/40\"", output);
        s.Do("gun a", "wait 2.5");
        Assert.True(target == null);
        Assert.Equal(1, Gm.KillMonsterNum);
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
        s.Do("wait 5", "aim sgboss", "wait 0.1", "aim sgboss", "gun a", "gun a");
        var boss = Gm.npc_level[0];
        Assert.Equal(200, boss.cur_HP);
        Assert.Equal(40, boss.myHudun.curHP);
        Assert.Contains("bossShield value 0.67", s.Do("show"));
        s.Do("gun a", "gun a");
        Assert.False(boss.myHudun.gameObject.activeSelf);
        s.Do("gun a");
        Assert.Equal(180, boss.cur_HP);
        boss.Hitby(1000);
        s.Do("wait 2.2");
        Assert.Single(Object.FindObjectsOfType<itemManager>());
    }

    [Fact]
    public void S2_ShieldHealReloadSwitchAndBigSkill()
    {
        using var s = Play();
        s.Do("gun e", "send GameManager Hitby 60");
        Assert.Equal((1000, 40), (Gm.cur_HP, Gm.curDef));
        s.Do("send GameManager Hitby 10");
        s.Do("gun b");
        Assert.Equal("14/15", Gm.GetType().GetField("ammoText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Gm) is UILabel l ? l.text : null);
        s.Do("wait 40", "gun h");
        Assert.True(Gm.cur_HP > 1000 - 10);
        // Gun switch: locked before level 5 without the "gun" key; the machine gun fires while held.
        s.Do("gun d");
        Assert.Equal(0, Gm.curGunID);
        PlayerPrefs.SetInt("gun", 1);
        s.Do("gun d", "aim sgnpc", "press", "wait 1", "release");
        Assert.Equal(1, Gm.curGunID);
        Assert.True(Gm.gun2_ammo < 60 - 3);
        // Big skill (ready after 30 s): the second gun's lines hit every NPC.
        var hp = Npcs.Select(n => n.cur_HP).Sum();
        s.Do("gun c", "wait 1");
        Assert.True(Npcs.Select(n => n.cur_HP).Sum() < hp);
    }

    [Fact]
    public void S3_ClearedWavesBringTheNextThenTheWinAndWinGameGoesToLevel2()
    {
        using var s = Play();
        KillAll(s);
        Assert.Equal(2, Gm.curWave);
        Assert.Equal(4, Gm.npc_level.Count);
        KillAll(s);
        s.Do("wait 3.5");
        KillAll(s);
        var output = s.Do("wait 2", "show", "prefs");
        Assert.DoesNotContain("winUI alpha", output);
        Assert.Equal(1f, Gm.winStar.fillAmount);
        Assert.Contains("tlevel1 = 3", output);
        Assert.Contains("tlevel2 = 0", output);
        Assert.Contains("star = 3", output);
        Assert.Contains("stars2 fill 0.00", output);
        output = s.Do("gun a", "wait 5", "show");
        Assert.Contains("level: \"2\"", output);
        Assert.Equal(4, Gm.npc_level.Count); // level 2's first wave: "0,4,0,0"
    }

    [Fact]
    public void S3_TimeOutLosesFailResetRestartsAndExitGameLeaves()
    {
        using var s = Play();
        var output = s.Do("wait 119", "show");
        Assert.True(Gm.isGameOver);
        Assert.DoesNotContain("loseUI alpha", output);
        Assert.Contains("time: \"0:00\"", output);
        s.Do("send GameManager FailReset", "wait 5");
        Assert.False(Gm.isGameOver);
        Assert.Equal(4, Gm.npc_level.Count);
        KillAll(s);
        Assert.Equal(2, Gm.curWave);
        output = s.Do("send GameManager ExitGame", "wait 1.1");
        Assert.Contains("scene: Launcher", output);
    }
}
