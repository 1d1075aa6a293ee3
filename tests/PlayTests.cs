using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Play
{
    static Rigidbody Ball => Get<Rigidbody>("Ball");

    static string Text(string name) => Get<Text>(name).text;

    static bool Shown(string name)
    {
        try
        {
            return Get<Image>(name) != null;
        }
        catch (System.ArgumentException)
        {
            return false;
        }
    }

    static void Near(Vector3 expected, Vector3 actual, float within = 0.5f) => Assert.True((expected - actual).magnitude < within, expected + " vs " + actual);

    /// <summary>Opens the given level in the saved list and starts it from the campaign.</summary>
    void StartAt(int level)
    {
        LevelManager.lm.myLevelList[level].lvlAvailable = true;
        LevelManager.lm.SaveTheList();
        Restart();
        Run("tap Campaign", "tap Section" + (level / 12 + 1), "tap Entry#" + (level % 12 + 1), "tap Play", "wait 0.1");
    }

    [Fact]
    public void PlayLaunchesAndFollowsTheBallThenTryAgainPutsAllBack()
    {
        StartLevel();
        Get<Transform>("Starter").rotation = Quaternion.Euler(0, 0, -90);
        Run("tap Library", "tap Cube", "tap Play", "wait 0.5");

        Assert.True(Ball.velocity.x > 100 && Mathf.Abs(Ball.velocity.y) < 10, Ball.velocity.ToString());
        Assert.False(Get<Camera>("BuildCamera").enabled);
        Assert.True(Get<Camera>("PlayCamera").transform.position.x > 30);
        Assert.True(Shown("PowerPanel") && Shown("TryAgain"));
        Assert.False(Shown("Library"));
        Assert.Equal("Cube (Instance)", Get<Renderer>("Cube(Clone)").sharedMaterial.name);
        Assert.NotEqual(new Vector3(13, 10, 0), Get<Transform>("OrbAroundArm").position);

        Run("tap TryAgain");

        Assert.Equal(2, EndCredits.ec.MyTries);
        Assert.Equal(new Vector3(0, 1, 0), Ball.transform.position);
        Assert.Equal(Vector3.zero, Ball.velocity);
        Assert.True(Get<Camera>("BuildCamera").enabled && Shown("Library") && Shown("Play"));
        Assert.False(Shown("PowerPanel"));
        Assert.Equal(new Vector3(13, 10, 0), Get<Transform>("OrbAroundArm").position);
    }
}
