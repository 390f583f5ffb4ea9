// Tower defence (scene "Tower_Defence"): jobs T1-T4 at the player, then the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

public class TowerDefenceTests
{
    /// <summary>
    /// Read on every use, so it follows the scene reloaded in T4.
    /// </summary>
    static DefensiveTowerGameManager M => DefensiveTowerGameManager.us;
    /// <summary>
    /// The default "fs" prefix catches the fs1-fs3 clones but not towerboss.
    /// </summary>
    static Moveing[] Monsters(string prefix = "fs") =>
        UnityEngine.Object.FindObjectsOfType<Moveing>().Where(m => m.name.StartsWith(prefix)).ToArray();

    /// <summary>The scene with its download done (time still paused), spawning only that monster.</summary>
    static Session Start(string only = null)
    {
        // After 0.5 s the download is done, but time stays paused until a marker is found.
        // Removing every other prefab from M.Monsters makes each spawn the named monster.
        var s = new Session("Tower_Defence");
        s.Do("wait 0.5");
        if (only != null) M.Monsters.RemoveAll(p => p.name != only);
        return s;
    }

    static void WaitUntil(Session s, Func<bool> done, float max)
    {
        // Polls in 0.1 s steps up to max seconds, then asserts, so a timeout fails the test
        // instead of passing quietly.
        for (float t = 0; t < max && !done(); t += 0.1f) s.Do("wait 0.1");
        Assert.True(done());
    }

    [Fact]
    public void T1_MarkerFoundRunsTimeLostPauses()
    {
        using var s = Start();
        // At load the marker reports lost, so 3 s later game time is still 0, timeScale is 0 and
        // no monster exists.
        Assert.Contains("Trackable DefTower lost", s.Out.ToString());
        var o = s.Do("wait 3", "show");
        Assert.Contains("time 0.0 timeScale 0", o);
        Assert.Empty(Monsters());
        o = s.Do("track found", "wait 3", "show");
        Assert.Contains("Trackable DefTower found", o);
        Assert.Contains("[Tower_Defence] time 3.", o);
        // The default card starts time: three monsters after 3 s, and fs2 at strength 1.
        Assert.Equal(3, Monsters().Length);
        Assert.Equal(1f, Host.prefabs["fs2"].GetComponent<Moveing>().Aggressivity);
        float played = M.GameSimTime;
        o = s.Do("track lost", "wait 2", "show");
        Assert.Contains("timeScale 0", o);
        // While the marker is lost, GameSimTime stays frozen.
        Assert.Equal(played, M.GameSimTime);
    }

    [Theory]
    [InlineData("ImageTarget2", 1.2f)]
    [InlineData("ImageTarget3", 1.5f)]
    public void T1_StrengthFollowsTheMarkerFound_AnotherMarkerShowsTheText(string card, float strength)
    {
        using var s = Start();
        s.Do("track found " + card, "wait 3");
        // The found card sets one strength on every monster prefab and on the monster bullet: 1.2
        // for ImageTarget2, 1.5 for ImageTarget3.
        Assert.All(new[] { "fs1", "fs2", "fs3", "towerboss" }, n => Assert.Equal(strength, Host.prefabs[n].GetComponent<Moveing>().Aggressivity));
        Assert.Equal(strength, Host.prefabs["MonsterShot"].GetComponent<Bullet>().AddMonsterAggressivity);
        Assert.DoesNotContain("OtherMarker", s.Do("show"));
        // Once one card has been used, finding a different one shows the OtherMarker text.
        Assert.Contains("OtherMarker: \"请使用同一张识别图\"", s.Do("track lost " + card, "track found ImageTarget", "show"));
    }

    [Fact]
    public void T2_BannerSpawnsMonstersThatWalkStopAndAttack()
    {
        using var s = Start("fs2");
        var o = s.Do("track found", "wait 2.5", "show");
        Assert.Contains("CheckPoint: \"第  一  波\"", o);
        var fs = Monsters();
        Assert.Equal(3, fs.Length);
        // Only fs2 spawns: three, between z = 18.5 and 20, with attack 11 and HP 40.
        Assert.All(fs, m => Assert.InRange(m.transform.position.z, 18.5f, 20.01f));
        Assert.Equal(11, fs[0]._monsterAttack);
        Assert.Equal(40, fs[0].MonsterHP);
        o = s.Do("wait 13.5", "show");
        // About 16 s in they stand near z = 2 with their NavMeshAgent off, and the tower has
        // fallen from 1000 to 985.
        Assert.All(fs, m => Assert.InRange(m.transform.position.z, 1.5f, 2.5f));
        Assert.All(fs, m => Assert.False(m.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled));
        Assert.Equal(985, M.HeadTowerHp);
        Assert.Contains("TowerHp fill 0.9", o);
        Assert.Contains("995", o);
    }

    [Theory]
    [InlineData("fs1", 990)]
    [InlineData("fs2", 995)]
    public void T2_HitFlashesCrystalRedThenWhite(string monster, float hp)
    {
        using var s = Start(monster);
        // Dropping the first and third spawn entries leaves a single spawn point, so the first
        // tower hit comes from one monster: 10 from fs1, 5 from fs2.
        M.MonsterCreat.RemoveAt(2);
        M.MonsterCreat.RemoveAt(0);
        s.Do("track found");
        var crystal = Host.SceneObjects.First(g => g.name == "Crystal").GetComponent<Renderer>().sharedMaterial;
        WaitUntil(s, () => M.HeadTowerHp < 1000, 25);
        Assert.Equal(hp, M.HeadTowerHp);
        // A hit turns the crystal red with zero alpha, and 1.1 s later it is back to opaque white.
        Assert.Equal(new Color(1, 0, 0, 0), crystal.color);
        s.Do("wait 1.1");
        Assert.Equal(new Color(1, 1, 1, 1), crystal.color);
    }

    [Fact]
    public void T2_BossComesOnFourthBatchOfWaveFiveAndWithEveryBatchOfWaveTen()
    {
        using var s = Start();
        M.WaveNum = 5;
        var bosses = new int[5];
        // In wave 5 each JustCreat is one batch. Only the fourth and fifth show a boss, so one
        // boss arrives on the fourth batch and stays, and five batches leave 15 clones.
        for (int i = 0; i < 5; i++) { s.Do("send TowerCore JustCreat"); bosses[i] = Monsters("towerboss").Length; }
        Assert.Equal(new[] { 0, 0, 0, 1, 1 }, bosses);
        Assert.Equal(15, M.MonsterClone.Count);
        Assert.Equal(0.5f, M.BossHp.fillAmount);
        M.WaveNum = 10;
        // In wave 10 each batch brings another boss: 1 + 2 = 3, each near z = 22 with 500 HP.
        s.Do("send TowerCore JustCreat", "send TowerCore JustCreat");
        Assert.Equal(3, Monsters("towerboss").Length);
        Assert.All(Monsters("towerboss"), b => Assert.Equal(22, b.transform.position.z, 1));
        Assert.Equal(500, Monsters("towerboss")[0].MonsterHP);
    }

    [Fact]
    public void T3_ShotsBulletsReloadAndTowersOpenWhenCooled()
    {
        using var s = Start("fs2");
        s.Do("track found", "wait 3");
        var middle = Monsters().Single(m => Math.Abs(m.transform.position.x) < 0.1f);
        // The first shot hits the monster at x = 0 and kills it, 40 to 0 HP, leaving 29 bullets
        // and 2 monsters.
        var o = s.Do("gun a", "show");
        Assert.Contains("fs2(Clone)", o);
        Assert.Contains("CurBulletnum: \"29\"", o);
        Assert.Equal(0, middle.MonsterHP);
        Assert.Equal(2, M.MonsterClone.Count);
        for (int i = 0; i < 29; i++) s.Do("gun a");
        // After the 30th shot the clip is at 0 and NoneBullet shows, and "gun b" refills it to 30.
        o = s.Do("gun a", "show");
        Assert.Contains("CurBulletnum: \"0\"", o);
        Assert.Contains("NoneBullet: ", o);
        o = s.Do("gun b", "show");
        Assert.Contains("CurBulletnum: \"30\"", o);
        Assert.DoesNotContain("NoneBullet", o);
        // 108 s lets all three cooling bars drain to 0, so c, e and h open the electric, fire and
        // bow towers.
        s.Do("wait 108");
        o = s.Do("gun c", "gun e", "gun h", "show");
        Assert.Contains("ElectricCooling fill 0.00", o);
        Assert.True(M.IsElectricOpen && M.IsFireOpen && M.IsBowOpen);
        WaitUntil(s, () => M.MonsterClone.Count == 0, 4);
        Assert.True(M.WaveAdd);
        // Ten seconds after opening, the towers close with their bars near full again. A fill of 0
        // means ready, and 1 means just closed.
        s.Do("wait 10");
        Assert.False(M.IsElectricOpen || M.IsFireOpen || M.IsBowOpen);
        Assert.True(M.ElerictCooling.fillAmount > 0.95f);
    }

    [Fact]
    public void T3_TowerAttacksOnlyWhileOpen()
    {
        using var s = Start("fs2");
        s.Do("track found", "wait 12");
        var electric = Host.SceneObjects.First(g => g.name == "ElectricTowerRange").GetComponent<TowerAttack>();
        Assert.NotEmpty(electric.Monster);
        var target = electric.Monster[0].GetComponent<Moveing>();
        // A half-cooled bar refuses "gun c": the tower stays shut and the 40-HP target is
        // untouched. At 0 it opens and kills the target within 2.1 s.
        M.ElerictCooling.fillAmount = 0.5f;
        s.Do("gun c", "wait 4");
        Assert.False(M.IsElectricOpen);
        Assert.Equal(40, target.MonsterHP);
        M.ElerictCooling.fillAmount = 0;
        s.Do("gun c", "wait 2.1");
        Assert.True(M.IsElectricOpen);
        Assert.Equal(0, target.MonsterHP);
        var line = Host.SceneObjects.First(g => g.name == "Lightning").GetComponent<LineRenderer>();
        // The lightning line runs from the shown tower to the tower's shuijing transform.
        Assert.Equal(M.ShowElectricTower.transform.position, line.GetPosition(0));
        Assert.Equal(electric.shuijing.position, line.GetPosition(1));
    }

    [Fact]
    public void T3_AfterAPauseTowersQueueEachLiveMonsterOnceAndAFireBallHitsOnce()
    {
        using var s = Start("fs2");
        s.Do("track found", "wait 14", "gun a");
        // After a pause and resume, the electric tower's queue holds the 2 live monsters, each
        // once, and none killed by the earlier shot.
        s.Do("track lost", "wait 1", "track found", "wait 0.2");
        var electric = Host.SceneObjects.First(g => g.name == "ElectricTowerRange").GetComponent<TowerAttack>();
        Assert.Equal(2, electric.Monster.Count);
        Assert.All(electric.Monster, m => Assert.True(m.GetComponent<Moveing>().MonsterHP > 0));
        M.FireCooling.fillAmount = 0;
        s.Do("gun e", "wait 2.5");
        // A single FireBurst clone means the fire ball hit once.
        Assert.Single(Host.SceneObjects, g => g.name == "FireBurst(Clone)");
    }

    [Fact]
    public void T3_TowerClosesAfterTenSecondsThoughAWaveEndsMeanwhile()
    {
        using var s = Start();
        M.FireCooling.fillAmount = 0;
        s.Do("track found", "gun e");
        Assert.True(M.ShowFireTower.activeSelf);
        // Still open at 9.5 s, shut by 10.1 s, with the fire bar refilled to 1.
        s.Do("wait 9.5");
        Assert.True(M.IsFireOpen);
        s.Do("wait 0.6");
        Assert.False(M.IsFireOpen || M.ShowFireTower.activeSelf);
        Assert.Equal(1, M.FireCooling.fillAmount, 2);
    }

    [Fact]
    public void T4_ClearedWaveBringsNextAndFallShowsFailure()
    {
        using var s = Start("fs2");
        s.Do("track found", "wait 3");
        // The first shot kills the middle fs2, and each aimed shot after it takes one more. 4.3 s
        // after each, three shots clear wave 1 and start wave 2.
        s.Do("gun a", "wait 4.3");
        foreach (var _ in new[] { 1, 2 }) s.Do("aim fs2", "gun a", "wait 4.3");
        Assert.Equal(2, M.WaveNum);
        var o = s.Do("show");
        Assert.Contains("CheckPoint: \"第  二  波\"", o);
        s.Do("wait 3");
        Assert.Equal(3, Monsters().Length);
        Assert.Contains("CurWave: \"2\"", s.Do("show"));
        s.Do("wait 7");
        Assert.Equal(6, Monsters().Length);
        // SetHp 8 leaves the tower 8 HP, so the next hits end the game and its death animation
        // plays.
        s.Do("send TowerCore SetHp 8");
        WaitUntil(s, () => M.IsOver, 20);
        Assert.Equal("death", M.HeadquartersTower.lastPlayed);
        o = s.Do("wait 3.1", "show");
        Assert.Contains("DefNum1: \"防 御 波 数：2\"", o);
        Assert.Contains("LostHp1: \"剩 余 生 命：0\"", o);
        Assert.Matches("UsingTime1: \"游 戏 用 时：0 ： \\d+\"", o);
        Assert.Contains("TowerHp fill 0.00", o);
        // On the result screen "gun a" reloads the scene.
        Assert.Contains("scene: Tower_Defence", s.Do("gun a"));
        // The reloaded scene's card is the first one of this load.
        o = s.Do("wait 0.5", "track found", "wait 5", "show");
        Assert.DoesNotContain("OtherMarker", o);
        Assert.True(UnityEngine.Object.FindObjectOfType<DefaultTrackableEventHandler>().TrackingOn);
        float clock = M.GameSimTime;
        Assert.Equal(3, M.MonsterClone.Count);
        s.Do("aim fs", "gun a", "wait 0.5");
        Assert.Equal(2, M.MonsterClone.Count);
        Assert.True(M.GameSimTime > clock);
    }

    [Fact]
    public void T4_ClearingWaveTwentyWins()
    {
        using var s = Start("fs2");
        s.Do("track found", "wait 3");
        // Jumping to wave 20 makes clearing its three fs2 the win, and the result shows 20 waves
        // defended.
        M.WaveNum = 20;
        s.Do("gun a", "wait 4.3");
        foreach (var _ in new[] { 1, 2 }) s.Do("aim fs2", "gun a", "wait 4.3");
        Assert.True(M.IsOver);
        s.Do("wait 3.1");
        Assert.Equal("防 御 波 数：20", M.DefNum.text);
    }
}
