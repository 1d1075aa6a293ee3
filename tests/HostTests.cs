/*
 * Plays the game end to end through the host's text commands and checks that nothing printed an
 * exception: a campaign level finished to its end panel, and a free-roam build tried out, paused
 * and left for the menu.
 */
using System;
using UnityEngine;
using Xunit;

public class HostTests : Play
{
    [Fact]
    public void TheReadmePlayThroughEndsAtTheEndPanelWhoseNextLevelOpensLevelOne()
    {
        Run("tap Campaign", "tap Entry", "tap Play", "tap Library", "tap Cube", "tap Play", "begin Finish");

        Assert.DoesNotContain("Exception", Printed);
        Assert.True(Shown("EndPanel") && Shown("Reload") && Shown("MainMenu"));

        Run("tap NextLevel");

        Assert.Equal("1", Engine.sceneName);
    }

    [Fact]
    public void FreeRoamBuildsAndPlaysWithoutTheLevelsPartsAndLeavesThroughMainMenu()
    {
        Run("tap FreeRoam", "tap Library");

        // Free roam is built without the level's parts, so tapping TimeCapsule is expected to make
        // the host throw ArgumentException.
        Assert.Throws<ArgumentException>(() => Run("tap TimeCapsule"));

        Run("tap Canon", "tap Library", "tap Edit", "tap TryOut", "tap Play", "wait 0.2", "tap Pause", "tap BackToPlay");
        Run("tap Freeze", "tap Freeze", "begin CanonMouth", "tap TryAgain", "tap MainMenu");

        Assert.DoesNotContain("Exception", Printed);
        Assert.Equal("Menu", Engine.sceneName);
    }
}
