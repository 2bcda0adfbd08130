using Xunit;

public class SmokeTest : GameTest
{
    [Fact]
    public void StoryLevelOneWins()
    {
        Play("Story", 1);
        Run("enter Finish(Clone)", "wait 2");
        Assert.Equal("110", Text("Canvas/Win/Money"));
        Assert.Equal(610, PlayerData.Gold);
    }
}
