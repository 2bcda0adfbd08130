/*
 * Drives the game scene through GameTest's scripted commands (click, enter, exit, hit, wait, key,
 * menu, event, inspect) and checks object state, UI text and saved player data. Each test starts a
 * level with Play, PlayDebug or PlayCareer, issues commands through Run, then reads the scene with
 * Get, Active and Text. Run returns a string: some tests compare it with "" or a "Not clickable"
 * prefix to learn whether a command was accepted, and others search an inspect or show listing.
 * Several tests call Start and play again to check what carried over, and a few call public
 * methods or set fields directly to reach states the commands cannot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Animals;
using EditorRaycaster;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene's controls, towing, double reward, map, zones, effects and editor tools, and the
/// public calls that nothing in the game calls.
/// </summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Reads the car controller from a car object found by path; the driving tests then compare its
    /// fields before and after dashboard clicks.
    /// </summary>
    static RCCCarControllerV2 Rcc(string car)
    {
        return Get<RCCCarControllerV2>(car);
    }

    [Fact]
    public void DrivingControlsAnswerTheDashboard()
    {
        // All five clicks run first and the asserts then check each effect at once: LowOff swaps
        // to LowOn, Gear selects reverse and moves the scrollbar to 1, Camera swaps to the orbit
        // camera, and Pause freezes time.
        PlayDebug(5);
        Run("click Canvas/CarGUI/LowOff", "click Canvas/CarGUI/DiffOff", "click Canvas/CarGUI/Gear",
            "click Canvas/CarGUI/Camera", "click Canvas/Common/Pause");
        Assert.True(Active("Canvas/CarGUI/LowOn") && !Active("Canvas/CarGUI/LowOff"));
        Assert.True(Active("Canvas/CarGUI/DiffOn") && !Active("Canvas/CarGUI/DiffOff"));
        Assert.True(Rcc("Car5").reverseGear && Get<Scrollbar>("Canvas/CarGUI/GearScroll").value == 1);
        Assert.True(Get<RCCCameraOrbit>("OrbitCamera").enabled && !Get<RCCCarCamera>("MainCamera").enabled);
        Assert.True(Active("Canvas/PausePanel") && Time.timeScale == 0);
        Run("click Canvas/PausePanel/Play");
        Assert.True(!Active("Canvas/PausePanel") && Time.timeScale == 1);
        // Debug level 5 opens without the tutorial panel.
        Assert.False(Active("Canvas/Tutorial"));
    }

    [Fact]
    public void TutorialShowsOnLevelOneUntilDoneIsSaved()
    {
        Play("Story", 1);
        // An empty result from Run means the Done click was accepted.
        Assert.Equal("", Run("click Canvas/Tutorial/Done"));
        Assert.False(Active("Canvas/Tutorial"));
        // After the restart, story level 1 opens without the tutorial, so the Done click was kept.
        Start();
        Play("Story", 1);
        Assert.False(Active("Canvas/Tutorial"));
    }

    [Fact]
    public void LowGearAndDiffLockToggleBackAndStayOnForSmallCars()
    {
        PlayDebug(5);
        var car = Rcc("Car5");
        float torque = car.engineTorque;
        Run("click Canvas/CarGUI/LowOff");
        // Low gear doubles the torque read before the click, for example 100 to 200, caps max
        // speed at 60 and turns automatic gearing off; LowOn restores the stored torque and a max
        // speed of 120.
        Assert.True(car.engineTorque == 2 * torque && car.maxspeed == 60 && !car.automaticGear);
        Run("click Canvas/CarGUI/LowOn", "click Canvas/CarGUI/DiffOff");
        Assert.True(car.engineTorque == torque && car.maxspeed == 120 && Active("Canvas/CarGUI/LowOff"));
        Assert.True(car.difflock && !car.automaticGear);
        Run("click Canvas/CarGUI/DiffOn");
        // Automatic gearing returns here because low gear was already switched back off; the Diff
        // buttons swap visibility like the Low buttons.
        Assert.True(!car.difflock && car.automaticGear && Active("Canvas/CarGUI/DiffOff"));
        Start();
        Play("Story", 1);
        // Car1 on story level 1 starts with diff lock on and max speed 60, and the show listing
        // has no Low or Diff buttons, so the driver cannot turn them off.
        Assert.True(Rcc("Car1").difflock && Rcc("Car1").maxspeed == 60);
        Assert.DoesNotMatch("CarGUI/(Low|Diff)", Run("show"));
    }

    [Fact]
    public void GearSwitchesOnlyBelowGearTwo()
    {
        PlayDebug(5);
        var car = Rcc("Car5");
        Run("click Canvas/CarGUI/Gear");
        // The first Gear click selects reverse at gear 0 with automatic gearing off; the second
        // returns to drive with automatic gearing on.
        Assert.True(car.reverseGear && !car.automaticGear && car.currentGear == 0);
        Run("click Canvas/CarGUI/Gear");
        Assert.True(!car.reverseGear && car.automaticGear);
        // The car's own gearbox has shifted up while driving.
        car.currentGear = 2;
        // At gear 2 the click changes nothing: reverse stays off and the scrollbar stays at 0.
        Run("click Canvas/CarGUI/Gear");
        Assert.False(car.reverseGear);
        Assert.Equal(0f, Get<Scrollbar>("Canvas/CarGUI/GearScroll").value);
    }

    [Fact]
    public void SteeringTypesApplyAndAreSaved()
    {
        Play("Story", 1);
        var car = Rcc("Car1");
        // Steering2 selects the accelerometer, Steering3 turns off both the wheel and the
        // accelerometer, and Steering1 selects the wheel.
        Run("click Canvas/Common/Steering2");
        Assert.True(!car.steeringWheelControl && car.useAccelerometerForSteer);
        Run("click Canvas/Common/Steering3");
        Assert.True(!car.steeringWheelControl && !car.useAccelerometerForSteer);
        Run("click Canvas/Common/Steering1");
        Assert.True(car.steeringWheelControl && !car.useAccelerometerForSteer);
        // After the restart Car1 starts with the wheel, the last steering chosen.
        Start();
        Play("Story", 1);
        Assert.True(Rcc("Car1").steeringWheelControl);
    }

    [Fact]
    public void TowTruckHitchesUnhitchesAndPaysForCrashes()
    {
        // On debug level 6 the tow truck Car7 hitches only after Tow is pressed and the evacuee
        // touches both tips.
        PlayDebug(6);
        Run("click Canvas/CarGUI/Tow", "enter Car7/TipLeft Evacuee", "enter Car7/TipRight Evacuee",
            "click Canvas/CarGUI/Attach", "wait 0.1");
        Assert.Equal("Evacuee", Get<ConfigurableJoint>("Car7/Hand").connectedBody.name);
        Assert.Equal("DETACH", Text("Canvas/CarGUI/Attach/Text"));
        // A hitch changes the button to DETACH, shows the drop zone and moves the task controller
        // to (400, 0, 300).
        Assert.True(Active("TowDrop") && Get<TaskController>("TaskController").transform.position == new Vector3(400, 0, 300));
        // A second Tow click removes the joint from the hand.
        Run("click Canvas/CarGUI/Tow", "wait 0.1");
        Assert.Null(Get<ConfigurableJoint>("Car7/Hand"));
        // The wait lets the start of the level pass before the crash; a hit of strength 10 then
        // costs 30 seconds, shown by the popup and a timer of 01:28.
        Run("wait 4", "hit Car7 10", "wait 1");
        Assert.Equal("-30 sec", Get<TextMesh>("Pool/Popup/Item1").text);
        Assert.Equal("01:28", Text("Canvas/GUI/TimerPanel/Text"));
    }

    [Fact]
    public void HitchNeedsBothTipsOnOneCarAndWaitsOutTheCooldown()
    {
        PlayDebug(6);
        Run("click Canvas/CarGUI/Tow", "enter Car7/TipLeft Evacuee", "wait 0.1");
        // One tip alone leaves Attach refused, and Run reports that with its "Not clickable"
        // prefix.
        Assert.StartsWith("Not clickable", Run("click Canvas/CarGUI/Attach"));
        Run("enter Car7/TipRight Evacuee", "exit Car7/TipLeft Evacuee", "wait 0.1");
        // The right tip alone, after the left one exits, is refused in the same way.
        Assert.StartsWith("Not clickable", Run("click Canvas/CarGUI/Attach"));
        Run("enter Car7/TipLeft Evacuee", "click Canvas/CarGUI/Attach", "wait 0.1");
        Assert.NotNull(Get<ConfigurableJoint>("Car7/Hand"));
        // The joint is gone 1.5 s after this sequence, while an Attach 3.5 s after it hitches
        // again.
        Run("click Canvas/CarGUI/Tow", "click Canvas/CarGUI/Tow", "click Canvas/CarGUI/Attach", "wait 1.5");
        Assert.Null(Get<ConfigurableJoint>("Car7/Hand"));
        Run("wait 2", "click Canvas/CarGUI/Attach", "wait 0.1");
        Assert.NotNull(Get<ConfigurableJoint>("Car7/Hand"));
    }

    [Fact]
    public void CrashPenaltyNeedsSevenComesOncePerFiveSecondsAndStopsAtZero()
    {
        PlayDebug(6);
        // A hit of strength 6 shows no popup.
        Run("wait 4", "hit Car7 6");
        Assert.False(Active("Pool/Popup/Item1"));
        // Two hits of 10 in a row take one penalty: the timer reads 01:28, as after a single hit.
        Run("hit Car7 10", "hit Car7 10", "wait 1");
        Assert.Equal("01:28", Text("Canvas/GUI/TimerPanel/Text"));
        // About 8 s are left: the penalty takes them to 0, then the debug button adds 30.
        Run("wait 80", "hit Car7 10", "click Canvas/GUI/AddSec", "wait 1");
        // The timer gets 0 + 30 = 30 seconds from the debug button, and the following second takes
        // it to 00:29.
        Assert.Equal("00:29", Text("Canvas/GUI/TimerPanel/Text"));
    }

    [Fact]
    public void DoubleRewardPaysTheRewardAgain()
    {
        Play("Story", 1);
        // Resetting first gives the DoScale and StopScale run a known start; 0.2 s after StopScale
        // the button is back at scale one.
        Get<ScaleObject>("Canvas/Win/Double").ResetScale();
        Run("menu Canvas/Win/Double DoScale", "wait 0.2", "menu Canvas/Win/Double StopScale", "wait 0.2");
        Assert.Equal(Vector3.one, GameHost.Find("Canvas/Win/Double").transform.localScale);
        Run("enter Finish(Clone)", "wait 2", "click Canvas/Win/Double");
        // After finishing level 1 and doubling, the win panel shows 220, and the button can no
        // longer be pressed.
        Assert.Equal("220", Text("Canvas/Win/Money"));
        Assert.False(Get<Button>("Canvas/Win/Double").interactable);
        Run("wait 0.3");
        // The scaling ends with the press and leaves the button at scale one.
        Assert.False(Get<ScaleObject>("Canvas/Win/Double").isScaling);
        Assert.Equal(Vector3.one, GameHost.Find("Canvas/Win/Double").transform.localScale);
        Start();
        // The doubled reward was saved: after the restart the player's gold is 720.
        Assert.Equal(720, PlayerData.Gold);
    }

    [Fact]
    public void MapKeyOpensTheMapWithMarksAndClosesIt()
    {
        Play("Story", 1);
        Run("key M");
        // M opens the map panel, stops time and enables the map camera; the player mark sits at
        // (-150, -100) and the target mark at (50, 100) in panel coordinates.
        Assert.True(Active("Canvas/Map/Panel") && Time.timeScale == 0 && Get<Camera>("MapCamera").enabled);
        Assert.Equal("(-150.00, -100.00)", Get<RectTransform>("Canvas/Map/Panel/PlayerMark").anchoredPosition.ToString());
        Assert.Equal("(50.00, 100.00)", Get<RectTransform>("Canvas/Map/Panel/TargetMark").anchoredPosition.ToString());
        // A second M closes the panel and sets the time scale back to 1.
        Run("key M");
        Assert.True(!Active("Canvas/Map/Panel") && Time.timeScale == 1);
    }

    [Fact]
    public void ZonesAnswerThePlayersCar()
    {
        Play("Story", 1);
        var gm = Get<GameManager>("GameManager");
        // Entering either the dirt or the snow zone sets inDirt, and leaving it clears it.
        foreach (var zone in new[] { "Zones/DirtZone", "Zones/SnowZone" })
        {
            Run("enter " + zone);
            Assert.True(gm.inDirt);
            Run("exit " + zone);
            Assert.False(gm.inDirt);
        }
        // The dirt zone's stay sets inDirt again after the snow zone's exit clears it.
        Run("enter Zones/DirtZone", "enter Zones/SnowZone", "exit Zones/SnowZone");
        Assert.True(gm.inDirt);
        // After the dirt zone is left and 0.1 s has passed, inDirt is cleared.
        Run("exit Zones/DirtZone", "wait 0.1");
        Assert.False(gm.inDirt);
        Run("enter Zones/Gate");
        // The gate zone sets the door animator's Open parameter; leaving the gate and reaching the
        // finish sets it back to false.
        Assert.Contains("parameters={Open=True}", Run("inspect Zones/Gate/GateDoor"));
        Run("exit Zones/Gate", "enter Finish(Clone)");
        Assert.Contains("parameters={Open=False}", Run("inspect Zones/Gate/GateDoor"));
        // The finish hides its mesh while the car is inside and shows it again on exit.
        Assert.False(Get<MeshRenderer>("Finish(Clone)").enabled);
        Run("exit Finish(Clone)");
        Assert.True(Get<MeshRenderer>("Finish(Clone)").enabled);
    }

    [Fact]
    public void LevelStartSwitchesObjectsCameraAndTaskGiver()
    {
        Play("Story", 1);
        // Story level 1 shows the story sign and keeps the career sign and the task giver hidden;
        // debug level 2 shows the task giver.
        Assert.True(Active("LevelObjects/StorySign") && !Active("LevelObjects/CareerSign"));
        Assert.False(Active("Zones/TaskGiver"));
        PlayDebug(2);
        Assert.True(Active("Zones/TaskGiver"));
        PlayDebug(6);
        // Debug level 6 sets the main camera's distance to 25 and height to 13.
        Assert.Equal(25f, Get<RCCCarCamera>("MainCamera").distance);
        Assert.Equal(13f, Get<RCCCarCamera>("MainCamera").height);
        // The hand's animation event plays the hydraulic clip on the looping clip source.
        Run("event Car7/Hand PlayTowSound");
        Assert.Contains("AudioSource plays hydraulic", log.ToString());
        Assert.True(Get<AudioManager>("AudioManager").clipSource.loop);
        PlayCareer(1);
        // Career level 1 shows the career sign and hides both the story sign and the billboard.
        Assert.True(Active("LevelObjects/CareerSign") && !Active("LevelObjects/StorySign") && !Active("LevelObjects/Billboard"));
    }

    [Fact]
    public void EffectsRunOnTheirOwn()
    {
        Play("Story", 1);
        var water = Get<MeshRenderer>("Zones/Water").sharedMaterial;
        // The container holds three trees; Tree 1 has a spawned log and its pine's collider turned
        // off.
        Assert.EndsWith("children: Tree 0, Tree 1, Tree 2", Run("inspect TreesContainer").TrimEnd());
        Assert.NotNull(GameHost.Find("TreesContainer/Tree 1/TreeLog(Clone)"));
        Assert.False(Get<BoxCollider>("TreesContainer/Tree 1/Pine (1)").enabled);
        // The wave offset is read now so that its x can be compared 3 s later.
        Vector4 wave = water.GetVector("_WaveOffset");
        Assert.True(Get<LineRenderer>("LogOnRopes/Rope").enabled);
        // Putting the log into the dirt zone turns its rope line off.
        Run("enter Zones/DirtZone LogOnRopes/Log", "wait 3");
        Assert.False(Get<LineRenderer>("LogOnRopes/Rope").enabled);
        Assert.NotEqual(wave.x, water.GetVector("_WaveOffset").x);
        Assert.False(Active("Effects/Smoke"));
        // Neither smoke nor sparks are running at the start.
        Assert.DoesNotContain("Sparks", Run("inspect Effects"));
        // The dampers check every second physics step; these jumps land before a check.
        Run("hit Evacuee 10", "wait 0.2", "hit Trailer 10", "wait 0.2");
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Trailer").velocity);
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Evacuee").velocity);
        // A trailer turns while its car drives forward, here along x.
        var trailer = Get<KostilBody>("Evacuee");
        // These fields put the evacuee into trailer mode behind Car1, facing and moving along x.
        trailer.isTrailer = true;
        trailer.carRigidbody = Get<Rigidbody>("Car1");
        trailer.carRigidbody.transform.rotation = Quaternion.Euler(0, 90, 0);
        trailer.carRigidbody.velocity = new Vector3(10, 0, 0);
        Run("wait 0.1");
        // With the car moving, the trailer's rotation is no longer frozen.
        Assert.False(trailer.GetComponent<Rigidbody>().freezeRotation);
    }

    // The damper's own example: with 10 stored, a jump of 0.7 gives 9 and one of 1.2 or more 8.1.
    // The first jump lands between the damper's reading and its check, and is stored.
    [Theory]
    [InlineData("0.7", -9f)]
    [InlineData("1.2", -8.1f)]
    public void DamperScalesTheStoredVelocityByTheJump(string jump, float velocity)
    {
        // The 0.25 s wait places the second hit after the first is stored; z ends negative, so the
        // stored velocity comes back reversed: 10 × 0.9 gives -9, and 10 × 0.81 gives -8.1,
        // checked to three decimal places.
        Play("Story", 1);
        Run("wait 0.1", "hit Trailer 10", "wait 0.25", "hit Trailer " + jump, "wait 0.2");
        Assert.Equal(velocity, Get<Rigidbody>("Trailer").velocity.z, 3);
    }

    [Fact]
    public void PopupPoolPopsGrowsAndTakesPopupsBack()
    {
        // On debug level 3, two hits take Car3's durability to 1/3; the first popup uses Item1 and
        // the second, with Item1 busy, clones the template with the text Damaged.
        PlayDebug(3);
        Run("hit Car3 10");
        float y = GameHost.Find("Pool/Popup/Item1").transform.position.y;
        Run("hit Car3 10", "wait 1.5");
        Assert.Equal("1/3", Text("Canvas/GUI/Durability"));
        Assert.Equal("Damaged", Get<TextMesh>("Pool/Popup/Template(Clone)").text);
        Assert.False(Active("Pool/Popup/Template"));
        // After 1.5 s the popup has risen by more than one unit and is partly faded.
        Assert.True(GameHost.Find("Pool/Popup/Item1").transform.position.y > y + 1);
        Assert.InRange(Get<TextMesh>("Pool/Popup/Item1").color.a, 0.01f, 0.99f);
        Run("wait 1");
        // By 2.5 s both popups are hidden; the next hit reuses Item1, and the child list shows no
        // new clone.
        Assert.False(Active("Pool/Popup/Item1") || Active("Pool/Popup/Template(Clone)"));
        Run("hit Car3 10");
        Assert.True(Active("Pool/Popup/Item1"));
        Assert.EndsWith("children: Template, Item1, Template(Clone)", Run("inspect Pool/Popup").TrimEnd());
    }

    [Fact]
    public void EditorMenusRearrangeChildrenAndComponents()
    {
        Play("Story", 1);
        // Sorting groups props by name under SortedObjects, for example a Rock group whose second
        // child is a Rock.
        Run("menu Props Sort objects by name put in groups");
        Assert.Equal("Rock", GameHost.Find("Props/SortedObjects/Rock").transform.GetChild(1).name);
        Assert.NotNull(GameHost.Find("Props/SortedObjects/Bush/Bush"));
        // Sorting the path removes the DrawWp from [1] and numbers the waypoints 0 and 1.
        Run("menu Map/Paths/P01 Sort and add checkpoints in childes");
        Assert.Null(Get<DrawWp>("Map/Paths/P01/[1]"));
        Assert.Equal(new[] { 0, 1 }, Get<Path>("Map/Paths/P01").waypoints.Select(w => w.id));
        Run("menu Map/Paths/P01 Rename and Remove trash from checkpoints");
        // After renaming, [2] sits at x 66.67, checked to two decimal places; reversing gives it
        // id 2 and moves that position to [1].
        Assert.Equal(66.67f, GameHost.Find("Map/Paths/P01/[2]").transform.position.x, 2);
        Run("menu Map/Paths/P01 Reverse childes");
        Assert.Equal(2, Get<WayPoint>("Map/Paths/P01/[2]").id);
        Assert.Equal(66.67f, GameHost.Find("Map/Paths/P01/[1]").transform.position.x, 2);
        // Clear strips ParkedCar down to one component and removes its Smoke child,
        // SetSizeBySettings sets key K0's radius to 25, and Get Name sets the panel's Name to "Map
        // [ ] ".
        Run("menu Parked Clear", "menu Map SetSizeBySettings", "menu Canvas/Map Get Name");
        Assert.Single(GameHost.Find("Parked/ParkedCar").GetComponents<Component>());
        Assert.Null(Get<ParticleSystem>("Parked/ParkedCar/Smoke"));
        Assert.Equal(25f, Get<SphereCollider>("Map/Keys/K0").radius);
        Assert.Contains("Name=\"Map [ ] \"", Run("inspect Canvas/Map"));
    }

    [Fact]
    public void EditorMenusFindPointsAndPaths()
    {
        Play("Story", 1);
        var nav = Get<NavigationController>("MainController/NavigationController");
        Run("menu Map Find points with out path", "menu MainController/NavigationController Find Path");
        // The point check logs K5 as the sixth correct entry and finds no point without a path.
        Assert.Contains("6) K5 is correct!!!", log.ToString());
        Assert.DoesNotContain("not have path", log.ToString());
        // Find Path gives a short path K0 K1 K2 K3 and a ten-point long path from K0 to K3, and
        // leaves K3 active.
        Assert.Equal("K0 K1 K2 K3", string.Join(" ", nav.shortPath.Select(p => p.gameObject.name)));
        Assert.Equal(10, nav.longPath.Count);
        Assert.True(nav.longPath[0].name == "K0" && nav.longPath[9].name == "K3" && Active("Map/Keys/K3"));
        // With a P01 waypoint as the end point, Run returns "" and the controller logs that no
        // route can be built.
        nav.b = Get<WayPoint>("Map/Paths/P01/[0]");
        Assert.Equal("", Run("menu MainController/NavigationController Find Path"));
        Assert.Contains("построить невозможно", log.ToString());
    }

    [Fact]
    public void EditorMenusResetActivateAndClearPaths()
    {
        Play("Story", 1);
        Run("menu MainController/NavigationController ActivateAll", "menu MainController/NavigationController Reset weight",
            "menu Map/Paths/P01 ClearData");
        var path = Get<Path>("Map/Paths/P01");
        // ClearData empties P01's waypoints, start key point and children, while ActivateAll
        // leaves points on the other paths active.
        Assert.True(path.waypoints.Count == 0 && path.startKeyPoint == null && path.transform.childCount == 0);
        Assert.True(Active("Map/Paths/P12/[0]") && Active("Map/Paths/P23/[1]"));
        // Reset weight sets every key point's weight to 0, and all six keys K0 to K5 are active.
        Assert.All(Get<PathsMap>("Map").keyPoints, k => Assert.Equal(0f, k.weight));
        Assert.True(Enumerable.Range(0, 6).All(i => Active("Map/Keys/K" + i)));
    }

    [Fact]
    public void EditorMenusRenameButtonsAndLoadTheHighestLevel()
    {
        // Renaming works before any level is played and numbers the steering buttons, as in
        // Steering [3].
        Run("menu Canvas/Garage/Steering Rename buttons");
        Assert.NotNull(GameHost.Find("Canvas/Garage/Steering/Steering [3]"));
        Play("Story", 1);
        // After finishing level 1, LoadHigest starts level 2, shown by the mission message and by
        // missionLevel.
        Run("enter Finish(Clone)", "menu GameManager LoadHigest");
        Assert.StartsWith("Level 2:", Text("Canvas/MissionMessage/Text"));
        Assert.Equal(2, PlayerData.missionLevel);
    }

    [Fact]
    public void NavigationArrowStartsAndStops()
    {
        PlayDebug(7);
        var arrow = Get<NavigationArrow>("MainController/Arrow");
        // Aimed at K5 from debug level 7, the arrow turns to (335, 50.19, 0) after 0.1 s; OffArrow
        // hides it and clears its target.
        arrow.StartArrow(GameHost.Find("Map/Keys/K5").transform);
        Run("wait 0.1");
        Assert.True(Active("MainController/Arrow"));
        Assert.Equal("(335.00, 50.19, 0.00)", arrow.transform.eulerAngles.ToString());
        arrow.OffArrow();
        Assert.True(!Active("MainController/Arrow") && arrow.targetPos == null);
    }

    [Fact]
    public void TaskGiverTellsItsListenersWhenNotBlocked()
    {
        // Career level 1 is started after a Right click in the garage.
        PlayCareer(1, "click Canvas/Garage/Right");
        var giver = Get<TaskGiver>("Zones/TaskGiver");
        var heard = new List<TaskGiver>();
        giver.TaskCanBeStarted += heard.Add;
        // The player's entry raises the event once, and the evacuee's entry adds none.
        Run("enter Zones/TaskGiver", "enter Zones/TaskGiver Evacuee");
        Assert.Equal(new[] { giver }, heard);
        // With BlockMission set and the task reset, a new entry raises nothing.
        giver.BlockMission = true;
        giver.ResetTask();
        Run("enter Zones/TaskGiver");
        Assert.Single(heard);
        // 300 s later, with BlockMission still set, an entry raises the event a second time.
        Run("wait 300", "enter Zones/TaskGiver");
        Assert.Equal(2, heard.Count);
    }

    [Fact]
    public void MultiKeyDictionaryGrowsOnReadOnly()
    {
        var dictionary = new MultiKeyDictionary<string, int, bool>();
        // ContainsKey adds no entry, but reading an outer key through the indexer does: after
        // reading "a" and "b", Count is 2 and "b" holds an empty inner dictionary.
        Assert.False(dictionary.ContainsKey("a", 1));
        Assert.Empty(dictionary);
        dictionary["a"][1] = true;
        Assert.True(dictionary.ContainsKey("a", 1) && !dictionary.ContainsKey("a", 2));
        Assert.Empty(dictionary["b"]);
        Assert.Equal(2, dictionary.Count);
    }

    [Fact]
    public void PathQueriesMeasureAndFindPaths()
    {
        Play("Story", 1);
        var nav = Get<NavigationController>("MainController/NavigationController");
        var keys = Get<PathsMap>("Map").keyPoints;
        // The first four key points measure 400 in total, checked to three decimal places.
        Assert.Equal(400f, nav.GetDistanceBeatweanAllPoints(keys.Take(4).Cast<WayPoint>().ToList()), 3);
        // Three paths contain key point 1, and the P12 lookup works with its two points given in
        // reverse order.
        Assert.Equal("P01 P12 P14", string.Join(" ", nav.FindPathsWithPoint(keys[1]).Select(p => p.name)));
        Assert.Equal("P12", nav.FindPathWithPointsP(keys[2], keys[1]).name);
        // Key points 0 and 3 share no single path, and a null point finds nothing; P01 measures
        // 100.
        Assert.Null(nav.FindPathWithPointsP(keys[0], keys[3]));
        Assert.Null(nav.FindPathWithPointsP(null, keys[1]));
        Assert.Equal(100f, Get<Path>("Map/Paths/P01").GetPathLenght(), 3);
    }
}
