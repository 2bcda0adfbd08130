/*
 * Drives the game scene through host commands such as click, enter, exit, hit, wait, key, inspect
 * and menu, then checks texts, positions, active flags and component fields by path. Each test
 * reaches a level through the base class's Play, PlayDebug or PlayCareer, which restart the
 * program on a fresh world, and then sends triggers, hits or waits. The results cover the level
 * start, the route, the win and lose screens, the timers and the delicate cargo counter. Sounds
 * and prompts are checked in the captured console log.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene's level start, route, win, lose, timers and delicate cargo.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Text that the host's show output contains while the menu scene is on screen; tests that
    /// leave a level look for it to see that the menu was loaded.
    /// </summary>
    const string Menu = "Canvas/Menu/Story: [button]";

    /// <summary>
    /// World position of an object at a host path; the spawn and route checks compare these
    /// exactly, so both sides must come from objects the scene really placed.
    /// </summary>
    static Vector3 Position(string path)
    {
        return GameHost.Find(path).transform.position;
    }

    [Fact]
    public void LevelStartSetsUpTheTaskCarRouteAndUpgrades()
    {
        // A debug build opens every level, so level 4 can be picked without winning levels 1 to 3.
        Start(debug: true);
        Open("Story");
        // One engine click before Go raises the engine from level 1 to 2, which the torque check
        // below relies on.
        Run("click Canvas/Levels/Level4", "click Canvas/Garage/Upgrade", "click Canvas/Upgrades/Engine", "click Canvas/Upgrades/Go");

        Assert.Equal("Level 4: take the cargo to the target.\nDrive carefully!", Text("Canvas/MissionMessage/Text"));
        Assert.Equal(20f, Get<SphereCollider>("TaskController").radius);
        Assert.True(Active("Car4"));
        Assert.False(Active("Car1"));
        // The truck spawns 0.3 units above key point K2, where the level 4 route begins.
        Assert.Equal(Position("Map/Keys/K2") + Vector3.up * 0.3f, Position("Car4"));
        // 500 start gold minus the 100 that the first engine upgrade costs.
        Assert.Equal("400", Text("Canvas/Common/Money"));
        Assert.True(Active("Map/Keys/K2"));
        // The finish is cloned at K0, the far end of level 4's route.
        Assert.Equal(Position("Map/Keys/K0"), Position("Finish(Clone)"));
        // Level 4 carries logs and is played at night: night lights on, sun off and headlights
        // switched on.
        Assert.True(Active("Car4/Logs"));
        Assert.True(Active("NightLights"));
        Assert.False(Active("Sun"));
        Assert.True(Get<RCCCarControllerV2>("Car4").headLightsOn);
        // Engine level 2 adds 2 x 5% of the base torque 1600; brakes level 1 add 5% of 2000.
        Assert.Equal(2100f, Get<RCCCarControllerV2>("Car4").brake);
        // 1600 × 1.10 = 1760, and 2000 × 1.05 = 2100 for the brakes.
        Assert.Equal(1760f, Get<RCCCarControllerV2>("Car4").engineTorque);
        // The steering level 1 goes to the crane at a fifth: 0.1 / 5.
        Assert.Equal(1.02f, Get<LoggingTruckManipulator>("Car4").sensitivity, 4);
        // After 2.5 s of game time the rigidbody must no longer be kinematic, so the start hold
        // has ended by then.
        Run("wait 2.5");
        Assert.False(Get<Rigidbody>("Car4").isKinematic);
    }

    [Fact]
    public void BarrelDeliveryLoadsBarrels()
    {
        PlayDebug(5);
        // Both cargo children exist on the truck, and only the one for the level's delivery is
        // active.
        Assert.True(Active("Car5/Barrels") && !Active("Car5/Logs"));
    }

    [Fact]
    public void CareerLevelUsesTheCurrentCarAndItsDeliveryWithoutZone()
    {
        // One Right step from the first car picks the second, so Car2 drives level 7 rather than
        // Car6; the cheat's 10500 gold minus Car2's 3850 leaves 6650.
        PlayCareer(7, "click Canvas/Garage/Right");

        Assert.True(Active("Car2"));
        Assert.False(Active("Car6"));
        Assert.Equal(Position("Map/Keys/K3") + Vector3.up * 0.3f, Position("Car2"));
        Assert.True(Active("Deliveries/D0"));
        Assert.False(Active("Deliveries/D1"));
        // A Career delivery has no target zone: its collider is disabled, and the host finds no
        // trigger to leave.
        Assert.False(Get<SphereCollider>("TaskController").enabled);
        Assert.Equal("No active trigger at TaskController for Car2", Run("exit TaskController"));
        Assert.False(Active("MainController/Arrow"));
        // No finish is spawned in this mode, so looking for its clone throws.
        Assert.Throws<ArgumentException>(() => GameHost.Find("Finish(Clone)"));
        Assert.Equal("6650", Text("Canvas/Common/Money"));
    }

    [Fact]
    public void StoryTimerRunsOnlyInStory()
    {
        // No garage commands, so the first car is bought; the story timer panel stays hidden after
        // 2 s, while Story level 8 shows it in the timer test below.
        PlayCareer(8);
        Run("wait 2");
        Assert.True(Active("Car1"));
        Assert.False(Active("Canvas/GUI/StoryTimerPanel"));
    }

    [Fact]
    public void CheckpointsMoveTheTargetAndTheZoneHidesTheArrow()
    {
        // A release start, where level 1 is open from the first run.
        Play("Story", 1);
        // Entering the start key point hides it, shows the first waypoint of P01 and moves the
        // target onto it.
        Run("enter Map/Keys/K0");
        Assert.False(Active("Map/Keys/K0"));
        Assert.True(Active("Map/Paths/P01/[0]"));
        Assert.Equal(Position("Map/Paths/P01/[0]"), Position("TaskController"));

        // Inside the target zone the arrow is hidden, and leaving the zone brings it back.
        Run("enter TaskController");
        Assert.False(Active("MainController/Arrow"));
        Run("exit TaskController");
        Assert.True(Active("MainController/Arrow"));

        // K3 ends level 1's route, and entering it hides the arrow as well.
        Run("enter Map/Keys/K3");
        Assert.False(Active("MainController/Arrow"));
    }

    // Level 1 goes K0 to K3: the greedy search tries the dead end K4 first and backs out.
    // Level 4 goes K2 to K0: both paths are entered from their finish ends and run reversed.
    [Theory]
    [InlineData(1, "K0 P01/[0] P01/[1] K1 P12/[0] P12/[1] K2 P23/[0] P23/[1] K3")]
    [InlineData(4, "K2 P12/[1] P12/[0] K1 P01/[1] P01/[0] K0")]
    public void RouteLeadsThroughItsCheckpointsInOrder(int level, string route)
    {
        // Short names become host paths: K names are key points under Map/Keys and the rest are
        // waypoints, so P01/[0] becomes Map/Paths/P01/[0].
        var points = route.Split(' ').Select(p => p.StartsWith("K") ? "Map/Keys/" + p : "Map/Paths/" + p).ToArray();
        PlayDebug(level);
        // Each entered point must reveal the next one and move the target there; the last point is
        // only a target, so the loop stops one short.
        for (int i = 0; i < points.Length - 1; i++)
        {
            Run("enter " + points[i]);
            Assert.True(Active(points[i + 1]), points[i] + " should show " + points[i + 1]);
            Assert.Equal(Position(points[i + 1]), Position("TaskController"));
        }
        // The dead end that the search tried must stay hidden on the final route.
        Assert.False(Active("Map/Keys/K4"));
    }

    // Level 4 runs P12 reversed; the reset lists its waypoints from its start key point again.
    [Fact]
    public void ResetCheckPointsArraysRestoresAReversedPath()
    {
        PlayDebug(4);
        // inspect prints the path's fields; [[1], [0]] lists P12's two waypoints in the reversed
        // order that level 4 drives them.
        Assert.Contains("waypoints=[[1], [0]]", Run("inspect Map/Paths/P12"));
        // menu calls the named method on that component.
        Run("menu MainController/NavigationController ResetCheckPointsArrays");
        Assert.Contains("waypoints=[[0], [1]]", Run("inspect Map/Paths/P12"));
    }

    [Fact]
    public void WinCountsTheRewardUpAndSavesGoldAndTheNextLevel()
    {
        Play("Story", 1);
        // Half a second leaves the reward counter partway through its count.
        Run("enter Finish(Clone)", "wait 0.5");
        Assert.True(Active("Canvas/Win"));
        int shown = int.Parse(Text("Canvas/Win/Money"));
        Assert.InRange(shown, 1, 109);
        Run("wait 1");
        // One more second lets it reach the full reward of 110.
        Assert.Equal("110", Text("Canvas/Win/Money"));

        // After a restart on the same folder, 500 + 110 = 610 gold and an open level 2 prove that
        // both were saved.
        Start();
        Assert.Equal(610, PlayerData.Gold);
        Open("Story");
        Assert.True(Get<Button>("Canvas/Levels/Level2").interactable);
    }

    [Fact]
    public void NextGivesTheNextStoryCarItsOwnUpgrades()
    {
        Open("Story", 1);
        // The engine upgrade goes to car 1; Next then loads level 2 with Car2.
        Run("click Canvas/Garage/Upgrade", "click Canvas/Upgrades/Engine", "click Canvas/Upgrades/Go",
            "enter Finish(Clone)", "click Canvas/Win/Next");
        Assert.True(Active("Car2"));
        // Engine level 1 of car2 adds 5% of its base torque 1200, and its low gear doubles that.
        Assert.Equal(2520f, Get<RCCCarControllerV2>("Car2").engineTorque);
    }

    // The last level hides Next; the game's NextLevel goes back to the menu after it.
    [Fact]
    public void LastLevelLeadsBackToTheMenu()
    {
        PlayDebug(40);
        Run("enter Finish(Clone)");
        // The win on level 40 hides Next, so the test calls NextLevel directly.
        Assert.False(Active("Canvas/Win/Next"));
        Get<GameManager>("GameManager").NextLevel();
        Assert.Contains(Menu, Run("wait 0.1", "show"));
        // The saved level stays at 40 and does not move on to 41.
        Assert.Equal(40, PlayerData.missionLevel);
    }

    [Theory]
    [InlineData(4, false)]
    [InlineData(5, true)]
    [InlineData(7, true)]
    [InlineData(9, true)]
    [InlineData(10, false)]
    public void RatingPromptOnlyAfterLevels5To9Odd(int level, bool asked)
    {
        PlayDebug(level);
        Run("enter Finish(Clone)");
        // The prompt is found only in the captured console log.
        Assert.Equal(asked, log.ToString().Contains("Rate us:"));
    }

    [Theory]
    [InlineData("Next", 1, "Level 2:")]
    [InlineData("Restart", 3, "Level 3:")]
    [InlineData("Menu", 3, null)]
    public void WinButtonsGoOnRestartOrLeave(string button, int level, string mission)
    {
        PlayDebug(level);
        Run("enter Finish(Clone)", "click Canvas/Win/" + button);
        // Next moves from level 1 to 2, Restart reloads level 3 with its own mission text, and
        // Menu loads the menu, whose show output holds the Story button.
        if (mission == null)
            Assert.Contains(Menu, Run("show"));
        else
            Assert.StartsWith(mission, Text("Canvas/MissionMessage/Text"));
    }

    [Theory]
    [InlineData("enter Zones/Water", "The truck sank.")]
    [InlineData("enter Zones/Cliff", "You crashed the truck.")]
    [InlineData("hit LogOnRopes/Log 5 Terrain", "You lost the cargo.")]
    public void LoseEndsTheLevelWithItsText(string command, string text)
    {
        Play("Story", 1);
        // Water, the cliff and the log touching the terrain each end level 1 with their own text,
        // hide the in-game GUI and play the fail sound.
        Run(command);
        Assert.True(Active("Canvas/Lose"));
        Assert.Equal(text, Text("Canvas/Lose/Info"));
        Assert.False(Active("Canvas/GUI"));
        Assert.Contains("AudioSource plays fail", log.ToString());
    }

    // The third loss in a row shows its message and starts the count again; the reset button
    // starts it again too.
    [Theory]
    [InlineData(3, 0, true)]
    [InlineData(6, 0, true)]
    [InlineData(3, 2, false)]
    public void ThirdLossShowsItsMessageAndResetsTheCount(int losses, int resetAfter, bool message)
    {
        Play("Story", 1);
        // Every loss but the last is followed by Close and Restart. With 6 losses the count
        // reaches three at losses 3 and 6, so the message is up at the end. With a reset after
        // loss 2, loss 3 is only the first of a new run.
        for (int i = 1; i <= losses; i++)
        {
            Run("enter Zones/Water");
            if (i < losses)
                Run("click Canvas/Message/Panel/Close", "click Canvas/Lose/Restart");
            if (i == resetAfter)
                Run("click Canvas/GUI/ResetLoses");
        }
        Assert.Equal(message, Active("Canvas/Message/Panel"));
        if (message)
            Assert.Equal("Three losses in a row. Take a breath and try again!", Text("Canvas/Message/Panel/Text"));
    }

    [Fact]
    public void LoseTextForAMissingTypeIsEmptyAndLogged()
    {
        Play("Story", 1);
        // A lose type with no entry in the text list gives an empty text and an error in the log.
        Assert.Equal("", Get<TextManager>("TextManager").GetLoseTextByType((LoseType)99));
        Assert.Contains("Error: GetLoseTextByType cant find -99- in loseInfos", log.ToString());
    }

    // Level 2 has the mission timer after a 3 s countdown, level 8 the story timer.
    [Theory]
    [InlineData(2, "Canvas/GUI/TimerPanel/Text", "01:00", "00:59")]
    [InlineData(8, "Canvas/GUI/StoryTimerPanel/Text", "01:29", "01:26")]
    public void TimerCountsDownAndLosesAtZero(int level, string timer, string early, string later)
    {
        PlayDebug(level);
        // The texts fit whole seconds rounded up. Level 2 holds 60 s through its 3 s countdown, so
        // at 4.5 s 58.5 s are left, shown as 00:59. Level 8 runs 90 s from the start, so 88.5 s
        // and 85.5 s show 01:29 and 01:26.
        Run("wait 1.5");
        Assert.Equal(early, Text(timer));
        Run("wait 3");
        Assert.Equal(later, Text(timer));
        Assert.False(Active("Canvas/Lose"));
        // 90 more seconds use up either timer; it stops at 00:00 and the level is lost with the
        // time-up text.
        Run("wait 90");
        Assert.Equal("00:00", Text(timer));
        Assert.True(Active("Canvas/Lose"));
        Assert.Equal("Time is up.", Text("Canvas/Lose/Info"));
    }

    // After the countdown, the win; opening and closing the map lets time run again.
    [Theory]
    [InlineData(2, "Timer")]
    [InlineData(8, "StoryTimer")]
    public void TimerRunningOutAfterTheWinDoesNotLose(int level, string timer)
    {
        PlayDebug(level);
        // 96 s outlast both the 60 s and the 90 s timer, so a loss would show if the win had not
        // stopped them.
        Run("wait 3.5", "enter Finish(Clone)", "key M", "key M", "wait 96");
        Assert.False(Active(timer));
        Assert.False(Active("Canvas/Lose"));
        Assert.True(Active("Canvas/Win"));
    }

    // A later mission in the same scene: its timer loses despite the earlier win, and a mission
    // without a timer turns a running one off.
    [Fact]
    public void LaterMissionResetsTheTimer()
    {
        PlayDebug(2);
        Run("wait 3.5", "enter Finish(Clone)");
        // SetMission and Play start a second mission in the same scene, and its 60 s timer runs
        // out within 61 s even though the first mission was won.
        Get<TaskController>("TaskController").SetMission(2);
        GameManager.instance.Play();
        Run("wait 61");
        Assert.True(Active("Canvas/Lose"));
        // After 4.5 s level 2's timer is running; mission 1 has none, so switching to it hides the
        // panel and 60 s bring no loss.
        PlayDebug(2);
        Run("wait 4.5");
        Get<TaskController>("TaskController").SetMission(1);
        Run("wait 60");
        Assert.False(Active("Canvas/GUI/TimerPanel") || Active("Canvas/Lose"));
    }

    [Fact]
    public void DelicateCargoCountsHitsDownAndBreaks()
    {
        // Level 3's delicate cargo starts at 3 points; each hit at 10 takes one, a hit shows a
        // "Damaged" message, and the third hit breaks the cargo.
        PlayDebug(3);
        Assert.Equal("3/3", Text("Canvas/GUI/Durability"));
        string screen = Run("hit Car3 10", "show");
        Assert.Equal("2/3", Text("Canvas/GUI/Durability"));
        Assert.Contains(": \"Damaged\"", screen);
        Assert.False(Active("Canvas/Lose"));

        Run("hit Car3 10", "hit Car3 10");
        Assert.Equal("0/3", Text("Canvas/GUI/Durability"));
        Assert.True(Active("Canvas/Lose"));
        Assert.Equal("The cargo is broken.", Text("Canvas/Lose/Info"));
    }

    [Theory]
    [InlineData("4.9", "3/3")]
    [InlineData("5", "2/3")]
    public void OnlyHitsAtTheMinimumForceCount(string speed, string durability)
    {
        PlayDebug(3);
        // 4.9 stays under the threshold and leaves 3/3, while 5 counts, so a hit at exactly the
        // minimum force takes a point.
        Run("hit Car3 " + speed);
        Assert.Equal(durability, Text("Canvas/GUI/Durability"));
    }
}
