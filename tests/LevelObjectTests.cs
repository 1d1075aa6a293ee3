/*
 * Checks a level's moving obstacles, black holes, portal, anti zone, markers and options, with
 * each test opening campaign entry 1 and driving it through host commands. The expected positions
 * imply the layout: an arm of length 3 orbiting (10, 10), a partial orbit about (20, 10) turning
 * the other way, a block at x 40 that drops from y 10, and a Revolve turning about z. At and
 * Velocity query the scene on every call, so readings taken before and after a Run show what that
 * step changed.
 */
using UnityEngine;
using Xunit;

public class LevelObjectTests : Play
{
    static Vector3 At(string name)
    {
        return Get<Transform>(name).position;
    }

    static Vector3 Velocity
    {
        get { return Get<Rigidbody>("Ball").velocity; }
    }

    /// <summary>Where an arm of length 3 about (cx, 10) is after turning the given degrees counter-clockwise.</summary>
    static void Turned(float cx, float degrees, Vector3 arm)
    {
        // Worked: 50 degrees about cx 10 gives about (11.93, 12.30), and negative degrees land
        // below y 10.
        float r = degrees * Mathf.Deg2Rad;
        Near(new Vector3(cx + 3 * Mathf.Cos(r), 10 + 3 * Mathf.Sin(r), 0), arm, 0.3f);
    }

    [Fact]
    public void ObstaclesMoveOnPlayAndTryAgainStopsAndPutsThemBack()
    {
        StartLevel();
        // After 1 s of play the two orbits have turned 50 degrees in opposite directions and the
        // block has dropped 5.
        Run("tap Play", "wait 1");

        Turned(10, 50, At("OrbAroundArm"));
        Turned(20, -50, At("OrbPartialArm"));
        Near(new Vector3(40, 5, 0), At("TranslateBlock"), 0.3f);

        // Worked: the block drops 10 over 2 s to y 0, and then 0.25 s of rising at 10 a second
        // puts it at 2.5; Revolve's 1.25 s of turning gives 50 degrees.
        Run("wait 1.25");
        // The down leg (speedDown 2) took 2 s; the up leg goes at speedUp 1.
        Near(new Vector3(40, 2.5f, 0), At("TranslateBlock"), 0.3f);
        // Revolve turns at 40 degrees a second after its 1 s wait.
        Assert.Equal(50, Get<Transform>("Revolve").eulerAngles.z, 2f);

        // TryAgain puts both arms back at angle 0, three to the right of their centres, and
        // Revolve back at 0; nothing moves while building.
        Run("tap TryAgain");
        Vector3 block = At("TranslateBlock");
        Run("wait 1");

        Near(new Vector3(13, 10, 0), At("OrbAroundArm"), 0.3f);
        Near(new Vector3(23, 10, 0), At("OrbPartialArm"), 0.3f);
        Assert.Equal(0, Get<Transform>("Revolve").eulerAngles.z, 0.1f);
        Assert.Equal(block, At("TranslateBlock"));

        Run("tap Play");
        Assert.Equal(10, At("TranslateBlock").y, 0.2f);
    }

    [Fact]
    public void ObstaclesStartAfterTheirWait()
    {
        StartLevel();
        // A 1 s wait on every BaseObs keeps all four obstacles at their starting positions at 0.5
        // s.
        foreach (BaseObs obstacle in UnityEngine.Object.FindObjectsOfType<BaseObs>())
        {
            obstacle.wait = true;
            obstacle.waitSec = 1;
        }
        Run("tap Play", "wait 0.5");

        Near(new Vector3(13, 10, 0), At("OrbAroundArm"), 0.3f);
        Near(new Vector3(23, 10, 0), At("OrbPartialArm"), 0.3f);
        Assert.Equal(0, Get<Transform>("Revolve").eulerAngles.z, 0.1f);
        Near(new Vector3(40, 10, 0), At("TranslateBlock"), 0.3f);

        Run("wait 1");

        // At 1.5 s each obstacle has moved for only 0.5 s: 25 degrees of orbit, 20 degrees of
        // Revolve at 40 a second, and 2.5 of the block's drop.
        Turned(10, 25, At("OrbAroundArm"));
        Turned(20, -25, At("OrbPartialArm"));
        Assert.Equal(20, Get<Transform>("Revolve").eulerAngles.z, 2f);
        Near(new Vector3(40, 7.5f, 0), At("TranslateBlock"), 0.3f);
    }

    [Fact]
    public void PartialOrbitReversesWhenItsPrismTouchesABorder()
    {
        StartLevel();
        // The partial orbit turns -25 degrees and then touches a border; the next 0.5 s turning
        // back returns it to angle 0.
        Run("tap Play", "wait 0.5", "begin Prism Border", "wait 0.5");

        Near(new Vector3(23, 10, 0), At("OrbPartialArm"), 0.3f);

        // After TryAgain it turns the first way again, so the reversal does not carry over past
        // the try.
        Run("tap TryAgain", "tap Play", "wait 1");
        Turned(20, -50, At("OrbPartialArm"));
    }

    [Fact]
    public void PauseHoldsTheObstaclesAndItsEndSetsThemGoing()
    {
        StartLevel();
        Run("tap Play", "wait 0.5", "tap Pause");
        Vector3 arm = At("OrbAroundArm"), block = At("TranslateBlock");
        float spin = Get<Transform>("Revolve").eulerAngles.z;
        Run("wait 1");

        Assert.Equal(arm, At("OrbAroundArm"));
        Assert.Equal(block, At("TranslateBlock"));
        Assert.Equal(spin, Get<Transform>("Revolve").eulerAngles.z);

        // Half a second before the pause and half a second after it add up to 1 s of movement,
        // which puts the arm at 50 degrees and the block at y 5.
        Run("tap BackToPlay", "wait 0.5");

        Turned(10, 50, At("OrbAroundArm"));
        // Revolve was still in its wait; the end of the pause sets it turning at once.
        Assert.Equal(20, Get<Transform>("Revolve").eulerAngles.z, 3f);
        Near(new Vector3(40, 5, 0), At("TranslateBlock"), 0.3f);
    }

    [Theory]
    [InlineData("BlackHole", 1)]
    [InlineData("PushHole", -1)]
    public void BlackHolePullsOrPushesTheBallWhileItIsInside(string hole, int pull)
    {
        StartLevel();
        Run("tap Play", "begin " + hole);
        // Towards points from the ball to the hole, and pull flips the expected sign for PushHole.
        Vector3 before = Velocity, towards = (At(hole) - At("Ball")).normalized;
        // Worked: 10 x 1000 / 60 x 0.02 = 3.33, which is scaled by towards.x and checked to two
        // decimals.
        Run("wait 0.01");

        // power 10 x 1000 x deltaTime, as a force over one 0.02 s physics step.
        Assert.Equal(pull * towards.x * 10 * 1000 / 60f * 0.02f, Velocity.x - before.x, 2);

        Run("end " + hole);
        before = Velocity;
        Run("wait 0.5");

        Assert.Equal(before.x, Velocity.x);
    }

    [Theory]
    [InlineData("tap Pause")]
    [InlineData("tap Freeze")]
    [InlineData("begin Finish")]
    [InlineData("begin AntiPrefab;begin AntiPrefab;begin AntiPrefab")]
    [InlineData("tap TryAgain")]
    public void BlackHoleLetsTheBallGo(string commands)
    {
        StartLevel();
        Run("tap Play", "begin BlackHole", "wait 0.2");
        // The commands in each case are joined by ';' and run in order; every case must leave x
        // velocity at exactly 0.
        Run(commands.Split(';'));
        Run("wait 0.5");

        Assert.Equal(0, Velocity.x);
    }

    [Fact]
    public void PortalSendsTheBallToTheOtherEndWhichStaysSolidTillItLeaves()
    {
        // Entering PortalA puts the ball at x 30 with y between -10 and -6, turns its trail off,
        // and makes both portals solid.
        StartLevel();
        Run("tap Play", "begin PortalA");
        Collider a = Get<Collider>("PortalA"), b = Get<Collider>("PortalB");
        TrailRenderer trail = Get<TrailRenderer>("Ball");

        Assert.Equal(30, At("Ball").x);
        Assert.InRange(At("Ball").y, -10, -6);
        Assert.False(trail.emitting);
        Assert.False(a.isTrigger || b.isTrigger);

        // The portals stay solid for at least 0.5 s after the ball leaves, and they are triggers
        // again by 0.65 s.
        Run("end PortalA", "wait 0.5");
        Assert.True(trail.emitting);
        Assert.False(a.isTrigger || b.isTrigger);

        Run("wait 0.15");
        Assert.True(a.isTrigger && b.isTrigger);
    }

    [Fact]
    public void PieceInTheAntiZoneShowsNoPlaceIsNotSavedAndGoesOnPlay()
    {
        StartLevel();
        // The cube touching the AntiZone turns NoPlace, and a Bar is added next for comparison.
        Run("tap Library", "tap Cube", "begin AntiZone Cube(Clone)", "tap Bar");
        GameObject cube = Get<Transform>("Cube(Clone)").gameObject;
        Renderer look = cube.GetComponent<Renderer>();

        Assert.Equal("NoPlace", look.material.name);

        Run("tap Options", "tap Saves", "tap SaveOne");
        string saved = LevelManager.lm.CurrentLevel.myPrefMemListOneJson;
        Assert.Contains("Bar", saved);
        Assert.DoesNotContain("Cube", saved);

        // On Play the cube is switched off and gets its own material back, while the bar stays
        // active.
        Run("tap Play");
        Assert.False(cube.activeSelf);
        Assert.Equal("Cube (Instance)", look.material.name);
        Assert.True(Get<Transform>("Bar(Clone)").gameObject.activeSelf);
    }

    [Fact]
    public void AntiZoneIsSolidInPlayAndTakesPiecesMovedInDuringAPause()
    {
        StartLevel();
        // The cube leaves the zone before Play, so it stays active and the zone is solid for the
        // run.
        Run("tap Library", "tap Cube", "begin AntiZone Cube(Clone)", "end AntiZone Cube(Clone)", "tap Play");
        GameObject cube = Get<Transform>("Cube(Clone)").gameObject;
        Collider zone = Get<Collider>("AntiZone");

        Assert.True(cube.activeSelf);
        Assert.False(zone.isTrigger);

        // During a pause the zone is a trigger again, and a cube moved into it then is switched
        // off when play resumes.
        Run("tap Pause");
        Assert.True(zone.isTrigger);

        Run("begin AntiZone Cube(Clone)", "tap BackToPlay");
        Assert.False(cube.activeSelf);
        Assert.False(zone.isTrigger);

        Run("tap TryAgain");
        Assert.True(zone.isTrigger);
    }

    [Fact]
    public void MarkersHideDuringPlayAndShowOnAPauseAndOnTryAgain()
    {
        StartLevel();
        Renderer marker = Get<Renderer>("Marker");
        Run("tap Play");
        Assert.False(marker.enabled);

        Run("tap Pause");
        Assert.True(marker.enabled);

        Run("tap BackToPlay");
        Assert.False(marker.enabled);

        Run("tap TryAgain");
        Assert.True(marker.enabled);
    }

    [Fact]
    public void OptionsToggleMusicAndLoadLevels()
    {
        StartLevel();
        Run("tap Options");
        UnityEngine.UI.Image music = Get<UnityEngine.UI.Image>("Music");
        Assert.Equal("MusicOn", music.sprite.name);

        Run("tap Music", "tap Options");
        Assert.Equal("MusicOff", music.sprite.name);
        Assert.False(music.gameObject.activeInHierarchy);
        Assert.Contains("Music stops", Printed);

        Run("tap Options", "tap RewardsOpen");
        Assert.Equal("MusicOff", music.sprite.name);
        Assert.True(Shown("RewardPanel"));

        Run("tap NextLevel");
        Assert.Equal("1", Engine.sceneName);
        Assert.Equal(1, LevelManager.lm.CurrentLevel.lvlNumber);
        Assert.True(LevelManager.lm.FreshLvl);

        // With music turned back on, Reload plays DistrictOne both before and after the scene
        // loads again.
        Run("tap Options", "tap Music", "tap Reload");
        Assert.Contains("Music plays: DistrictOne\nScene loaded: 1\nMusic plays: DistrictOne", Printed.Replace("\r", ""));

        Run("tap Options", "tap Music", "tap MainMenu");
        Assert.Equal("Menu", Engine.sceneName);

        // Music was last turned off before the menu. After a restart, level 12, the first entry of
        // section two, starts silent, and turning music on then plays DistrictTwo.
        LevelManager.lm.myLevelList[12].lvlAvailable = true;
        LevelManager.lm.SaveTheList();
        Restart();
        // Printed holds all output since the test began, so only the text after this offset is
        // checked.
        int start = Printed.Length;
        Run("tap Campaign", "tap Section2", "tap Entry#1", "tap Play");
        Assert.DoesNotContain("Music plays", Printed.Substring(start));

        Run("tap Options", "tap Music");
        Assert.EndsWith("Music plays: DistrictTwo", Printed.TrimEnd());
    }
}
