/*
 * Drives the menu scene through host commands and checks the level select, the garage, buying, the
 * upgrade and shop screens, saved progress and the links. Many tests call Start again on the same
 * data folder to show that a value was saved. Sounds and opened links are counted or found in the
 * captured console log. Debug starts open every level and show the cheat, which brings the 500
 * start gold to 10500.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu scene: first start, level select, story level, garage, buying, upgrades, save and
/// load, links, and the development build's cheat and debug buttons.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// The first-start message, shown until something has been saved.
    /// </summary>
    const string Welcome = "We need a good driver. Prove us you are the man for the job!";
    /// <summary>
    /// The message shown on later starts once a save exists.
    /// </summary>
    const string Back = "Get to work, we have some cargo to deliver!";

    /// <summary>
    /// Counts a literal text in the captured output, escaped so it is not read as a pattern; used
    /// to count sounds that were played.
    /// </summary>
    int Count(string text)
    {
        return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
    }

    /// <summary>
    /// Joins the texts of several Canvas children with spaces, so one assertion can check money,
    /// level and price together.
    /// </summary>
    static string Texts(params string[] paths)
    {
        return string.Join(" ", paths.Select(p => Text("Canvas/" + p)));
    }

    void Clicks(string path, int times)
    {
        Run(Enumerable.Repeat("click Canvas/" + path, times).ToArray());
    }

    [Fact]
    public void FirstStartGivesStartGoldAndSevenUnboughtCars()
    {
        Assert.Equal(Welcome, Text("Canvas/Message/Panel/Text"));
        Open("Career", 1);
        Assert.Equal("500", Text("Canvas/Garage/Gold/Money"));
        // The Select is lazy, so the clicks run only when ToArray in the assertion walks it, in
        // order; each price is read before its Right step, and the refused seventh step is
        // ignored.
        var prices = Enumerable.Range(0, 7).Select(i =>
        {
            string cost = Text("Canvas/Garage/Buy/Cost");
            Run("click Canvas/Garage/Right");
            return cost;
        });
        Assert.Equal(new[] { "2500", "3850", "5000", "4100", "1000", "3500", "4600" }, prices.ToArray());
    }

    [Theory]
    [InlineData(true, Back)]
    [InlineData(false, Welcome)]
    public void FirstStartMessageShowsOnlyUntilASave(bool save, string message)
    {
        Open("Story", 1);
        // Choosing a steering type saves data, so the restart greets with the Back text; without
        // any click nothing is saved and Welcome shows again.
        if (save)
            Run("click Canvas/Garage/Steering/1");
        Start();
        Assert.Equal(message, Text("Canvas/Message/Panel/Text"));
    }

    [Fact]
    public void LevelSelectOpensUpToTheHighestLevelOrAllInADebugBuild()
    {
        Open("Story");
        string screen = Run("show");
        // On a fresh release start only level 1 is open: level 2 shows no number and refuses the
        // click.
        Assert.Contains("Canvas/Levels/Level1/Number: \"1\"", screen);
        Assert.DoesNotContain("Canvas/Levels/Level2/Number", screen);
        Assert.Equal("Not clickable: Canvas/Levels/Level2", Run("click Canvas/Levels/Level2"));
        Start(debug: true);
        Open("Career");
        // A debug build opens every level, so the click gives no output and opens the garage.
        Assert.Equal("", Run("click Canvas/Levels/Level40"));
        Assert.True(Active("Canvas/Garage"));
    }

    [Fact]
    public void StoryLevelGivesItsCarAndGoStartsTheLevel()
    {
        Start(debug: true);
        // Story level 6 sets its car: no arrows and no gold are shown, only info text and GO
        // instead of a price; Go starts the level with Car7 and saves level 6.
        Open("Story", 6);
        Assert.True(Active("GarageCars/Model7"));
        Assert.False(Active("Canvas/Garage/Left") || Active("Canvas/Garage/Right") || Active("Canvas/Garage/Gold/Money"));
        Assert.True(Active("Canvas/Garage/Info"));
        Assert.Equal("GO", Text("Canvas/Garage/Buy/Cost"));
        Run("click Canvas/Garage/Buy");
        Assert.True(Active("Car7"));
        Assert.StartsWith("Level 6:", Text("Canvas/PausePanel/Mission"));
        Start();
        Assert.Equal(6, PlayerData.missionLevel);
    }

    [Fact]
    public void GarageStepsThroughTheCarsWithTheirFiguresAndPrice()
    {
        Open("Career", 1);
        // The first car has no left neighbour.
        Assert.Equal("Not clickable: Canvas/Garage/Left", Run("click Canvas/Garage/Left"));
        Assert.Equal("ENGINE: 30 BREAKS: 50 TIRES: 40", Texts("Garage/Engine", "Garage/Breaks", "Garage/Tires"));
        // The price is red while 500 gold cannot pay 2500.
        Assert.Equal(Color.red, Get<Text>("Canvas/Garage/Buy/Cost").color);
        Assert.False(Active("Canvas/Garage/Info"));
        // Six steps reach the seventh and last car.
        Clicks("Garage/Right", 6);
        Assert.Equal("Not clickable: Canvas/Garage/Right", Run("click Canvas/Garage/Right"));
        Assert.True(Active("GarageCars/Model7") && !Active("GarageCars/Model1"));
        Assert.Equal("ENGINE: 70 BREAKS: 90 TIRES: 80", Texts("Garage/Engine", "Garage/Breaks", "Garage/Tires"));
        Assert.Equal("4600", Text("Canvas/Garage/Buy/Cost"));
    }

    [Theory]
    [InlineData("Engine", 0, "Canvas/Garage/Engine", "ENGINE: 35")]
    [InlineData("Engine", 2, "Canvas/Garage/Engine", "ENGINE: 42")]
    [InlineData("Engine", 9, "Canvas/Garage/Engine", "ENGINE: 66")]
    [InlineData("Brakes", 1, "Canvas/Garage/Breaks", "BREAKS: 60")]
    [InlineData("Steering", 1, "Canvas/Garage/Tires", "TIRES: 49")]
    public void GarageFigureAddsTenPercentOfTheBasePerUpgradeLevelTruncated(string upgrade, int clicks, string path, string figure)
    {
        Start(debug: true);
        // Story level 5's car shows a base of 35, 55 and 45. Each level above 1 adds 10% of the
        // base, truncated, so engine level 10 gives 35 + 9 × 3.5 = 66.5, shown as 66, and tires
        // level 2 give 49.5, shown as 49.
        Open("Story", 5);
        Run("click Canvas/Garage/Cheat", "click Canvas/Garage/Upgrade");
        Clicks("Upgrades/" + upgrade, clicks);
        // Going out through Mission and opening level 5 again redraws the garage figures.
        Run("click Canvas/Upgrades/Mission", "click Canvas/Levels/Level5");
        Assert.Equal(figure, Text(path));
    }

    [Fact]
    public void CareerBuysACarThatIsSavedAndStartsTheLevel()
    {
        Start(debug: true);
        Open("Career", 1);
        Run("click Canvas/Garage/Cheat");
        Clicks("Garage/Right", 4);
        // The fifth car costs 1000, and its price turns white once the gold can pay it; 10500 −
        // 1000 leaves 9500.
        Assert.Equal("1000", Text("Canvas/Garage/Buy/Cost"));
        Assert.Equal(Color.white, Get<Text>("Canvas/Garage/Buy/Cost").color);
        Run("click Canvas/Garage/Buy");
        Assert.Equal("9500", Text("Canvas/Garage/Gold/Money"));
        Assert.Equal("GO", Text("Canvas/Garage/Buy/Cost"));
        Assert.Contains("AudioSource plays buy", log.ToString());
        // After a restart the garage opens on the bought car with GO, and the level starts with
        // Car5 without charging again.
        Start();
        Run("click Canvas/Menu/Career", "click Canvas/Menu/Game", "click Canvas/Levels/Level1");
        Assert.Equal("GO", Text("Canvas/Garage/Buy/Cost"));
        Run("click Canvas/Garage/Buy");
        Assert.True(Active("Car5"));
        Assert.Equal(9500, PlayerData.Gold);
    }

    [Fact]
    public void TooLittleGoldBuysNeitherCarNorUpgrade()
    {
        Open("Career", 1);
        Clicks("Garage/Right", 4);
        // 500 gold cannot pay 1000, so nothing is bought, no sound plays and the price stays red.
        Run("click Canvas/Garage/Buy");
        Assert.Equal("1000", Text("Canvas/Garage/Buy/Cost"));
        Assert.Equal(Color.red, Get<Text>("Canvas/Garage/Buy/Cost").color);
        Assert.Equal(500, PlayerData.Gold);
        Assert.DoesNotContain("AudioSource plays buy", log.ToString());
        Assert.Equal("Not clickable: Canvas/Garage/Upgrade", Run("click Canvas/Garage/Upgrade"));
        Run("click Canvas/Garage/Back");
        Open("Story", 1);
        // Story gives 500 gold: engine upgrades cost 100 and then 200, leaving 200, so the third
        // at 300 is refused and only two sounds are logged.
        Run("click Canvas/Garage/Upgrade");
        Clicks("Upgrades/Engine", 3);
        Assert.Equal("200 LEVEL 3 300", Texts("Upgrades/Money", "Upgrades/EngineLevel", "Upgrades/EnginePrice"));
        Assert.Equal(2, Count("AudioSource plays upgrade"));
    }

    [Fact]
    public void UpgradesBuyTheNextLevelOnTheUpgradeScreenAndTheShop()
    {
        Open("Story", 1);
        // Three upgrades at 100 each leave 200 of 500; the shop then buys engine level 3 for 200,
        // leaving 0, with 300 as the next price.
        Run("click Canvas/Garage/Upgrade",
            "click Canvas/Upgrades/Engine", "click Canvas/Upgrades/Brakes", "click Canvas/Upgrades/Steering");
        Assert.Equal("200", Text("Canvas/Upgrades/Money"));
        Assert.Equal("LEVEL 2 LEVEL 2 LEVEL 2", Texts("Upgrades/EngineLevel", "Upgrades/BrakesLevel", "Upgrades/SteerLevel"));
        Assert.Equal("200", Text("Canvas/Upgrades/EnginePrice"));
        Assert.Equal(3, Count("AudioSource plays upgrade"));
        Run("click Canvas/Upgrades/Shop", "click Canvas/Shop/Engine");
        Assert.Equal("0 LEVEL 3 300", Texts("Shop/Money", "Shop/EngineLevel", "Shop/EnginePrice"));
        Assert.Equal("LEVEL 2", Text("Canvas/Shop/BrakesLevel"));
    }

    [Theory]
    [InlineData("Upgrades", 0, "10500 LEVEL 1 100", true)]
    [InlineData("Upgrades", 9, "6000 LEVEL 10", false)]
    [InlineData("Shop", 4, "9500 LEVEL 5 500", true)]
    [InlineData("Shop", 9, "6000 LEVEL 10", false)]
    public void UpgradePriceIsTheLevelTimes100AndTheLastLevelBlocksTheButton(string screen, int clicks, string shown, bool clickable)
    {
        Start(debug: true);
        Open("Story", 1);
        // The cheat gives 10500. Nine upgrade-screen clicks cost 100 + … + 900 = 4500 and leave
        // 6000 at level 10, where the button is refused. Four shop clicks cost 1000 and leave 9500
        // at level 5, priced 500.
        Run("click Canvas/Garage/Cheat");
        Run("click Canvas/Garage/Upgrade", screen == "Shop" ? "click Canvas/Upgrades/Shop" : "");
        Clicks(screen + "/Engine", clicks);
        string text = Texts(screen + "/Money", screen + "/EngineLevel", screen + "/EnginePrice");
        Assert.StartsWith(shown, text);
        Assert.Equal(clickable ? "" : "Not clickable: Canvas/" + screen + "/Engine", Run("click Canvas/" + screen + "/Engine"));
    }

    [Fact]
    public void StoryAndCareerKeepTheirOwnUpgradesAcrossARestart()
    {
        Start(debug: true);
        Open("Career", 1);
        // Career: 10500 − 2500 for the first car − 100 for a brakes level = 7900, and the brakes
        // figure 50 rises by 10% to 55.
        Run("click Canvas/Garage/Cheat", "click Canvas/Garage/Buy", "click Canvas/Garage/Upgrade", "click Canvas/Upgrades/Brakes",
            "click Canvas/Upgrades/Garage");
        Assert.Equal("7900 BREAKS: 55", Texts("Garage/Gold/Money", "Garage/Breaks"));
        Assert.True(Active("GarageCars/Model1"));
        Run("click Canvas/Garage/Back");
        Open("Story", 1);
        Run("click Canvas/Garage/Upgrade", "click Canvas/Upgrades/Engine");
        Start();
        Open("Story", 1);
        Run("click Canvas/Garage/Upgrade", "click Canvas/Upgrades/Shop");
        // After the restart Story has its engine upgrade and Career its brakes upgrade, so each
        // regime keeps its own levels.
        Assert.Equal("LEVEL 2 LEVEL 1", Texts("Shop/EngineLevel", "Shop/BrakesLevel"));
        Run("click Canvas/Shop/Close", "click Canvas/Upgrades/Mission", "click Canvas/Menu/Career", "click Canvas/Menu/Game",
            "click Canvas/Levels/Level1", "click Canvas/Garage/Upgrade", "click Canvas/Upgrades/Shop");
        Assert.Equal("LEVEL 1 LEVEL 2", Texts("Shop/EngineLevel", "Shop/BrakesLevel"));
    }

    [Fact]
    public void ProgressSurvivesARestartAndClearDataResetsIt()
    {
        Play("Story", 1);
        // The win gives 610; the engine upgrade costs 100, leaving 510, and steering type 2 is
        // chosen before the restart.
        Run("enter Finish(Clone)", "wait 2", "click Canvas/Win/Menu",
            "click Canvas/Menu/Story", "click Canvas/Menu/Game", "click Canvas/Levels/Level1", "click Canvas/Garage/Steering/2",
            "click Canvas/Garage/Upgrade", "click Canvas/Upgrades/Engine", "click Canvas/Upgrades/Mission");
        Start();
        Open("Story", 1);
        Run("click Canvas/Garage/Upgrade");
        Assert.Equal("510 LEVEL 2", Texts("Upgrades/Money", "Upgrades/EngineLevel"));
        Assert.Equal("", Run("click Canvas/Upgrades/Mission", "click Canvas/Levels/Level2"));
        Assert.Equal(2, PlayerData.steeringType);
        // Clear wipes the saved data: after a restart Welcome returns, level 2 is shut again and
        // gold is back to 500.
        Run("menu PlayerData Clear");
        Start();
        Assert.Equal(Welcome, Text("Canvas/Message/Panel/Text"));
        Open("Story");
        Assert.Equal("Not clickable: Canvas/Levels/Level2", Run("click Canvas/Levels/Level2"));
        Run("click Canvas/Levels/Level1", "click Canvas/Garage/Upgrade");
        Assert.Equal("500 LEVEL 1", Texts("Upgrades/Money", "Upgrades/EngineLevel"));
    }

    [Fact]
    public void OnlyAWinOnTheHighestLevelOpensTheNextOneOfItsRegime()
    {
        Play("Story", 1);
        Run("enter Finish(Clone)", "wait 2", "click Canvas/Win/Menu");
        // The second win is on level 1, below the highest open level 2, so level 3 stays shut;
        // Career's level 2 stays closed because each regime keeps its own progress.
        Play("Story", 1);
        Run("enter Finish(Clone)", "wait 2", "click Canvas/Win/Menu", "click Canvas/Menu/Story", "click Canvas/Menu/Game");
        Assert.Equal("Not clickable: Canvas/Levels/Level3", Run("click Canvas/Levels/Level3"));
        Assert.Equal("", Run("click Canvas/Levels/Level2"));
        Run("click Canvas/Garage/Back", "click Canvas/Menu/Career", "click Canvas/Menu/Game");
        Assert.Equal("Not clickable: Canvas/Levels/Level2", Run("click Canvas/Levels/Level2"));
    }

    [Fact]
    public void LinksOpenTheStoreAndTheirAddress()
    {
        // With the default identifier, RateUs links to that identifier's store page and nothing
        // follows "pub:" in the publisher search.
        Run("click Canvas/Message/Panel/Close", "click Canvas/Menu/RateUs", "click Canvas/Menu/MoreGames", "click Canvas/Menu/Link");
        Assert.Contains("OpenURL: market://details?id=com.DefaultCompany.TruckGame", log.ToString());
        Assert.Contains("OpenURL: market://search?q=pub:" + System.Environment.NewLine, log.ToString());
        Assert.Contains("OpenURL: https://example.com/truck-driver-news", log.ToString());
        // The identifier is static, so the finally block restores it for the tests that follow.
        Application.identifier = "com.zalteza.trucks";
        try
        {
            Start();
            Run("click Canvas/Message/Panel/Close", "click Canvas/Menu/MoreGames");
        }
        finally
        {
            Application.identifier = "com.DefaultCompany.TruckGame";
        }
        Assert.Contains("OpenURL: market://search?q=pub:Publisher+Three", log.ToString());
    }

    [Fact]
    public void DebugBuildHasTheCheatAndTheDebugButtons()
    {
        Start(debug: true);
        Open("Story", 2);
        Run("click Canvas/Garage/Cheat");
        // 500 start gold + 10000 from the cheat.
        Assert.Equal(10500, PlayerData.Gold);
        Run("click Canvas/Garage/Buy");
        Assert.Equal("LEVEL:2 REGIME:Story", Texts("GUI/TestUI/Level", "GUI/TestUI/Regime"));
        Assert.Equal("01:00", Text("Canvas/GUI/TimerPanel/Text"));
        // The result fits 30 added seconds: 90 s minus the 1.1 s run after the 3 s countdown
        // leaves 88.9 s, shown as 01:29.
        Run("click Canvas/GUI/AddSec", "wait 4.1");
        Assert.Equal("01:29", Text("Canvas/GUI/TimerPanel/Text"));
        // Teleport moves the player to a fixed point, which the coordinates text shows; LoseNow
        // then loses with the crash text.
        Run("click Canvas/GUI/Teleport");
        Assert.Equal("Player pos: (0.00, 10.00, 10.00)", Text("Canvas/GUI/Coords/Text"));
        Run("click Canvas/GUI/LoseNow");
        Assert.Equal("You crashed the truck.", Text("Canvas/Lose/Info"));
    }

    [Fact]
    public void ReleaseBuildHidesTheCheatAndTheDebugButtons()
    {
        Open("Story", 1);
        // A release build refuses the cheat and keeps every debug control in the GUI inactive.
        Assert.Equal("Not clickable: Canvas/Garage/Cheat", Run("click Canvas/Garage/Cheat"));
        Run("click Canvas/Garage/Buy");
        foreach (var path in new[] { "AddSec", "Teleport", "LoseNow", "Coords/Text", "TestUI/Level", "TestUI/Regime" })
            Assert.False(Active("Canvas/GUI/" + path), path);
    }
}
