using Xunit;

public class PlayThroughTests : Play
{
    [Fact]
    public void FinishingLevelZeroScoresItAndOpensLevelOneAtTheNextStart()
    {
        StartLevel();
        Run("tap Library", "tap Cube", "tap Play", "wait 0.2", "begin Finish", "show");

        Assert.Contains("Tries: \"Tries: 1\"", Printed);
        Assert.Contains("Score [GoldStar]", Printed);

        Restart();
        Run("tap Campaign", "tap Entry#2", "show");

        Assert.Contains("Number: \"1 \"", Printed);
        Assert.Contains("EntryPanel", Printed);
    }
}
