// F5: the endless fruit game (EndlessUi with EndlessFruitCreat, EndlessAnim, EndlessDongjie,
// EndlessFruitChang), played through its scenes and the player loop.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives a scene through Session commands and then reads the static singletons directly
/// (EndlessFruitCreat.spwan, EndlessUi.us, EndlessFruitChang.us). An assert therefore sees the
/// state left by the last command.
/// </summary>
public class EndlessTests
{
    /// <summary>
    /// Read on each use rather than stored, so a test always gets the spawner of the scene its
    /// Session loaded.
    /// </summary>
    static EndlessFruitCreat Creat => EndlessFruitCreat.spwan;

    // The scene after the download and the guide click, with the game running.
    static Session Play(string scene = "EndlessFire")
    {
        var s = new Session(scene);
        // The 3 s wait covers the download; the first test sees "Shoot to start" after the same
        // wait. The click then passes the guide, after which spawning and the strip's movement
        // start.
        s.Do("wait 3", "click");
        return s;
    }

    // The picture nearest the end of the strip, and its world x.
    static GameObject Front => Creat.FruitCopyArray.OrderBy(p => p.transform.position.x).Last();

    // Moves the strip so the front picture stands at x.
    static void PutFront(float x) => Creat.MoveTarget.position += new Vector3(x - Front.transform.position.x, 0, 0);

    // A downloaded prefab in front of the camera, off the throwing lines, shot with the gun; spawning stopped.
    static string Shoot(Session s, string name)
    {
        // This flag sits on the shared spawner, so it stays off for the rest of the test unless a
        // test turns it back on, as the heart test does.
        Creat.isSpwan = false;
        // First throws if the downloaded list has no prefab of that name.
        var prefab = Creat.Fruit.First(f => f.name == name);
        // Made kinematic so the copy stays at (2, 3, 5) for the shot instead of falling.
        // GetComponent would give null, and this line would throw, for a prefab without a
        // Rigidbody.
        Object.Instantiate(prefab, new Vector3(2, 3, 5), Quaternion.identity).GetComponent<Rigidbody>().isKinematic = true;
        // Returns the output of both commands, so callers can search it for log lines.
        return s.Do("aim " + name, "gun a");
    }

    /// <summary>
    /// Gives the picture the sprite of that name, so the next shot's fruit matches the picture.
    /// First throws if no sprite has that name.
    /// </summary>
    static void SetSprite(GameObject picture, string name) =>
        picture.GetComponent<Image>().sprite = Creat.sprite.First(p => p.name == name);

    [Fact]
    public void F5_EndlessGame_DownloadGuideTimerAndHitClearingItsPicture()
    {
        using var s = new Session("EndlessFire");
        var before = s.Do("wait 3", "show");
        Assert.Contains("Txt: \"Shoot to start\"", before);
        // Seventeen prefabs are expected once the download is in, with Bomb among them.
        Assert.Equal(17, Creat.Fruit.Count);
        Assert.Contains(Creat.Fruit, f => f.name == "Bomb");
        s.Do("click", "wait 5");
        Assert.True(Creat.isSpwan && Creat.isMove);
        Assert.Contains(Host.SceneObjects, g => g.name.EndsWith("(Clone)") && g.GetComponent<Rigidbody>() != null);
        var shown = s.Do("show");
        Assert.DoesNotContain("Shoot to start", shown);
        // After "wait 5" the timer text should contain 0:4 or 0:5.
        Assert.Matches("TimeListen: \"0:[45]\"", shown);

        // The front picture enters the hit zone; a hit on its fruit clears it and a new sprite comes in.
        var entered = s.Do("wait 16");
        var front = Front;
        // The log line is the sprite's name followed by the phrase for entering the hit zone.
        Assert.Contains(front.GetComponent<Image>().sprite.name + " 进入击打区", entered);
        SetSprite(front, "Lemon");
        Shoot(s, "Lemon");
        Assert.Contains("Score: \"5\"", s.Do("show"));
        // The cleared picture should move to index 0 of FruitCopyArray and sit behind the hit
        // line, with its collider flag off.
        Assert.Same(front, Creat.FruitCopyArray[0]);
        Assert.True(front.transform.position.x < Creat.HitPos.position.x);
        Assert.False(front.GetComponent<EndlessAnim>().IsCollder);
    }

    [Fact]
    public void F5_HitClearsOnlyAPictureInTheHitZone()
    {
        using var s = Play();
        // Ten units short of the hit line, so the picture is outside the hit zone.
        PutFront(Creat.HitPos.position.x - 10);
        s.Do("wait 0.1");
        var front = Front;
        SetSprite(front, "Pear");
        Shoot(s, "Pear");
        Assert.False(front.GetComponent<EndlessAnim>().IsCollder);
        Assert.Same(front, Front);
        Assert.Equal("Pear", front.GetComponent<Image>().sprite.name);
        // The fruit still scores 5 even though its picture was not cleared.
        Assert.Equal(5, EndlessUi.fenshu1);

        s.Do("wait 1");
        // One second of movement brings the picture into the zone, which turns IsCollder on; only
        // then does the same shot clear it.
        Assert.True(front.GetComponent<EndlessAnim>().IsCollder);
        Shoot(s, "Pear");
        Assert.NotSame(front, Front);
        Assert.Same(front, Creat.FruitCopyArray[0]);
    }

    [Fact]
    public void F5_HeartSavesOneOverrun_ThenTheGameEnds_AndBLoadsTheMenu()
    {
        using var s = Play();
        Shoot(s, "Heart");
        Assert.True(EndlessUi.us.HeartTime);
        // Shoot turned spawning off; it is turned back on before the overrun.
        Creat.isSpwan = true;
        // One unit past EndPos counts as an overrun.
        PutFront(Creat.EndPos.position.x + 1);
        var saved = s.Do("wait 0.1", "show");
        // The log line says the heart cancels one overrun. The heart is used up, the game goes on,
        // and the front picture comes back to within 5 units past HitPos.
        Assert.Contains("爱心抵消一次", saved);
        Assert.False(EndlessUi.us.HeartTime);
        Assert.False(EndlessUi.us.isOver);
        Assert.InRange(Front.transform.position.x, Creat.HitPos.position.x, Creat.HitPos.position.x + 5);

        // A second overrun with no heart left ends the game.
        PutFront(Creat.EndPos.position.x + 1);
        var over = s.Do("wait 0.1", "show");
        Assert.Contains("游戏结束", over);
        Assert.True(EndlessUi.us.isOver);
        Assert.False(Creat.isSpwan || Creat.isMove);
        var time = EndlessUi.us.TimeSecond;
        s.Do("wait 3");
        // After the game is over, the timer no longer changes.
        Assert.Equal(time, EndlessUi.us.TimeSecond);
        // Either outcome passes: the menu scene opens, or its load is reported as failed.
        Assert.Matches("scene: Fruit|Scene 'Fruit' couldn't be loaded", s.Do("gun b"));
    }

    [Theory]
    [InlineData("FishEndlessFire", "Cheqiyu1", "FishInfer")]
    [InlineData("AnimalsEndless", "Horse1", "AnimalsInfer")]
    public void F5_FishAndAnimals_HitTheirCreatures_AndReturnToTheirMenu(string scene, string apple, string menu)
    {
        using var s = Play(scene);
        Assert.Equal(17, Creat.Fruit.Count);
        PutFront(Creat.HitPos.position.x + 1);
        s.Do("wait 0.1");
        var front = Front;
        // The picture shows the Apple sprite while the shot hits the scene's own creature, and the
        // picture is still expected to clear.
        SetSprite(front, "Apple");
        Shoot(s, apple);
        Assert.Same(front, Creat.FruitCopyArray[0]);
        PutFront(Creat.EndPos.position.x + 1);
        s.Do("wait 0.1");
        Assert.Matches("scene: " + menu + "|Scene '" + menu + "' couldn't be loaded", s.Do("gun b"));
    }

    [Theory]
    [InlineData("Bomb")]
    [InlineData("Hourglass")]
    public void F5_BombAndHourglassStopTheStrip_ThenItMovesAgain(string pickup)
    {
        using var s = Play();
        Shoot(s, pickup);
        Assert.False(Creat.isMove);
        Assert.True(pickup == "Bomb" ? EndlessUi.us.Boom : EndlessUi.us.Hour);
        var x = Creat.MoveTarget.position.x;
        s.Do("wait 2");
        // For 2 s the strip does not move at all; by 3.5 s it moves again.
        Assert.Equal(x, Creat.MoveTarget.position.x);
        s.Do("wait 1.5");
        Assert.True(Creat.isMove);
        Assert.False(EndlessUi.us.Boom || EndlessUi.us.Hour);
        Assert.True(Creat.MoveTarget.position.x > x);
        // Only the hourglass clears Slowbutton, the flag the skills test sees cleared once the "h"
        // skill is spent; after the bomb it stays on.
        Assert.Equal(pickup == "Hourglass", !EndlessFruitChang.us.Slowbutton);
    }

    [Fact]
    public void F5_StarAddsAHundred_CartridgeBringsTheBigGun()
    {
        using var s = Play();
        Shoot(s, "EndlessStar");
        Assert.Contains("Score: \"100\"", s.Do("show"));
        Shoot(s, "Cartridge");
        var chang = EndlessFruitChang.us;
        // Picking up the cartridge switches to the big gun, as the "d" skill does, and spends that
        // skill, so the later "gun d" leaves Gunbutton off.
        Assert.False(chang.MinFire || chang.Gunbutton);
        Assert.True(chang.Gun.activeSelf);
        s.Do("gun d");
        Assert.False(chang.Gunbutton);
    }

    [Fact]
    public void F5_HitsOnShotsWithinASecondMakeACombo()
    {
        using var s = Play();
        Shoot(s, "Apple");
        Assert.False(EndlessUi.us.Combing.GetBool("Comb"));
        s.Do("wait 0.3");
        Shoot(s, "Lemon");
        // Two hits 0.3 s apart make a combo; a single hit does not.
        Assert.True(EndlessUi.us.Combing.GetBool("Comb"));
        Assert.Equal("Comb2", EndlessUi.us.CombPic.sprite.name);
    }

    [Fact]
    public void F5_GunSkills_EachSpentOnUse_AndTheirEffectsEnd()
    {
        using var s = Play();
        var chang = EndlessFruitChang.us;
        // "d": big gun for 10 s, no bullets spent; "j" puts its fire away.
        s.Do("gun d");
        Assert.False(chang.MinFire || chang.Gunbutton || chang.ACOG_Sight.activeSelf);
        Shoot(s, "Apple");
        Assert.Contains("Bullet: \"30\"", s.Do("show"));
        Assert.True(EndlessUi.us.ChangGun.activeSelf);
        s.Do("gun j");
        Assert.False(EndlessUi.us.ChangGun.activeSelf);
        s.Do("wait 10");
        // After 10 s the small gun and the sight return.
        Assert.True(chang.MinFire && chang.ACOG_Sight.activeSelf && !chang.Gun.activeSelf);

        // "e": fruit held in the air and no spawning for 4 s; a second "e" does nothing.
        Creat.isSpwan = true;
        s.Do("wait 5");
        // The highest fruit still in the scene; the freeze should keep its y unchanged.
        var fruit = Creat.tempFruitList.Where(f => f != null).OrderBy(f => -f.transform.position.y).First();
        s.Do("gun e");
        Assert.False(chang.Isbutton || Creat.isSpwan);
        var y = fruit.transform.position.y;
        s.Do("wait 3");
        Assert.Equal(y, fruit.transform.position.y);
        s.Do("gun e");
        s.Do("wait 1.2");
        // The second "e" changed nothing; the first ends about 4 s after use.
        Assert.True(Creat.isSpwan);
        Assert.False(EndlessDongjie.us.isDongjie);

        // "h": time at 0.3 for 3 real seconds, once.
        s.Do("gun h");
        Assert.Equal(0.3f, Time.timeScale);
        Assert.False(chang.Slowbutton);
        s.Do("wait 3.1");
        Assert.Equal(1f, Time.timeScale);
        s.Do("gun h");
        // A second "h" leaves the time scale at 1, because the skill was spent.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void F5_BulletsRunOut_BReloads_SnowFlowerFreezes()
    {
        using var s = Play();
        Creat.isSpwan = false;
        // Thirty bullets, so the 31st shot finds the clip empty.
        for (int i = 0; i < 31; i++) s.Do("gun a");
        Assert.False(EndlessUi.us.IsShoot);
        Assert.True(EndlessUi.us.BulletDefect.activeSelf);
        s.Do("gun b");
        Assert.Contains("Bullet: \"30\"", s.Do("show"));
        Assert.True(EndlessUi.us.IsShoot);
        Shoot(s, "SnowFlower");
        Assert.True(EndlessDongjie.us.isDongjie);
        // The snowflake freezes the game and spends the "e" skill, clearing Isbutton as "gun e"
        // does.
        Assert.False(EndlessFruitChang.us.Isbutton);
    }
}
