/*
 * Checks the main menu: quality, the campaign list and entry panel, free roam, daily and ad
 * rewards, forced and banner ads, the review prompt, the tutorial and saving on quit. Ad outcomes
 * are steered through Monetization.unready, Monetization.nextResult and the host's ad commands.
 * Open marks levels available in the saved list and restarts, so the menu is rebuilt from that
 * list. A new Host on the same folder without quitting checks only what has already been written.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;
using Xunit;

public class MenuTests : Play
{
    static int Count(string name)
    {
        return Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == name).Length;
    }

    /// <summary>Opens the given level indices in the saved list and starts again.</summary>
    void Open(params int[] levels)
    {
        foreach (int i in levels)
        {
            LevelManager.lm.myLevelList[i].lvlAvailable = true;
        }
        // Called with no indices, it only saves and restarts, which carries over any other edits
        // made to the list.
        LevelManager.lm.SaveTheList();
        Restart();
    }

    [Fact]
    public void StartShowsSavedQualityAndWhetherTheDailyRewardIsReady()
    {
        // A fresh save starts at Medium, which is quality level 2, with the daily reward ready.
        Assert.Equal("Quality Level: Medium", Text("CurrentQuality"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal("DailyReward", Sprite("Rewards"));
    }

    [Theory]
    [InlineData("Low", 1)]
    [InlineData("Medium", 2)]
    [InlineData("High", 3)]
    public void QualityChoiceSetsLevelAndTextAndIsKeptWhenSaved(string choice, int level)
    {
        // Low and High are tapped first, so only the last choice must stick.
        Run("tap Quality", "tap Low", "tap High", "tap " + choice);
        Assert.Equal(level, QualitySettings.GetQualityLevel());
        Assert.Equal("Quality Level: " + choice, Text("CurrentQuality"));

        Run("tap SaveQuality");
        // Creating a new host without quitting shows that SaveQuality itself wrote the choice.
        host = new Host(save);
        Assert.Equal(level, QualitySettings.GetQualityLevel());
        Assert.Equal("Quality Level: " + choice, Text("CurrentQuality"));
    }

    [Fact]
    public void CampaignShowsTwelveEntriesWithStarsLocksAndSections()
    {
        // Levels 0 to 3 get scores 0 to 3, and only levels 0 to 2 are open. Score 0 shows
        // UnknownStar, 1 GoldStar, 2 SilverStar and 3 BronzeStar.
        for (int i = 0; i < 4; i++)
        {
            LevelManager.lm.myLevelList[i].myLvlScore = i;
            LevelManager.lm.myLevelList[i].lvlAvailable = i < 3;
        }
        LevelManager.lm.myLevelList[13].lvlName = "Bridge";
        Open();
        Run("tap Campaign");

        Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<CampaignPref>().Length);
        string[] stars = { "UnknownStar", "GoldStar", "SilverStar", "BronzeStar" };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i + " ", Text("Number#" + (i + 1)));
            Assert.Equal(stars[i], Sprite("Star#" + (i + 1)));
        }
        // Twelve entries minus the three open ones leave 9 locks.
        Assert.Equal(9, Count("Lock"));

        // Section two starts at level 12, so its second entry is level 13, which was named Bridge
        // above.
        Run("tap Section2");
        Assert.Equal("12 ", Text("Number#1"));
        Assert.Equal("13 Bridge", Text("Number#2"));
        Assert.True(Shown("Section2On"));
        Assert.False(Shown("Section1On"));

        // Section five's twelfth entry is level 59.
        Run("tap Section5");
        Assert.Equal("59 ", Text("Number#12"));
        Assert.True(Shown("Section5On"));
    }

    [Theory]
    [InlineData("Play", true, false, false)]
    [InlineData("LoadOne", false, true, false)]
    [InlineData("LoadTwo", false, false, true)]
    public void OpeningALevelLoadsItsSceneWithTheChosenStart(string button, bool fresh, bool one, bool two)
    {
        // Both slots of level 3, shown as Entry#4, hold an empty layout, so LoadOne and LoadTwo
        // are offered.
        LevelManager.lm.myLevelList[3].myPrefMemListOneJson = JsonUtility.ToJson(new PrefMemList());
        LevelManager.lm.myLevelList[3].myPrefMemListTwoJson = JsonUtility.ToJson(new PrefMemList());
        Open(3);
        Run("tap Campaign", "tap Entry#4", "tap " + button);

        Assert.True(LoadingBox.lb.theBox.activeSelf);
        Assert.Equal("3", Engine.sceneName);
        Assert.Equal(3, LevelManager.lm.CurrentLevel.lvlNumber);
        Assert.Equal((fresh, one, two), (LevelManager.lm.FreshLvl, LevelManager.lm.Load1, LevelManager.lm.Load2));
    }

    [Fact]
    public void EntryPanelShowsOnlyTheSlotsThatHoldALayoutAndLockedEntriesStayShut()
    {
        // Only slot two of level 0 holds a layout, so only LoadTwo shows.
        LevelManager.lm.myLevelList[0].myPrefMemListTwoJson = JsonUtility.ToJson(new PrefMemList());
        Open();
        Run("tap Campaign", "tap Entry#1");
        Assert.True(Shown("LoadTwo"));
        Assert.False(Shown("LoadOne") || Shown("NoSaveGames"));

        // Level 1 is still locked, so tapping its entry opens no panel.
        Run("tap Close", "tap Entry#2");
        Assert.False(Shown("EntryPanel"));

        // Once opened, level 1 has no layouts and shows the 'no save games' text.
        Open(1);
        Run("tap Campaign", "tap Entry#2");
        Assert.Equal("no save games", Text("NoSaveGames"));
        Assert.False(Shown("LoadOne") || Shown("LoadTwo"));
    }

    [Fact]
    public void FreeRoamSavesTheSettingsAndLoadsItsScene()
    {
        Run("tap Quality", "tap Low", "tap FreeRoam");
        Assert.Equal("FreeRoam", Engine.sceneName);

        // Low comes back even though SaveQuality was never tapped, so entering free roam saved it.
        host = new Host(save);
        Assert.Equal("Quality Level: Low", Text("CurrentQuality"));
    }

    [Fact]
    public void DailyRewardGivesPowersOnceADay()
    {
        Run("tap Rewards", "tap Daily");

        // Starting from 5 of each, the daily reward adds 2, 3, 3 and 2.
        Assert.Equal(new[] { "7", "8", "8", "7" }, new[] { Text("Pauses"), Text("Freezes"), Text("TryOuts"), Text("TimeCapsules") });
        Assert.Equal("Daily reward received, have fun!", Text("Answer"));
        Assert.Equal("+- 24 hour(s)", Text("NextDailyIn"));
        Assert.False(Shown("Daily"));
        Assert.Equal("NoDailyReward", Sprite("Rewards"));

        // A second claim on the same day leaves pauses at 7.
        AdvertiseRewards.adRew.GetDaily();
        Assert.Equal(7, SaveLoad.sl.PowerPauze);
    }

    [Theory]
    [InlineData(ShowResult.Finished, "7 10 11 8", "Rewards received, have fun!")]
    [InlineData(ShowResult.Skipped, "5 5 5 5", null)]
    [InlineData(ShowResult.Failed, "5 5 5 5", "Apologies, there is no ad available at this time. Please try again later.")]
    public void PowerAdRewardsOnlyAFinishedAd(ShowResult result, string powers, string answer)
    {
        // The ad command sets the shown result. Only Finished adds 2, 5, 6 and 3 to the 5 of each,
        // and Skipped shows no answer box.
        Run("ad " + result, "tap Rewards", "tap PowerAd");

        Assert.Contains("Ad shows: PowerReward (" + result + ")", Printed);
        Assert.Equal(powers, string.Join(" ", Text("Pauses"), Text("Freezes"), Text("TryOuts"), Text("TimeCapsules")));
        Assert.Equal(answer, Shown("AnswerBox") ? Text("Answer") : null);
    }

    [Fact]
    public void PowerAdNotReadyForFiveSecondsShowsNothing()
    {
        // The placement becomes ready 5.5 s after the tap, which is past the five seconds the
        // request waits.
        Run("ad unready PowerReward", "tap Rewards", "tap PowerAd", "wait 5.5", "ad ready PowerReward", "wait 1");

        Assert.DoesNotContain("Ad shows", Printed);
        Assert.Equal(5, SaveLoad.sl.PowerPauze);
    }

    [Theory]
    [InlineData("PowerAd", "PowerReward")]
    [InlineData("AdFree", "AdAdReward")]
    public void EachRewardAdRequestWaitsItsOwnFiveSeconds(string button, string placement)
    {
        Run("tap Rewards");
        for (int i = 0; i < 2; i++)
        {
            // Ready 3 s after each tap, both of these requests show.
            Run("ad unready " + placement, "tap " + button, "wait 3", "ad ready " + placement, "wait 0.1");
        }
        // Ready comes 6.5 s after the first tap and 5.5 s after the second, too late for both, so
        // the count stays at 2.
        Run("ad unready " + placement, "tap " + button, "wait 1", "tap " + button, "wait 5.5", "ad ready " + placement, "wait 0.1");

        Assert.Equal(2, Printed.Split("Ad shows: " + placement).Length - 1);
    }

    [Fact]
    public void AdFreeAdPutsTheNextForcedAdTwelveMinutesAway()
    {
        Run("tap Rewards");
        // Before level 4 is open, no forced ad is scheduled.
        Assert.Equal("No ads yet", Text("NextAdIn"));

        Open(4);
        Run("tap Rewards", "tap AdFree");
        Assert.Equal("Video-Adless time received, have fun!", Text("Answer"));
        Assert.Equal("+- 12 min", Text("NextAdIn"));
    }

    [Theory]
    [InlineData(ShowResult.Finished, "+- 6 min")]
    [InlineData(ShowResult.Skipped, "+- 6 min")]
    [InlineData(ShowResult.Failed, "+- 1 min")]
    public void DueForcedAdShowsAfterItsGraceAndSetsTheNext(ShowResult result, string next)
    {
        // The next forced ad is a minute overdue, and level 4 is open.
        SaveLoad.sl.DateNextAd = DateTime.Now.AddMinutes(-1);
        Open(4);
        Monetization.nextResult = result;
        // The ad does not show within 30 s of the start, but it has shown by 31.5 s.
        Run("wait 30");
        Assert.DoesNotContain("MandatoryAd", Printed);

        Run("wait 1.5", "tap Rewards");
        Assert.Contains("Ad shows: MandatoryAd (" + result + ")", Printed);
        // Finished and Skipped set the next ad 6 minutes away; Failed sets it only 1 minute away.
        Assert.Equal(next, Text("NextAdIn"));
    }

    [Fact]
    public void ForcedAdWaitsForLevelFourAndForItsPlacement()
    {
        SaveLoad.sl.DateNextAd = DateTime.Now.AddMinutes(-1);
        Restart();
        // The ad is overdue, but with level 4 locked none shows in 32 s.
        Run("wait 32");
        Assert.DoesNotContain("MandatoryAd", Printed);

        LevelManager.lm.myLevelList[4].lvlAvailable = true;
        Monetization.unready.Add("MandatoryAd");
        // With level 4 open but the placement unready, there is still no ad; once the placement is
        // ready, the ad shows within 0.3 s.
        Run("tap Rewards", "tap CloseRewards", "wait 32");
        Assert.DoesNotContain("MandatoryAd", Printed);
        Monetization.unready.Clear();
        Run("wait 0.3");
        Assert.Contains("Ad shows: MandatoryAd", Printed);
    }

    [Fact]
    public void BannerShowsWhenReadyAndOpeningALevelDestroysIt()
    {
        // Opening a level destroys the banner, leaving none showing.
        StartLevel();
        Assert.Null(Advertisement.Banner.showing);
        Assert.Contains("Banner destroyed", Printed);

        Monetization.unready.Add("BannerHome");
        // Back in the menu, the banner waits while BannerHome is unready and shows within 0.5 s
        // once it is ready.
        Run("scene Menu", "wait 1");
        Assert.Null(Advertisement.Banner.showing);
        Monetization.unready.Clear();
        Run("wait 0.5");
        Assert.Equal("BannerHome", Advertisement.Banner.showing);
    }

    [Fact]
    public void ReviewPromptOpensOnceAtLevelSevenAndOnceAtFourteen()
    {
        Open(7);
        // With level 7 open, Review prints the store address it opens and CloseReview hides the
        // panel.
        Run("tap Review", "tap CloseReview");
        Assert.Contains("Opens market://details?id=com.example.puzzle", Printed);
        Assert.False(Shown("ReviewPanel"));

        // After a restart, level 7 does not prompt again; opening level 14 prompts once more, and
        // the next restart does not.
        Restart();
        Assert.False(Shown("ReviewPanel"));
        Open(14);
        Assert.True(Shown("ReviewPanel"));
        Restart();
        Assert.False(Shown("ReviewPanel"));
    }

    [Fact]
    public void ReviewPromptShowsOnlyOnceAStartWhenBothLevelsAreOpen()
    {
        // With both levels open, there is one prompt at each of the next two starts and none at
        // the third.
        Open(7, 14);
        Assert.True(Shown("ReviewPanel"));
        Restart();
        Assert.True(Shown("ReviewPanel"));
        Restart();
        Assert.False(Shown("ReviewPanel"));
    }

    [Theory]
    [InlineData("En")]
    [InlineData("Pt")]
    [InlineData("Be")]
    [InlineData("Fr")]
    [InlineData("De")]
    public void TutorialLanguageSetsPagesAndMarksItsButton(string lang)
    {
        // The other language, page turns and taps before the chosen language must not matter, and
        // the chosen one starts on page 1.
        Run("tap Pt", "tap NextPage", "tap PreviousPage", "tap " + lang);
        Assert.Equal(lang + "On", Sprite(lang));
        Assert.Equal(4, Array.FindAll(new[] { "En", "Pt", "Be", "Fr", "De" }, l => Sprite(l) == l + "Off").Length);
        Assert.Equal(lang + "Page1", Sprite("TutorialPage"));

        // Three turns forward from page 1 stop at page 3, and three turns back stop at page 1.
        Run("tap NextPage", "tap NextPage", "tap NextPage");
        Assert.Equal(lang + "Page3", Sprite("TutorialPage"));
        Run("tap PreviousPage", "tap PreviousPage", "tap PreviousPage");
        Assert.Equal(lang + "Page1", Sprite("TutorialPage"));
    }

    [Fact]
    public void TutorialToggleHidesAndShowsThePanel()
    {
        Run("tap TutorialToggle");
        Assert.False(Shown("Tutorial"));
        Assert.Equal("TutorialOff", Sprite("TutorialToggle"));
        Run("tap TutorialToggle");
        Assert.True(Shown("Tutorial"));
        Assert.Equal("TutorialOn", Sprite("TutorialToggle"));
    }

    [Theory]
    [InlineData("quit")]
    [InlineData("background")]
    public void SaveDataIsWrittenOnQuitAndPauseAndReadAtTheNextStart(string command)
    {
        LevelManager.lm.myLevelList[7].lvlAvailable = true;
        // The save's level list is pointed at the level manager's list, so level 7's flag is
        // written along with it.
        SaveLoad.sl.MyLevelList = LevelManager.lm.myLevelList;
        // The daily reward adds 2 pauses and the power ad adds 2 more, so the starting 5 becomes
        // the 9 read back.
        Run("tap Quality", "tap High", "tap Rewards", "tap Daily", "scene Menu", "tap Rewards", "tap PowerAd", command);
        host = new Host(save);

        Assert.Equal("Quality Level: High", Text("CurrentQuality"));
        Assert.Equal("NoDailyReward", Sprite("Rewards"));
        Assert.Equal(9, SaveLoad.sl.PowerPauze);
        Assert.True(SaveLoad.sl.MyLevelList[7].lvlAvailable);
        Assert.False(SaveLoad.sl.First);
    }
}
