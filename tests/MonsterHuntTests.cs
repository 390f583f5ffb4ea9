// Monster hunt and battlefield (jobs M1–M4): the pickers, the level scenes through the download,
// the marker, the study, the fight and the result, at the player.
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterHuntTests
{
    /// <summary>
    /// M reads the static ShootManager.sManager, which changes with each loaded level scene.
    /// </summary>
    static ShootManager M => ShootManager.sManager;
    /// <summary>
    /// Find&lt;T&gt; assumes the named object exists. GameObject.Find returns null for a missing
    /// name, and the GetComponent call then throws.
    /// </summary>
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    // Level 3 (no study): the download, the story, then the first wave; the marker seen.
    static Session Level3(string scene = "msslz0")
    {
        var s = new Session(scene);
        // Ten seconds cover the download and the story, and the half second after "track found"
        // lets the first wave appear. Callers own the Session and dispose it.
        s.Do("wait 10", "track found", "wait 0.5");
        return s;
    }

    static void KillAll(Session s)
    {
        // The loop works on a copy of allMonster, so Hitby can change the list without breaking
        // the iteration. 1000 damage is well above the 100 HP that monsters start with here.
        foreach (var m in M.allMonster.ToList()) m.Hitby(1000, m.transform.position, 2);
        s.Do("wait 1.5");
    }

    [Fact]
    public void M1_PickerShowsLocksAndStarsAndLoadsOpenLevels()
    {
        using var s = new Session();
        // Two stored stars for level 2 show as a fill of 0.669. Level 1 has none and shows 0, and
        // level 3 stays locked.
        PlayerPrefs.SetInt("mlevel2", 2);
        s.Start("msLoading");
        Assert.Equal(0f, Find<MsChooseUI>("level1").starList.fillAmount);
        Assert.Equal(0.669f, Find<MsChooseUI>("level2").starList.fillAmount);
        Assert.True(Find<MsChooseUI>("level3").lockObj.activeSelf);
        Assert.Contains("lock: \"locked\"", s.Do("show"));
        // A locked level loads nothing, while an open one loads its own scene, msslz2.
        Assert.DoesNotContain("scene:", s.Do("send level3 ChooseLevel"));
        Assert.Contains("scene: msslz2", s.Do("send level2 ChooseLevel"));
        s.Start("zdLoading");
        var quit = s.Do("send level1 QuitGame", "wait 1.1");
        // Quitting from zdLoading tells the host unitySetEnterOrExit(1) and returns to Launcher
        // after 1.1 seconds.
        Assert.Contains("android: unitySetEnterOrExit(1)", quit);
        Assert.Contains("scene: Launcher", quit);
    }

    [Fact]
    public void M2_MarkerOpensDoorAndStudyLeadsIntoTheFirstWave()
    {
        using var s = new Session("msslz1");
        // Level 1 has the study, so 14 seconds pass before the marker is shown.
        s.Do("wait 14");
        Assert.Equal(4, M.monsterList_pref.Count);
        Assert.Empty(M.allMonster);
        Assert.NotNull(GameObject.Find("ms_map(Clone)"));
        Assert.Equal("ms_study0", M.studyObj.mainTexture.name);
        Assert.Equal(1f, M.studyObj.alpha);
        Assert.Contains("Trackable ms_marker found", s.Do("track found"));
        Assert.True(M.__doorAnim.GetBool("isOpen"));
        // The first "a" spawns the wave of four and moves the study to ms_study1. The second "a"
        // hides the study.
        s.Do("gun a");
        Assert.Equal(4, M.allMonster.Count);
        Assert.Equal("ms_study1", M.studyObj.mainTexture.name);
        s.Do("gun a");
        Assert.Equal(0f, M.studyObj.alpha);
        float before = Vector3.Distance(M.allMonster[0].transform.position, GameObject.Find("mine").transform.position);
        s.Do("wait 1");
        // After one second, the first monster is closer to "mine" than before.
        Assert.True(Vector3.Distance(M.allMonster[0].transform.position, GameObject.Find("mine").transform.position) < before);
    }

    [Fact]
    public void M2_StudyOrder_ShootSkillReloadAndShield()
    {
        using var s = new Session("msslz1");
        s.Do("wait 14", "track found", "gun a", "gun a");
        // Two shots bring studyIndex to 3. The ranged monster's skill then brings it to 4, and the
        // shield ("e") to 5.
        Assert.Equal(3, M.studyIndex);
        s.Do("wait 6");                              // the ranged kind reaches the player and uses its skill
        Assert.Equal(4, M.studyIndex);
        Assert.Equal("ms_study3", M.studyObj.mainTexture.name);
        s.Do("gun e");
        Assert.Equal(5, M.studyIndex);
        Assert.Equal(0f, M.studyObj.alpha);
        // Forty-one shots exceed the 40-round magazine. That raises the low-ammo tip and brings
        // back the ms_study2 page.
        for (int i = 0; i < 41; i++) s.Do("gun a");
        Assert.Contains("tips: \"子弹不足\"", s.Do("show"));
        Assert.Equal("ms_study2", M.studyObj.mainTexture.name);
        Assert.Equal(1f, M.studyObj.alpha);
        // Reloading hides the study again and takes one clip from the reserve, which goes to 9/10,
        // while the magazine refills to 40/40.
        var after = s.Do("gun b", "show");
        Assert.Equal(0f, M.studyObj.alpha);
        Assert.Contains("ammoList: \"9/10\"", after);
        Assert.Contains("ammo: \"40/40\"", after);
    }

    [Fact]
    public void M3_ShotsHitPartsMonstersAttackAndMarkerLostHidesThem()
    {
        using var s = Level3();
        Assert.Equal(4, M.allMonster.Count);
        var target = M.allMonster[0];
        s.Do("aim " + target.name, "aim head", "gun a", "gun a");   // the first shot only arms the gun
        var hit = M.allMonster.Single(m => m.curHP < m.maxHP);
        // One head shot leaves the monster at 50 of its 100 HP, tints its body yellow and sets its
        // HP bar to 0.50.
        Assert.Equal(50, hit.curHP);
        Assert.Equal(Color.yellow, hit.transform.Find("body").GetComponent<Renderer>().materials[0].color);
        Assert.Contains("msHP(Clone) value 0.50", s.Do("show"));
        s.Do("wait 8");
        Assert.True(M.curHP < M.maxHP);                              // skill shots and ranged attacks landed
        Assert.Contains("hp fill", s.Do("show"));
        // Losing the marker deactivates every monster, and finding it again reactivates them all.
        s.Do("track lost");
        Assert.All(M.allMonster, m => Assert.False(m.gameObject.activeSelf));
        s.Do("track found");
        Assert.All(M.allMonster, m => Assert.True(m.gameObject.activeSelf));
    }

    [Fact]
    public void M3_BodyPartDamageCodes_HandRedLegBlueHeadYellow()
    {
        using var s = Level3();
        var parts = new[] { ("hand", Color.red), ("leg", Color.blue), ("head", Color.yellow) };
        for (int i = 0; i < 3; i++)
        {
            var monster = M.allMonster[i];
            // Each part takes 10 damage, leaving 90 HP, and tints the body its part colour. The
            // fourth monster is untouched and stays white.
            monster.transform.Find(parts[i].Item1).GetComponent<HitBodyManager>().Hitby(10, monster.transform.position);
            Assert.Equal(90, monster.curHP);
            Assert.Equal(parts[i].Item2, monster.transform.Find("body").GetComponent<Renderer>().materials[0].color);
        }
        Assert.Equal(Color.white, M.allMonster[3].transform.Find("body").GetComponent<Renderer>().materials[0].color);
    }

    [Fact]
    public void M3_MeleeHitPointHurtsThePlayer()
    {
        using var s = Level3();
        KillAll(s);                                                   // wave 2: melee kinds among them
        // Wave 2 has a melee kind. All other monsters are deactivated so that any damage to the
        // player comes from it.
        var melee = M.allMonster.First(m => m.npc_type == test11112.NPC_TYPE.monster1);
        foreach (var m in M.allMonster.Where(m => m != melee)) m.gameObject.SetActive(false);
        int hp = M.curHP;
        var output = s.Do("wait 9");
        Assert.Contains("hit", output);
        Assert.True(M.curHP < hp);
    }

    [Fact]
    public void M3_MonsterBornWithNoMoveDirectionStopsAndAttacks()
    {
        using var s = Level3();
        foreach (var m in M.allMonster) m.gameObject.SetActive(false);
        // With the wave deactivated, BirthNPC_start spawns a monster that must reach the player
        // and hit it within 12 seconds.
        s.Do("send ShootManager BirthNPC_start");
        int hp = M.curHP;
        Assert.Contains("hit", s.Do("wait 12"));
        Assert.True(M.curHP < hp);
    }

    [Fact]
    public void M3_ShieldBeforeHPAndHealAfterCooldown()
    {
        using var s = Level3();
        foreach (var m in M.allMonster) m.gameObject.SetActive(false);
        M.Hitby(10);
        Assert.Equal(90, M.curHP);
        s.Do("gun e");
        M.Hitby(10);
        // The shield absorbs the 10 points, so HP stays at 90 and curDef drops from 3000 to 2990.
        Assert.Equal(90, M.curHP);
        Assert.Equal(2990, M.curDef);
        s.Do("gun h");
        Assert.Equal(90, M.curHP);                                    // still cooling down
        // Healing with "h" is refused on cooldown. After 31 seconds it restores HP to 100.
        s.Do("wait 31", "gun h");
        Assert.Equal(100, M.curHP);
        M.Hitby(2990);                                                // the shield used up: a hit costs its damage once
        M.Hitby(10);
        Assert.Equal(90, M.curHP);
    }

    [Fact]
    public void M3_BigSkillBombsEveryMonsterAndGunSwitch()
    {
        using var s = new Session();
        // Storing gun1 as 1 before Start makes the level open with gun 1.
        PlayerPrefs.SetInt("gun1", 1);
        s.Start("msslz0");
        s.Do("wait 10", "track found");
        Assert.Equal(1, M.curGunID);                                 // level 2 and up open with the machine gun
        s.Do("gun d");
        Assert.Equal(0, M.curGunID);
        Assert.Contains("ammo: \"40/40\"", s.Do("show"));
        // The big skill is on cooldown, so "c" does no damage. The marker is lost for 21 seconds
        // while it cools down.
        s.Do("gun c");
        Assert.All(M.allMonster, m => Assert.Equal(100, m.curHP));   // cooling down
        s.Do("track lost", "wait 21", "track found", "gun c", "wait 2");   // the big skill is the pistol's; the monsters still apart
        // one shell a monster, striking one part or two (head and hand) with the pistol's damage
        Assert.All(M.allMonster, m => Assert.InRange(m.maxHP - m.curHP, 10, 20));
        s.Do("gun d", "gun a", "gun a");
        // Shooting turns on fireTX under Main Camera, and "j" turns it off.
        Assert.True(GameObject.Find("Main Camera").transform.Find("fireTX").gameObject.activeSelf);
        s.Do("gun j");
        Assert.False(GameObject.Find("Main Camera").transform.Find("fireTX").gameObject.activeSelf);
    }

    [Fact]
    public void M4_LastWaveWonWithStarsOpensNextLevelAndWinGameReloads()
    {
        using var s = Level3();
        // Up to five waves are cleared, each followed by five seconds, stopping once isWin is set.
        for (int w = 0; w < 5 && !M.isWin; w++) { KillAll(s); s.Do("wait 5"); }
        Assert.True(M.isWin);
        Assert.Equal(1f, M.winPauel.alpha);
        Assert.Equal(1f, M.winStar.fillAmount);
        Assert.Contains("mlevel3 = 3", s.Do("prefs"));
        // The win stores three stars under mlevel3 and opens the next level by storing mlevel4 as
        // 0.
        Assert.Contains("mlevel4 = 0", s.Do("prefs"));
        Assert.Contains("scene: msslz0", s.Do("gun a"));
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(65, 2)]
    public void M4_StarBandsByTime(int waitSeconds, int stars)
    {
        using var s = new Session();
        PlayerPrefs.SetInt("mlevel2", 1);
        s.Start("msslz2");
        // The shield keeps the player alive during the wait. Jumping to the last wave then ends
        // the level at once.
        s.Do("wait 14", "track found", "gun e", "wait " + waitSeconds);   // the shield keeps the player alive
        M.curWave = M.maxWave;
        KillAll(s);
        s.Do("wait 2");
        Assert.Equal(stars, PlayerPrefs.GetInt("mlevel2"));
        // Winning immediately gives 3 stars and a fill of 1. After 65 seconds it gives 2 stars and
        // a fill of 0.669.
        Assert.Equal(stars == 3 ? 1f : 0.669f, M.winStar.fillAmount);
    }

    [Fact]
    public void M4_LossCountsScoreUpAndExitGoesToPicker()
    {
        using var s = Level3();
        M.SetScore(120);
        // A 200-point hit ends the game with the score of 120 shown on the lose panel. "b" then
        // leads to msLoading.
        M.Hitby(200);
        Assert.True(M.isGameOver);
        Assert.Equal(1f, M.losePauel.alpha);
        Assert.Contains("loseScore: \"120\"", s.Do("wait 1", "show"));
        Assert.Contains("scene: msLoading", s.Do("gun b"));
    }

    [Fact]
    public void M4_ResetAfterLossOrWinPlaysOnAnew()
    {
        using var s = Level3();
        M.Hitby(200);
        // FailReset followed by ResetGame clears the old wave and brings back the first one with
        // full HP, which the 10-point hit confirms.
        s.Do("send ShootManager FailReset", "send ShootManager ResetGame", "wait 2.5");
        Assert.Equal(4, M.allMonster.Count);                          // the old wave gone, the first anew
        M.Hitby(10);
        Assert.Equal(90, M.curHP);
        // After a reset, "b" does not change scenes, and after a reset from a win, "a" does not
        // load the next level.
        Assert.DoesNotContain("scene:", s.Do("gun b"));               // a reload, not the way out
        M.curWave = M.maxWave;
        KillAll(s);
        s.Do("wait 2");
        Assert.True(M.isWin);
        s.Do("send ShootManager ResetGame", "wait 2.5");
        Assert.DoesNotContain("scene:", s.Do("gun a"));               // a shot, not the next level
    }

    [Fact]
    public void M4_TimeOutLoses()
    {
        using var s = Level3();
        foreach (var m in M.allMonster) m.gameObject.SetActive(false);
        s.Do("wait 60");
        Assert.False(M.isGameOver);
        s.Do("wait 60");
        // With every monster hidden, the game is not over at 60 seconds but is over at 120, so the
        // time limit lies between them.
        Assert.True(M.isGameOver);
        Assert.Equal(1f, M.losePauel.alpha);
    }

    [Fact]
    public void M4_BattlefieldWinsWithZlevelOpensItsPickersNextLevelAndLeavesToItsScenes()
    {
        using var s = Level3("zdfy2");
        Assert.True(M.isBlackHole);
        Assert.Equal("zd_soldier2", M.monsterList_pref[2].name);
        M.curWave = M.maxWave;
        KillAll(s);
        s.Do("wait 2");
        // A battlefield win stores its stars under zlevel keys, creates zlevel3 and leaves the
        // mlevel keys unset.
        Assert.Equal(3, PlayerPrefs.GetInt("zlevel2"));
        Assert.True(PlayerPrefs.HasKey("zlevel3"));
        Assert.False(PlayerPrefs.HasKey("mlevel2"));
        Assert.Contains("scene: zdfy2", s.Do("gun a"));
        s.Do("wait 3");
        M.ExitGame();
        Assert.Contains("scene: zdLoading", s.Do("wait 0.1"));
        // After ExitGame, zdLoading shows level 2 with three stars (a fill of 1) and level 3
        // unlocked.
        Assert.Equal(1f, Find<MsChooseUI>("level2").starList.fillAmount);
        Assert.False(Find<MsChooseUI>("level3").lockObj.activeSelf);
    }
}
