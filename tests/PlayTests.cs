/*
 * Checks play inside a level: launching and following the ball, try again, anti hits and losing,
 * powers and their counts, speed zones, trail colours and finish scores. StartAt opens a level in
 * the saved list, restarts, and reaches the level through its campaign section and entry; most
 * other tests use entry 1. Ball is fetched on every access, so readings taken before and after a
 * Run can be compared.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Play
{
    static Rigidbody Ball => Get<Rigidbody>("Ball");

    /// <summary>Opens the given level in the saved list and starts it from the campaign.</summary>
    void StartAt(int level)
    {
        LevelManager.lm.myLevelList[level].lvlAvailable = true;
        LevelManager.lm.SaveTheList();
        Restart();
        // Worked: level 35 is in section 35 / 12 + 1 = 3 at entry 35 % 12 + 1 = 12, and level 12
        // is section 2, entry 1.
        Run("tap Campaign", "tap Section" + (level / 12 + 1), "tap Entry#" + (level % 12 + 1), "tap Play");
    }

    [Fact]
    public void PlayLaunchesAndFollowsTheBallThenTryAgainPutsAllBack()
    {
        StartLevel();
        // Turned to -90 degrees about z, the starter fires along +x, which gives a fast x velocity
        // and little y.
        Get<Transform>("Starter").rotation = Quaternion.Euler(0, 0, -90);
        Run("tap Library", "tap Cube", "tap Play", "wait 0.5");

        Assert.True(Ball.velocity.x > 100 && Mathf.Abs(Ball.velocity.y) < 10, Ball.velocity.ToString());
        Assert.False(Get<Camera>("BuildCamera").enabled);
        Assert.True(Get<Camera>("PlayCamera").transform.position.x > 30);
        Assert.True(Shown("PowerPanel") && Shown("TryAgain"));
        Assert.False(Shown("Library"));
        Assert.Equal("Cube (Instance)", Get<Renderer>("Cube(Clone)").sharedMaterial.name);

        Run("tap TryAgain");

        // One TryAgain makes two tries, and the ball is back at (0, 1, 0) at rest.
        Assert.Equal(2, EndCredits.ec.MyTries);
        Assert.Equal(new Vector3(0, 1, 0), Ball.transform.position);
        Assert.Equal(Vector3.zero, Ball.velocity);
        Assert.True(Get<Camera>("BuildCamera").enabled && Shown("Library") && Shown("Play"));
        Assert.False(Shown("PowerPanel"));
    }

    [Fact]
    public void ThirdAntiHitLosesWithTheLevelShownAndRetryHidesIt()
    {
        StartAt(4);
        // Two hits leave 1 of this level's three, and the third hit loses.
        Run("tap Play", "wait 0.2", "begin AntiPrefab", "end AntiPrefab", "begin AntiPrefab", "end AntiPrefab");

        Assert.Equal("1", Text("HitsLeft"));
        Assert.False(Shown("LosePanel"));

        Run("begin AntiPrefab");

        Assert.Equal("0", Text("HitsLeft"));
        Assert.Equal("4", Text("LoseLevel"));
        Assert.Equal(Vector3.zero, Ball.velocity);
        Assert.False(Shown("PowerPanel") || Shown("TryAgain"));

        Run("tap Retry");

        Assert.False(Shown("LosePanel"));
        Assert.Equal(new Vector3(0, 1, 0), Ball.transform.position);
    }

    [Theory]
    [InlineData("tap Freeze", "tap Freeze")]
    [InlineData("tap Pause", "tap BackToPlay")]
    public void HitsDoNotCountForASecondAfterAPower(string start, string end)
    {
        StartLevel();
        // A hit straight after a power ends leaves all 3 hits; a hit after a further second
        // counts.
        Run("tap Play", "wait 0.2", start, end, "begin AntiPrefab", "end AntiPrefab");

        Assert.Equal("3", Text("HitsLeft"));

        Run("wait 1", "begin AntiPrefab");

        Assert.Equal("2", Text("HitsLeft"));
    }

    [Fact]
    public void SpeedZoneHoldsTheSpeedAndBoostAndSlowScaleIt()
    {
        StartLevel();
        // Inside the zone the speed holds within 0.5; after leaving it, the speed falls by more
        // than 4 in 0.5 s.
        Run("tap Play", "wait 0.2", "begin SpeedZone");
        float speed = Ball.velocity.magnitude;
        Run("wait 0.5");

        Assert.Equal(speed, Ball.velocity.magnitude, 0.5f);

        Run("end SpeedZone", "wait 0.5");

        Assert.True(Ball.velocity.magnitude < speed - 4);

        speed = Ball.velocity.magnitude;
        // Boost doubles the current speed and Slow halves it, both at once.
        Run("begin Boost");

        Assert.Equal(speed * 2, Ball.velocity.magnitude, 0.5f);

        speed = Ball.velocity.magnitude;
        Run("begin Slow");

        Assert.Equal(speed / 2, Ball.velocity.magnitude, 0.5f);
    }

    [Theory]
    [InlineData(0, "WhiteTrail")]
    [InlineData(12, "YellowTrail")]
    [InlineData(35, "RedTrail")]
    [InlineData(47, "GreenTrail")]
    public void TrailColourGoesByTheBlockOfTwelve(int level, string trail)
    {
        // Level / 12 picks the block: 0 is white, 1 yellow, 2 red (level 35) and 3 green (level
        // 47).
        StartAt(level);

        Assert.Equal(level.ToString(), Engine.sceneName);
        Assert.Equal(trail, Get<TrailRenderer>("Ball").material.name);
    }

    [Fact]
    public void FinishShowsTheScoreAndSavesItWithTheNextLevelOpen()
    {
        StartLevel();
        // Two Plays make two tries, which earn the gold star, stored as score 1, and open level 1.
        Run("tap Play", "tap TryAgain", "tap Play", "begin Finish");

        Assert.True(Shown("EndPanel") && Shown("NewHighScore"));
        Assert.Equal("0 ", Text("EndLevel"));
        Assert.Equal("Tries: 2", Text("Tries"));
        Assert.Equal("GoldStar", Get<Image>("Score").sprite.name);

        Restart();

        Assert.Equal(1, LevelManager.lm.myLevelList[0].myLvlScore);
        Assert.True(LevelManager.lm.myLevelList[1].lvlAvailable);
    }

    [Fact]
    public void TheLastLevelFinishesAndKeepsItsScoreWithNoNextLevelToOpen()
    {
        StartAt(59);
        Run("tap Play", "begin Finish");

        Assert.True(Shown("EndPanel"));

        // After the last level, NextLevel leaves scene 59 loaded.
        Run("tap NextLevel");

        Assert.Equal("59", Engine.sceneName);

        Restart();

        Assert.Equal(1, LevelManager.lm.myLevelList[59].myLvlScore);
    }

    [Theory]
    [InlineData(10, 3, "SilverStar", 2)]
    [InlineData(15, 2, "BronzeStar", 2)]
    public void ScoreGoesByTriesAndOnlyABetterOneIsKept(int tries, int old, string star, int kept)
    {
        LevelManager.lm.myLevelList[0].myLvlScore = old;
        LevelManager.lm.SaveTheList();
        Restart();
        StartLevel();
        // Tries - 1 pairs of Play and TryAgain, plus a last Play, make tries Plays in all.
        for (int i = 1; i < tries; i++)
        {
            Run("tap Play", "tap TryAgain");
        }
        Run("tap Play", "begin Finish");

        Assert.Equal(star, Get<Image>("Score").sprite.name);
        // Lower scores are better. Ten tries earn silver, score 2, which beats 3. Fifteen tries
        // earn bronze, score 3, so the old 2 is kept and no new high score shows.
        Assert.Equal(kept < old, Shown("NewHighScore"));
        Assert.Equal(kept, LevelManager.lm.myLevelList[0].myLvlScore);
    }

    [Fact]
    public void PausePowerStopsTheBallAndReturnsToBuilding()
    {
        StartLevel();
        // Pausing stops the ball, switches to the build camera and hides Freeze.
        Run("tap Library", "tap Cube", "tap Play", "tap Pause", "wait 1");

        Assert.Equal(Vector3.zero, Ball.velocity);
        Assert.Equal("43", Text("PauseSeconds"));
        Assert.True(Get<Camera>("BuildCamera").enabled && Shown("BackToPlay"));
        Assert.False(Shown("Freeze"));
        Assert.Equal("CameraModeOn", Get<Image>("CameraMode").sprite.name);

        Transform cube = Get<Transform>("Cube(Clone)");
        Vector3 at = Get<Camera>("BuildCamera").WorldToScreenPoint(cube.position);
        // Two touches on the cube's screen point followed by a 50-pixel drag to the right move the
        // cube to x 27.2.
        Run($"touch {at.x} {at.y}", $"touch {at.x} {at.y}", $"drag {at.x} {at.y} {at.x + 50} {at.y}", "wait 0.5");

        Assert.Equal(27.2f, cube.position.x, 0.1f);

        Run("tap BackToPlay");

        // Using one pause leaves 4 of 5, and that count is saved across the restart.
        Assert.Equal("4", Text("PauseCount"));

        Restart();

        Assert.Equal(4, SaveLoad.sl.PowerPauze);
    }

    [Theory]
    [InlineData("tap BackToPlay")]
    [InlineData("wait 45")]
    public void PauseEndsOnBackToPlayOrAtZeroWithTheOldVelocity(string end)
    {
        StartLevel();
        Run("tap Play", "wait 0.2");
        Vector3 velocity = Ball.velocity;
        // The pause ends on BackToPlay or when its 45 s run out, and the ball then resumes near
        // its old velocity.
        Run("tap Pause", end);

        Near(velocity, Ball.velocity, 0.5f);
        Assert.False(Shown("PauseTimer") || Shown("BackToPlay"));
        Assert.True(Get<Camera>("PlayCamera").enabled);
    }

    [Fact]
    public void FreezeHoldsTheBallUntilPressedAgain()
    {
        StartLevel();
        Run("tap Play", "wait 0.2");
        Vector3 velocity = Ball.velocity;
        Run("tap Freeze");
        Vector3 at = Ball.transform.position;
        // While frozen, the ball keeps its place, and using one freeze leaves 4.
        Run("wait 1");

        Assert.Equal(at, Ball.transform.position);
        Assert.Equal("4", Text("FreezeCount"));

        Run("tap Freeze");

        Near(velocity, Ball.velocity, 0.5f);

        // Each freeze use costs one, so a second use leaves 3.
        Run("tap Freeze", "tap Freeze");

        Assert.Equal("3", Text("FreezeCount"));
    }

    [Fact]
    public void PowersNeedACountLeftAndPauseWaitsOutAFreeze()
    {
        // With no pauses left, Pause does nothing and the ball keeps moving.
        SaveLoad.sl.PowerPauze = 0;
        StartLevel();
        Run("tap Play", "wait 0.2", "tap Pause");

        Assert.False(Shown("PauseTimer"));
        Assert.NotEqual(Vector3.zero, Ball.velocity);

        // The changed counts go through Restart so that the new start sees them.
        SaveLoad.sl.PowerPauze = 1;
        SaveLoad.sl.PowerFreeze = 0;
        Restart();
        StartLevel();
        Run("tap Play", "wait 0.2", "tap Freeze");

        Assert.NotEqual(Vector3.zero, Ball.velocity);

        SaveLoad.sl.PowerFreeze = 1;
        Restart();
        StartLevel();
        // A pause during a freeze is refused, and its count of 1 is not spent.
        Run("tap Play", "wait 0.2", "tap Freeze", "tap Pause");

        Assert.False(Shown("PauseTimer"));
        Assert.Equal("1", Text("PauseCount"));
    }

    [Fact]
    public void TimeCapsuleStopsTheBallForASecondAndBlackHolesLetGo()
    {
        StartLevel();
        Run("tap Library", "tap TimeCapsule", "tap Play", "wait 0.2", "begin BlackHole");
        Vector3 velocity = Ball.velocity;
        // The capsule stops the ball and switches off its own collider.
        Run("begin TimeCapsule(Clone)", "wait 0.5");

        Assert.Equal(Vector3.zero, Ball.velocity);
        Assert.False(Get<Collider>("TimeCapsule(Clone)").enabled);

        // About a second later the ball moves on near its old velocity, and a second after that
        // the capsule's collider is on again.
        Run("wait 0.6");

        Near(velocity, Ball.velocity, 2);
        Run("wait 1");
        Assert.True(Get<Collider>("TimeCapsule(Clone)").enabled);
    }

    [Fact]
    public void TimeCapsuleHoldsThroughAPauseAndWorksAgainAfterTryAgain()
    {
        StartLevel();
        // A pause during the capsule's hold does not give the ball its gravity back.
        Run("tap Library", "tap TimeCapsule", "tap Play", "wait 0.2", "begin TimeCapsule(Clone)", "tap Pause", "wait 2");

        Assert.False(Ball.useGravity);

        // After TryAgain, the capsule stops the ball again.
        Run("tap BackToPlay", "wait 1", "end TimeCapsule(Clone)", "begin TimeCapsule(Clone)", "tap TryAgain", "tap Play", "wait 0.2", "begin TimeCapsule(Clone)");

        Assert.Equal(Vector3.zero, Ball.velocity);
    }
}
