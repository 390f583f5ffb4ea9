// The Bluetooth gun, the Vuforia behaviours and the small scripts (jobs G1-G3) at the player, then
// the rules they rest on: letters per game type, the joystick's mapping, pause, the gyro camera.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class GunTests
{
    /// <summary>
    /// Gun and Gm are read afresh on every access, so after a Session starts another scene they
    /// refer to that scene's objects rather than ones from an earlier scene.
    /// </summary>
    static ReciveBluetooth Gun => Object.FindObjectOfType<ReciveBluetooth>();
    static GameManager Gm => GameManager.gm;
    static GameObject Find(string name) => Player.FindActive(name);

    [Fact]
    public void G1_JoystickMovesTheCrosshairWithinTheScreen_OCentresIt_SaveGame()
    {
        using var s = new Session("Tower_Defence");
        // Ten seconds with the joystick held at its maximum are enough to reach the corner. The
        // position asserted next is where the crosshair stops, so its movement is clamped at (600,
        // 326).
        s.Do("track found", "gun 1023,1023", "wait 10");
        Assert.Equal(new Vector3(600, 326, 0), Gun.obj1.localPosition);
        // obj is expected to sit at the same world position as obj1.
        Assert.Equal(Gun.obj1.position, Gun.obj.position);
        // Twenty seconds at the opposite corner cover the full travel from +600 to -600 on x and
        // from +326 to -326 on y.
        s.Do("gun 1,1", "wait 20");
        Assert.Equal(new Vector3(-600, -326, 0), Gun.obj1.localPosition);
        // "gun o" is expected to put the crosshair back at the centre within one frame-sized wait.
        s.Do("gun o", "wait 1");
        Assert.Equal(Vector3.zero, Gun.obj1.localPosition);
        // The "prefs" command's output shows SaveGame writing resetGame as 0.
        Assert.Contains("resetGame = 0", s.Do("send ReciveBluetooth SaveGame", "prefs"));
    }

    [Theory]
    [InlineData("512,512", 0f, 0f)]
    [InlineData("1023,1023", 1f, 1f)]
    [InlineData("256,768", 0.501f, -0.5f)]   // the second number is x, the first y
    [InlineData("1,1023", 1f, -0.998f)]
    [InlineData("0,0", 1f, 1f)]              // a 0 reading keeps the last value
    public void G1_JoystickPacketMapsEachAxisTo_MinusOneToOne(string packet, float x, float y)
    {
        using var s = new Session("Tower_Defence");
        // Both axes are set to 1 first, so the "0,0" row can show that a zero reading leaves the
        // previous value in place. In the other rows the second packet simply overwrites the
        // first.
        s.Do("gun 1023,1023", "gun " + packet);
        // x and y are private instance fields read through reflection, so renaming either one
        // breaks this test at run time rather than at compile time.
        float F(string n) => (float)typeof(ReciveBluetooth).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Gun);
        // The comparison uses 3 decimal places. For example, in "256,768" the 768 gives x = 0.501
        // and the 256 gives y = -0.5, and a reading of 1 gives -0.998.
        Assert.Equal(x, F("x"), 3);
        Assert.Equal(y, F("y"), 3);
    }

    [Theory]
    [InlineData("SpaceGuard", null)]          // 太空守卫: exit opens the level choice
    [InlineData("BlackHole", "Launcher")]
    [InlineData("msslz0", "msLoading")]
    [InlineData("zdfy0", "zdLoading")]
    [InlineData("Play", "Fruit")]
    [InlineData("EndlessFire", "Fruit")]
    [InlineData("Tower_Defence", "Launcher")]
    public void G1_PauseShowsItsUiAndStopsTime_ResumeHidesIt_ExitLeaves(string scene, string exit)
    {
        using var s = new Session(scene);
        // A timeScale of 0 right after loading is how tower defence is recognised here. Without
        // the marker its clock would never start, and the pause checks below would compare against
        // a stopped clock.
        if (Time.timeScale == 0) s.Do("track found");   // tower defence waits for its marker
        // Pause visibility comes in two forms. Scenes that have pauseUI use its alpha; the rest
        // use the x scale of PauseImage, or of image when PauseImage is null. Either way, 0 means
        // hidden and 1 means shown.
        float Shown() => Gun.pauseUI != null ? Gun.pauseUI.alpha : ((Graphic)Gun.PauseImage ?? Gun.image).rectTransform.localScale.x;
        Assert.Equal(0f, Shown());
        // Time.time is recorded before pausing so that the next assert can show that one second of
        // waiting while paused does not advance game time.
        var t = Time.time;
        s.Do("send ReciveBluetooth OpenPauseUI", "wait 1");
        Assert.Equal((1f, 0f, t), (Shown(), Time.timeScale, Time.time));
        s.Do("send ReciveBluetooth ClosePauseUI");
        Assert.Equal((0f, 1f), (Shown(), Time.timeScale));
        // Exit is sent while the pause UI is open, so the check below confirms that leaving from a
        // paused state brings timeScale back to 1.
        var o = s.Do("send ReciveBluetooth OpenPauseUI", "send ReciveBluetooth ExitGame_pause");
        Assert.Equal(1f, Time.timeScale);
        // A null exit means no scene change is expected. Instead, the level-choice panel (choose)
        // must be fully visible.
        if (exit != null) Assert.Contains("scene: " + exit, o);
        else Assert.Equal(1f, Gm.choose.alpha);
    }

    [Theory]
    [InlineData("SpaceGuard", null)]          // 太空守卫: the level choice
    [InlineData("BlackHole", "Launcher")]
    [InlineData("zdfy0", "zdLoading")]
    [InlineData("Tower_Defence", "Launcher")]
    public void G1_BOnceTheGameIsOverLeavesIt(string scene, string exit)
    {
        using var s = new Session(scene);
        // Two seconds let the scene finish starting before its game-over state is forced.
        s.Do("wait 2");
        // Each game type reaches game over a different way. For 战地 and 塔防 the test sets the
        // manager's flag directly; the remaining types start level 1 and take a 1000-point hit.
        if (Gun.gameType == ReciveBluetooth.GAMETYPE.战地) ShootManager.sManager.isGameOver = true;
        else if (Gun.gameType == ReciveBluetooth.GAMETYPE.塔防) DefensiveTowerGameManager.us.IsOver = true;
        else s.Do("send GameManager ChooseLevel 1", "wait 5", "send GameManager Hitby 1000", "wait 1");
        // Pressing "b" is only checked after game over, because that is when it is expected to
        // leave the game.
        var o = s.Do("gun b");
        if (exit != null) Assert.Contains("scene: " + exit, o);
        else Assert.Equal((1f, 0f), (Gm.choose.alpha, Gm.AllUI.alpha));
    }

    [Fact]
    public void G1_BlackHoleLettersReachItsGame_YKeyShootsOrRestarts()
    {
        using var s = new Session("BlackHole");
        // Level 1 is chosen and given five seconds to run, so the gun has ammunition and the game
        // is live before the keys are tested.
        s.Do("wait 2", "send GameManager ChooseLevel 1", "wait 5");
        int ammo = Gm.gun1_ammo;
        // Keyboard Y counts as one shot, taking exactly one round from gun1_ammo.
        s.Do("key Y");
        Assert.Equal(ammo - 1, Gm.gun1_ammo);
        // "b" refills gun1_ammo to 40, whatever it held before.
        s.Do("gun b");
        Assert.Equal(40, Gm.gun1_ammo);
        s.Do("gun e");
        Assert.True(Gm.isDef);
        // isMachineGun is set directly so the next step can show that "j" clears it.
        Gm.isMachineGun = true;
        s.Do("gun j");
        Assert.False(Gm.isMachineGun);
        // A 5000-point hit ends the game. After that, Y restarts it instead of shooting, which the
        // full cur_HP confirms.
        s.Do("send GameManager Hitby 5000", "wait 1");
        Assert.True(Gm.isGameOver);
        s.Do("key Y");
        Assert.Equal(Gm.max_HP, Gm.cur_HP);
    }

    // The card's picture and word, the board's mask: what Vuforia turns off or masks.
    static (bool picture, bool word, bool text, string board) Marker()
    {
        var marker = GameObject.Find("ImageTarget");
        var word = marker.transform.Find("Word");
        // The picture counts as present only when the ImageTarget has both a MeshRenderer and a
        // MeshFilter. The board string joins the material names with spaces, so "DepthMask
        // DepthMask" means both of its slots were replaced.
        return (marker.GetComponent<MeshRenderer>() != null && marker.GetComponent<MeshFilter>() != null,
            word.GetComponent<MeshRenderer>() != null, word.Find("Text") != null,
            string.Join(" ", Find("BoardMask").GetComponent<Renderer>().sharedMaterials.Select(m => m.name)));
    }

    [Fact]
    public void G2_TheStarterInstallsTheFactoryThatBuildsTheMarker_VuforiaTurnsOffAndMasks()
    {
        // The factory is cleared first so that the Start output must show the starter installing
        // it. Otherwise a factory left behind by an earlier test would let the asserts pass.
        BehaviourComponentFactory.Instance = null;
        using var s = new Session();
        Assert.Contains("Setting BehaviourComponentFactory", s.Start("Tower_Defence"));
        Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
        Assert.IsType<ImageTargetBehaviour>(GameObject.Find("ImageTarget").GetComponent<TrackableBehaviour>());
        Assert.IsType<WordBehaviour>(Find("Word").GetComponent<WordAbstractBehaviour>());
        // With Vuforia on, the card's mesh, the word's renderer and its Text child are all gone,
        // and the board renders with DepthMask in both material slots.
        Assert.Equal((false, false, false, "DepthMask DepthMask"), Marker());
    }

    [Fact]
    public void G2_WithoutVuforiaTheMeshesTextAndMaterialsStay()
    {
        // VuforiaEnabled is a global setting. The finally block turns it back on so that later
        // tests run with Vuforia, even when an assert here fails.
        VuforiaRuntimeUtilities.VuforiaEnabled = false;
        try
        {
            using var s = new Session("Tower_Defence");
            s.Do("wait 0.1");
            Assert.Equal((true, true, true, "Board BoardSide"), Marker());
        }
        finally { VuforiaRuntimeUtilities.VuforiaEnabled = true; }
    }

    [Fact]
    public void G3_TowerDefenceEffectTowerNameAndDistance()
    {
        using var s = new Session("Tower_Defence");
        // Two and a half seconds after the marker is found, the spawn effect's clone exists in the
        // scene.
        s.Do("track found", "wait 2.5");
        var puff = Find("SpawnEff(Clone)").transform.Find("Puff");
        Assert.False(puff.GetComponent<ParticleSystem>().loop);          // the clone's puff plays once
        // The clone's Puff does not loop while the prefab's particle system still does. This shows
        // the change is made on the instance, not on the shared prefab.
        Assert.True(Host.prefabs["SpawnEff"].GetComponentInChildren<ParticleSystem>().loop);
        Assert.True(puff.GetComponent<ShowScript>().isRendering);
        // An identity rotation points the camera away from the puff, and ShowScript must report
        // that it is no longer rendering. The 180-degree rotation below turns the camera back
        // toward the board.
        Camera.main.transform.rotation = Quaternion.identity;            // the device turned away
        s.Do("wait 0.1");
        Assert.False(puff.GetComponent<ShowScript>().isRendering);
        Camera.main.transform.rotation = Quaternion.Euler(0, 180, 0);
        // ArrowCooling's fill is set to 0 before "h". That is the state in which this test expects
        // "h" to place the arrow tower and print its distance to Headquarters.
        DefensiveTowerGameManager.us.ArrowCooling.fillAmount = 0;
        var o = s.Do("gun h");
        var tower = Find("ShowArrowTower");
        // The distance is matched through ToString in the current culture, so the printed text
        // must match this formatting exactly.
        Assert.Contains(Vector3.Distance(tower.transform.position, Find("Headquarters").transform.position).ToString(), o);
        var p = Camera.main.WorldToScreenPoint(tower.transform.position);
        // The click coordinates are formatted with the invariant culture, so the command text uses
        // '.' as the decimal separator on any machine.
        Assert.Contains("ShowArrowTower", s.Do(FormattableString($"click {p.x} {p.y}")));
    }

    static string FormattableString(System.FormattableString f) => System.FormattableString.Invariant(f);

    [Fact]
    public void G3_MenuModelsTurnAndShake()
    {
        using var s = new Session("Fruit");
        float y = Find("3DWave").transform.eulerAngles.y;
        s.Do("wait 1");
        // Over one second, 3DWave's y angle grows by 50 degrees, checked to whole degrees.
        Assert.Equal(y + 50, Find("3DWave").transform.eulerAngles.y, 0);
        var shaking = Find("3DEndless");
        Assert.NotNull(shaking.GetComponent<iTween>());
        // The shaking model moves only on x, within 2 to 4, while y stays at 0 and z at 10.
        Assert.InRange(shaking.transform.position.x, 2, 4);
        Assert.Equal(new Vector3(0, 0, 10), new Vector3(0, shaking.transform.position.y, shaking.transform.position.z));
    }

    [Fact]
    public void G3_EndlessLaserReachesWhatItHits_TappedPictureGoesToTheFront()
    {
        using var s = new Session("EndlessFire");
        s.Do("wait 3");
        var laser = Find("Laser").transform;
        // With nothing in its path, the laser's length (its y scale) is 800.
        Assert.Equal(800, laser.localScale.y);
        var fruit = Object.Instantiate(Host.prefabs["Apple"], new Vector3(2, 3, 5), Quaternion.identity);
        // The apple is made kinematic so it stays at (2, 3, 5) instead of falling while the laser
        // is measured.
        fruit.GetComponent<Rigidbody>().isKinematic = true;
        s.Do("aim Apple(Clone)");
        // Once the laser is aimed at the apple, its length becomes the distance to the apple minus
        // 1.5. The width (x and z scale) stays at 0.5.
        Assert.Equal(Vector3.Distance(laser.position, fruit.transform.position) - 1.5f, laser.localScale.y, 2);
        Assert.Equal(new Vector2(0.5f, 0.5f), new Vector2(laser.localScale.x, laser.localScale.z));

        var strip = Object.FindObjectOfType<testDestory>();
        var x = strip.moveTarget.position.x;
        s.Do("send Picture3 MouseDown", "wait 1");
        // The last character of each picture's name is read as a digit. After Picture3 is tapped
        // the order becomes 3, 0, 1, 2, 4, 5, so the tapped picture moves to the front and the
        // pictures before it shift back one place.
        Assert.Equal(new[] { 3, 0, 1, 2, 4, 5 }, strip.pic.Select(p => p.name[^1] - '0'));
        // The tapped picture is parented to Slot5, and every picture that was ahead of it moves
        // one slot up. Slot5 lies to the left of Slot0, so this is still the front.
        Assert.Equal(new[] { "Slot5", "Slot0", "Slot1", "Slot2", "Slot3", "Slot4" }, strip.pic.Select(p => p.transform.parent.name));
        Assert.True(Find("Slot5").transform.position.x < Find("Slot0").transform.position.x);
        // The strip's moveTarget shifts 0.2 along x, checked to one decimal place.
        Assert.Equal(x + 0.2f, strip.moveTarget.position.x, 1);
    }

    [Fact]
    public void G3_TheFruitCameraFollowsTheGyro_AimTurnsTheDevice()
    {
        using var s = new Session("Play");
        s.Do("wait 1");
        // A dot product of 1 with Vector3.forward means that, while the device is held up, the
        // camera keeps its starting view along +Z.
        Assert.Equal(1, Vector3.Dot(Camera.main.transform.forward, Vector3.forward), 3);   // held up: the start view kept
        var target = Object.Instantiate(Host.prefabs["StarYellow"], new Vector3(5, 4, 12), Quaternion.identity);
        target.GetComponent<Rigidbody>().isKinematic = true;
        s.Do("aim StarYellow", "wait 1");
        // The camera's forward is compared with the target's normalized position, so the aim is
        // checked as seen from the world origin.
        Assert.Equal(1, Vector3.Dot(Camera.main.transform.forward, target.transform.position.normalized), 3);
    }

    [Fact]
    public void G3_HpLabelsFollowTheirNpcsOnTheUi()
    {
        using var s = new Session("SpaceGuard");
        // Eight seconds after level 1 is chosen, NPCs and their HP labels exist.
        s.Do("wait 2", "send GameManager ChooseLevel 1", "wait 8");
        var ui = GameObject.Find("Camera1").GetComponent<Camera>();
        // Only labels with id 0 are checked; these are the ones expected to follow NPCs.
        var labels = Object.FindObjectsOfType<TextManager>().Where(t => t.id == 0).ToList();
        Assert.NotEmpty(labels);
        // At projects an NPC's posUI point from the main camera to the screen, then into Camera1's
        // world space, and drops z so that labels are compared on x and y only.
        Vector3 At(NpcManager npc) => Vector3.Scale(ui.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(npc.transform.Find("posUI").position)), new Vector3(1, 1, 0));
        foreach (var label in labels)
        {
            // Each label must lie within 0.01 of some NPC in npc_level and keep a 0.4 scale.
            Assert.Contains(Gm.npc_level, n => Vector3.Distance(label.transform.position, At(n)) < 0.01f);
            Assert.Equal(new Vector3(0.4f, 0.4f, 1), label.transform.localScale);
        }
    }
}
