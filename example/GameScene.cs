/*
 * Builds the "game" scene from scratch whenever the BuildScene callback set up in GameHost.Start
 * is asked for "game". It creates GameManager first and then every object its fields and the other
 * scripts point at: cameras, audio, the canvas panels and buttons, the popup pool, a six-point
 * waypoint graph, delivery points, the seven cars, zones, props and effects. Objects are made
 * through helpers imported from Kit, and some private fields are filled with Set by their name as
 * a string. Last, one story task and one career task are made for each level, and their finish
 * points come from the graph and the deliveries.
 */
using System.Collections.Generic;
using System.Linq;
using Animals;
using DG.Tweening;
using DigitalRuby.RainMaker;
using EditorRaycaster;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using static Kit;

/// <summary>
/// Builds the "game" scene: GameManager with everything its fields name, the tasks of all 40 levels
/// over a small waypoint graph, the seven cars, the GUI and one of each component a level uses.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Key points K0 to K5, one per entry; an entry's index is also its number in the K name and in
    /// Edges and Routes.
    /// </summary>
    static readonly Vector3[] KeyPositions =
    {
        new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(200, 0, 0),
        new Vector3(200, 0, 200), new Vector3(150, 0, 100), new Vector3(300, 0, 250)
    };
    // K4 is a dead end beside the way from K1 to K3.
    static readonly int[,] Edges = { { 0, 1 }, { 1, 2 }, { 1, 4 }, { 2, 3 }, { 3, 5 } };
    /// <summary>
    /// Each row is a start key and a finish key. A level uses row (level - 1) % 4, so level 1
    /// drives K0 to K3, level 2 K5 to K0, level 3 K3 to K5, level 4 K2 to K0, and level 5 starts
    /// again at K0 to K3.
    /// </summary>
    static readonly int[,] Routes = { { 0, 3 }, { 5, 0 }, { 3, 5 }, { 2, 0 } };

    /// <summary>
    /// Steps that read an earlier result, such as the cars taking the gear scrollbar or the tow
    /// controller taking the timer, depend on the order below.
    /// </summary>
    public static void Build()
    {
        // The other scripts are wired to GameManager, so it is created before them.
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.MudAudioSource = gm.gameObject.AddComponent<AudioSource>();
        gm.SplashAudioSource = gm.gameObject.AddComponent<AudioSource>();
        // An empty array, so no respawn point exists in this scene.
        gm.resPoints = new Transform[0];

        var mainCamera = Obj("MainCamera", null, new Vector3(0, 10, -20));
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<RCCCarCamera>();
        // The orbit camera starts switched off.
        var orbit = Obj("OrbitCamera").AddComponent<RCCCameraOrbit>();
        orbit.enabled = false;
        // The map camera looks straight down from 300 units up; it gets its Camera component
        // later, when the map popup is built.
        var mapCamera = Obj("MapCamera", null, new Vector3(150, 300, 100));
        mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        var terrain = Obj("Terrain");
        terrain.AddComponent<BoxCollider>();

        var audio = Obj("AudioManager").AddComponent<AudioManager>();
        audio.soundSource = audio.gameObject.AddComponent<AudioSource>();
        audio.clipSource = audio.gameObject.AddComponent<AudioSource>();
        // Three empty clips, named only, so sounds can be picked by name without any audio data.
        audio.clips = new[] { "win", "fail", "hydraulic" }.Select(n => new AudioClip { name = n }).ToArray();

        // The GUI.
        var canvas = Obj("Canvas");
        gm.loading = Label("Loading", canvas, "LOADING...", false).gameObject;
        var common = Obj("Common", canvas, false);
        var carGui = Obj("CarGUI", canvas, false);
        var gui = Obj("GUI", canvas);
        gm.commonGUI = common;
        gm.commonCarGUI = carGui;
        gm.moneyText = Label("Money", common);
        var pausePanel = Obj("PausePanel", canvas, false);
        var missionOnPause = Label("Mission", pausePanel);
        // Pause and Play call GameManager and also show or hide the pause panel themselves.
        Btn("Pause", common, () => { gm.Pause(); pausePanel.SetActive(true); });
        Btn("Play", pausePanel, () => { gm.Play(); pausePanel.SetActive(false); });
        Btn("Restart", pausePanel, gm.Restart);
        Btn("Menu", pausePanel, gm.Menu);
        for (int i = 1; i <= 3; i++)
        {
            // A copy per pass is needed: a C# for loop shares one i across passes, so without it
            // all three lambdas would see 4 once the loop ends.
            int type = i;
            Btn("Steering" + i, common, () => gm.SetStereringType(type));
        }
        gm.DirtImage = Obj("Dirt", common).AddComponent<Image>();

        // Each pair of buttons calls the same GameManager method, so On and Off share one toggle.
        gm.lowOnButton = Btn("LowOn", carGui, gm.LowGear, false).gameObject;
        gm.lowOffButton = Btn("LowOff", carGui, gm.LowGear).gameObject;
        gm.diffLockOnButton = Btn("DiffOn", carGui, gm.DiffLock, false).gameObject;
        gm.diffLockOffButton = Btn("DiffOff", carGui, gm.DiffLock).gameObject;
        // Gear gets no listener here; it and GearScroll are handed to each car's TowGear further
        // down.
        var gear = Btn("Gear", carGui, null);
        var gearScroll = Obj("GearScroll", carGui).AddComponent<Scrollbar>();
        var cameraButton = Btn("Camera", carGui, null);
        cameraButton.onClick.AddListener(cameraButton.gameObject.AddComponent<CameraButton>().SwitchCameraMode);
        var attach = Btn("Attach", carGui, null);
        Label("Text", attach.gameObject, "ATTACH");
        var towButton = Btn("Tow", carGui, null);
        towButton.onClick.AddListener(towButton.gameObject.AddComponent<RCCUIDashboardButton>().OnClicked);
        gm.loggingTruckSwitchButton = Btn("LoggingSwitch", carGui, null);

        var timerPanel = Obj("TimerPanel", gui, false);
        // Timer is given an empty table of level times, while the story timer below has entries
        // for two levels.
        var timer = Obj("Timer").AddComponent<Timer>();
        timer.timerObj = timerPanel;
        timer.timerText = Label("Text", timerPanel);
        timer.timerActive = true;
        timer.levelTimeData = new MissionTimeData[0];
        var countdown = Obj("Countdown", timerPanel).AddComponent<ReversTimer>();
        countdown.timerText = Label("Text", countdown.gameObject, "", false);
        var storyPanel = Obj("StoryTimerPanel", gui, false);
        var storyTimer = Obj("StoryTimer").AddComponent<StoryTimer>();
        storyTimer.timerObj = storyPanel;
        storyTimer.timerText = Label("Text", storyPanel);
        // Story level 8 is given 90 and level 22 is given 120; any other level has no entry in
        // this table.
        storyTimer.levelTimeData = new[] { new MissionTimeData { level = 8, time = 90 }, new MissionTimeData { level = 22, time = 120 } };

        var damage = Obj("Damage").AddComponent<DamageController>();
        damage.damageObj = Obj("DamageWarning", gui, false);
        damage.damageText = Label("Durability", gui);
        gm.damageController = damage;

        var addSec = Btn("AddSec", gui, null);
        addSec.onClick.AddListener(addSec.gameObject.AddComponent<AddSecToTimer_ForDebug>().AddSec);
        var teleport = Btn("Teleport", gui, null);
        teleport.onClick.AddListener(teleport.gameObject.AddComponent<TeleportToFinish>().Teleport);
        // The debug lose button also carries HideDeadButton.
        Btn("LoseNow", gui, gm.LoseGame_ForDebug).gameObject.AddComponent<HideDeadButton>();
        var coords = Obj("Coords", gui).AddComponent<CurrentCoords>();
        coords.pos_text = Label("Text", coords.gameObject);
        var testUI = Obj("TestUI", gui).AddComponent<TestUI>();
        testUI.lvl = Label("Level", testUI.gameObject, "", false);
        testUI.regime = Label("Regime", testUI.gameObject, "", false);
        Btn("ResetLoses", gui, gm.ResetCountOfLoses);

        var missionMessage = Obj("MissionMessage", canvas, false);
        Label("Text", missionMessage);
        Btn("OK", missionMessage, () => missionMessage.SetActive(false));
        var textManager = Obj("TextManager").AddComponent<TextManager>();
        // TextManager's message object and lose texts are written through Set, with the field
        // named as a string.
        Set(textManager, "textObject", missionMessage);
        var loseTexts = new Dictionary<LoseType, string>
        {
            { LoseType.crush, "You crashed the truck." },
            { LoseType.outOfTime, "Time is up." },
            { LoseType.cargoCrush, "The cargo is broken." },
            { LoseType.drowned, "The truck sank." },
            { LoseType.lostCargo, "You lost the cargo." }
        };
        // Each dictionary pair becomes one LoseInfo with a single text, so the array holds five
        // entries, one per LoseType listed above.
        Set(textManager, "loseInfos", loseTexts.Select(pair =>
        {
            var info = new LoseInfo { loseType = pair.Key };
            Set(info, "texts", new[] { pair.Value });
            return info;
        }).ToArray());
        textManager.on3LoseText = "Three losses in a row. Take a breath and try again!";
        gm.textManager = textManager;

        var win = Obj("Win", canvas, false);
        var winScreen = win.AddComponent<WinScreen>();
        winScreen.money = Label("Money", win);
        winScreen.anim = win.AddComponent<Animator>();
        winScreen.next = Btn("Next", win, gm.NextLevel);
        Btn("Restart", win, gm.Restart);
        Btn("Menu", win, gm.Menu);
        // Made with a RectTransform so that the cast to RectTransform a few lines down succeeds.
        var doubleObject = new GameObject("Double", typeof(RectTransform));
        doubleObject.transform.SetParent(win.transform, false);
        var doubleReward = win.AddComponent<DoubleReward>();
        doubleReward.money = winScreen.money;
        doubleReward.doubleReward = doubleObject.AddComponent<Button>();
        doubleReward.scaleObject = doubleObject.AddComponent<ScaleObject>();
        // The double button swings between its scale and 1.2 times it over half a second, back and
        // forth.
        doubleReward.scaleObject.sclaebleTransform = (RectTransform)doubleObject.transform;
        doubleReward.scaleObject.endScale = 1.2f;
        doubleReward.scaleObject.duration = 0.5f;
        doubleReward.scaleObject.type = LoopType.Yoyo;
        gm.winMenu = winScreen;

        var lose = Obj("Lose", canvas, false);
        gm.lose_screen = lose;
        gm.loseInfoText = Label("Info", lose);
        Btn("Restart", lose, gm.Restart);
        Btn("Menu", lose, gm.Menu);

        var message = Obj("Message", canvas);
        var messagePanel = Obj("Panel", message);
        // The popup on the message object is kept so its Close method can serve the Close button.
        var messagePopup = Popup(message, true, "Message");
        gm.showExactMessage = message.AddComponent<ShowExactMessage>();
        gm.showExactMessage.textToChange = Label("Text", messagePanel);
        Btn("Close", messagePanel, messagePopup.Close);

        // This Map lives under Canvas and is the map popup; the root object named Map further down
        // holds the path graph.
        var map = Obj("Map", canvas);
        var mapPanel = Obj("Panel", map);
        Popup(map, true, "Map");
        gm.map = map.AddComponent<MapPopup>();
        gm.map.MapCamera = mapCamera.AddComponent<Camera>();
        // Both marks are made with a RectTransform, since the casts to RectTransform fail on a
        // plain Transform.
        gm.map.PlayerMark = (RectTransform)new GameObject("PlayerMark", typeof(RectTransform)).transform;
        gm.map.PlayerMark.SetParent(mapPanel.transform, false);
        gm.map.TargetMark = (RectTransform)new GameObject("TargetMark", typeof(RectTransform)).transform;
        gm.map.TargetMark.SetParent(mapPanel.transform, false);
        gm.map.MainTerrain = terrain.transform;
        gm.map.key = KeyCode.M;
        Btn("Close", mapPanel, gm.map.Close);

        var tutorial = Obj("Tutorial", canvas, false);
        Btn("Done", tutorial, () => { gm.TutorialCompleted(); tutorial.SetActive(false); });
        gm.tutorialObject = tutorial;
        gm.tutorialLogging = Obj("TutorialLogging", canvas, false);
        gm.tutorialTow = Obj("TutorialTow", canvas, false);

        // The "Popup" pool: its first child is the template, the rest prefilled items.
        gm.pull = Obj("Pool").AddComponent<MonoPull>();
        // Template comes first, so it is the child at index 0 of Popup, ahead of Item1.
        var popups = Obj("Popup", gm.pull.gameObject);
        foreach (var name in new[] { "Template", "Item1" })
        {
            var item = Obj(name, popups, false).AddComponent<InGamePopup>();
            item.text = item.gameObject.AddComponent<TextMesh>();
            item.gameObject.AddComponent<MeshRenderer>();
            // Both items, template included, get a two second TTL and a speed of 1.
            item.TTL = 2f;
            item.speed = 1f;
        }

        // The target zone, the navigation and the waypoint graph.
        var taskController = Obj("TaskController").AddComponent<TaskController>();
        // No SphereCollider is added in this method; the lookup expects one already on the object.
        taskController.GetComponent<SphereCollider>().isTrigger = true;
        var main = Obj("MainController").AddComponent<MainController>();
        var navigation = Obj("NavigationController", main.gameObject).AddComponent<NavigationController>();
        var arrow = Obj("Arrow", main.gameObject).AddComponent<NavigationArrow>();

        // Root for the waypoint graph; paths and key points are both listed on PathsMap.
        var mapRoot = Obj("Map");
        var pathsMap = mapRoot.AddComponent<PathsMap>();
        var colliderSize = mapRoot.AddComponent<SetColldierSize>();
        // Fields written by name: the collider set type and a radius of 25.
        Set(colliderSize, "colliderSetType", ColliserSetType.Lerger);
        Set(colliderSize, "radius", 25f);
        var keysRoot = Obj("Keys", mapRoot);
        var keys = new List<KeyWayPoint>();
        for (int i = 0; i < KeyPositions.Length; i++)
        {
            // The object is named K plus the index, and the same name is set again on the
            // component.
            var key = Obj("K" + i, keysRoot, KeyPositions[i]).AddComponent<KeyWayPoint>();
            key.name = "K" + i;
            key.GetComponent<SphereCollider>().radius = 20;
            key.GetComponent<SphereCollider>().isTrigger = true;
            key.gameObject.AddComponent<Checkpoint>();
            keys.Add(key);
        }
        var pathsRoot = Obj("Paths", mapRoot);
        var paths = new List<Path>();
        for (int e = 0; e < Edges.GetLength(0); e++)
        {
            KeyWayPoint from = keys[Edges[e, 0]], to = keys[Edges[e, 1]];
            // Named from the edge's two key numbers, so the edge from 1 to 4 becomes P14.
            var path = Obj("P" + Edges[e, 0] + Edges[e, 1], pathsRoot).AddComponent<Path>();
            path.startKeyPoint = from;
            path.finishKeyPoint = to;
            path.waypoints = new List<WayPoint>();
            for (int i = 0; i < 2; i++)
            {
                // Two waypoints split each edge into thirds; on P01 from (0,0,0) to (100,0,0) they
                // sit at x about 33.3 and 66.7.
                var point = Obj("[" + i + "]", path.gameObject, from.transform.position + (to.transform.position - from.transform.position) * ((i + 1) / 3f)).AddComponent<WayPoint>();
                point.id = i;
                point.GetComponent<SphereCollider>().radius = 20;
                point.GetComponent<SphereCollider>().isTrigger = true;
                path.waypoints.Add(point);
            }
            paths.Add(path);
        }
        // Only the first path, P01, gets sorting and waypoint drawing.
        paths[0].gameObject.AddComponent<SortChildesInParent>();
        foreach (var point in paths[0].waypoints)
            point.gameObject.AddComponent<DrawWp>();
        pathsMap.paths = paths;
        pathsMap.keyPoints = keys;

        // This finish object is marked through EngineLoop.MarkPrefab and then given to the
        // navigation as its finish prefab.
        var finish = Obj("Finish");
        finish.AddComponent<SphereCollider>().isTrigger = true;
        finish.AddComponent<FinishMission>();
        finish.AddComponent<MeshRenderer>();
        finish.AddComponent<PlayerCloseToTarget>();
        EngineLoop.MarkPrefab(finish);
        // The navigation starts with K0 as a and K3 as b.
        navigation.paths = pathsMap;
        navigation.finishPrefab = finish.GetComponent<FinishMission>();
        navigation.a = keys[0];
        navigation.b = keys[3];

        // Career deliveries: each career task switches its own on.
        var deliveriesRoot = Obj("Deliveries");
        var deliveries = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // D0, D1 and D2 stand at x 50, 150 and 250, z 150, and start switched off.
            var delivery = Obj("D" + i, deliveriesRoot, new Vector3(50 + 100 * i, 0, 150));
            delivery.SetActive(false);
            delivery.AddComponent<SphereCollider>().isTrigger = true;
            delivery.AddComponent<FinishMission>();
            delivery.AddComponent<MeshRenderer>();
            delivery.AddComponent<PlayerCloseToTarget>();
            deliveries.Add(delivery);
        }

        // The seven cars; Car7 is the tow truck.
        var cars = new List<CarView>();
        for (int i = 0; i < 7; i++)
        {
            // Cars stand in a row along negative x, ten apart: Car1 at -50 and Car7 at -110; all
            // start switched off and tagged Player.
            var car = Obj("Car" + (i + 1), null, new Vector3(-50 - 10 * i, 0, 0));
            car.SetActive(false);
            car.tag = "Player";
            car.AddComponent<BoxCollider>();
            car.AddComponent<Rigidbody>();
            var controller = car.AddComponent<RCCCarControllerV2>();
            // Engine torque grows by 200 per car, from 1000 on Car1 to 2200 on Car7.
            controller.engineTorque = 1000 + 200 * i;
            // Car1 to Car4 get the logging modification, Car5 to Car7 the timber one.
            if (i < 4)
                car.AddComponent<LoggingTruckModification>();
            else
                car.AddComponent<TimberTruckModification>();
            var view = car.AddComponent<CarView>();
            view.view = car;
            view.type = (CarType)i;
            view.carController = controller;
            view.logs = Obj("Logs", car, false);
            view.barrels = Obj("Barrels", car, false);
            Obj("Wheel", car).AddComponent<WheelCollider>().suspensionDistance = 0.3f;
            var dirt = Obj("DirtParticles", car);
            for (int j = 0; j < 3; j++)
                Obj("Dirt" + j, dirt, false).AddComponent<ParticleSystem>();
            car.AddComponent<DamageDetecter>();
            var towGear = car.AddComponent<TowGear>();
            // All seven cars share the one gear scrollbar and gear button.
            towGear.gearBoxScrollbar = gearScroll;
            towGear.gearBoxButton = gear;
            cars.Add(view);
        }
        // Index 6 is Car7, so only that car gets a TowController.
        var truck = cars[6].gameObject;
        var tow = truck.AddComponent<TowController>();
        tow.carHand = Obj("Hand", truck);
        tow.carHand.AddComponent<PlayerAnimSounds>();
        tow.attachCar = attach;
        attach.onClick.AddListener(tow.ClickedAttach);
        // The two tips stand one unit either side of x -110, Car7's x, at z -3.
        tow.towTipLeft = Obj("TipLeft", truck, new Vector3(-111, 0, -3)).AddComponent<Tow>();
        tow.towTipRight = Obj("TipRight", truck, new Vector3(-109, 0, -3)).AddComponent<Tow>();
        tow.towTipLeft.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        tow.towTipRight.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        // The tow controller gets the shared timer, its own car's collider and the Tow button
        // object by field name.
        Set(tow, "timer", timer);
        Set(tow, "towCollider", truck.GetComponent<Collider>());
        Set(tow, "towObject", towButton.gameObject);
        // The array keeps the loop order, so gm.cars[i] is the car built with type (CarType)i.
        gm.cars = cars.ToArray();

        var evacuee = Obj("Evacuee", null, new Vector3(400, 0, 0));
        evacuee.tag = "CarToEvacuate";
        evacuee.AddComponent<BoxCollider>();
        evacuee.AddComponent<Rigidbody>();
        evacuee.AddComponent<CarEvacuation>();
        evacuee.AddComponent<KostilBody>();
        var towDrop = Obj("TowDrop", null, new Vector3(400, 0, 300));
        towDrop.SetActive(false);
        // Tow story levels switch this object on, and through it SetNewTarget, which points at
        // TowDrop.
        var towMission = Obj("TowMission", null, false);
        Set(Obj("NewTarget", towMission).AddComponent<SetNewTarget>(), "newTarget", towDrop.transform);
        Obj("TrailerZoom", towMission).AddComponent<TrailerZoomCamera>();

        var trailer = Obj("Trailer", null, new Vector3(-150, 0, 0));
        // The trailer's script is given the Rigidbody added on the same line.
        trailer.AddComponent<SimpleKostilBody>().SelfRigidbody = trailer.AddComponent<Rigidbody>();
        var bots = Obj("Bots").AddComponent<BotController>();
        bots.bots = new[] { Obj("Bot1", bots.gameObject, false) };
        gm.botController = bots;
        gm.rainController = Obj("Rain").AddComponent<RainScript>();
        gm.dayNightController = Obj("DayNight").AddComponent<DayNightController>();
        var sun = Obj("Sun");
        sun.AddComponent<Light>();
        var nightLights = Obj("NightLights", null, false);
        nightLights.AddComponent<Light>();

        // Zones and effects.
        var zones = Obj("Zones");
        var water = Zone<LoseTrigger>("Water", zones, new Vector3(0, -5, 300));
        water.loseType = LoseType.drowned;
        water.gameObject.AddComponent<WaterBasic>();
        // A fresh material given a wave speed and wave scale, set as the water's shared material.
        var waterMaterial = new Material();
        waterMaterial.SetVector("WaveSpeed", new Vector4(19, 9, -16, -7));
        waterMaterial.SetFloat("_WaveScale", 0.063f);
        water.gameObject.AddComponent<MeshRenderer>().sharedMaterial = waterMaterial;
        // The cliff loses with crush, and the water above with drowned.
        Zone<GameOver>("Cliff", zones, new Vector3(-300, 0, 0)).loseType = LoseType.crush;
        Zone<DirtTrigger>("DirtZone", zones, new Vector3(50, 0, 50));
        Zone<SnowTrigger>("SnowZone", zones, new Vector3(50, 0, -50));
        var gate = Zone<AnimationTrigger>("Gate", zones, new Vector3(-20, 0, 0));
        gate.Animator = Obj("GateDoor", gate.gameObject).AddComponent<Animator>();
        gate.NameOfTrigger = "Open";
        var giver = Zone<TaskGiver>("TaskGiver", zones, new Vector3(0, 0, 50));
        // The task giver offers its own task with car2, not one of the level tasks.
        giver.task = new Task { carType = CarType.car2, description = "Take the timber to the sawmill" };

        // The log shares the root's position, and the rope's anchor sits 3 units above it.
        var logRoot = Obj("LogOnRopes", null, new Vector3(30, 5, 0));
        var log = Obj("Log", logRoot, new Vector3(30, 5, 0));
        log.AddComponent<Log>();
        log.AddComponent<BoxCollider>();
        log.AddComponent<Rigidbody>();
        var rope = Obj("Rope", logRoot).AddComponent<Rope>();
        rope.startPosition = Obj("Anchor", logRoot, new Vector3(30, 8, 0)).transform;
        rope.endPosition = log.transform;

        var treeLog = Obj("TreeLog");
        EngineLoop.MarkPrefab(treeLog);
        // Two pines as children, at x -55 and -50 with z 80.
        var trees = Obj("Trees", null, new Vector3(-60, 0, 80)).AddComponent<TreesKostil>();
        trees.treesContainer = Obj("TreesContainer").transform;
        trees.log = treeLog;
        for (int i = 1; i <= 2; i++)
            Obj("Pine (" + i + ")", trees.gameObject, new Vector3(-60 + 5 * i, 0, 80)).AddComponent<BoxCollider>();

        var props = Obj("Props");
        props.AddComponent<SortChildesInParent>();
        // The names are out of order on purpose of the test, under a parent that has
        // SortChildesInParent.
        foreach (var name in new[] { "Rock (1)", "Bush", "Rock (2)" })
            Obj(name, props);

        var effects = Obj("Effects");
        var smoke = Obj("Smoke", effects);
        smoke.AddComponent<ParticleSystem>().duration = 2f;
        // The smoke only deactivates, while the sparks below carry the same script without that
        // flag.
        smoke.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        smoke.AddComponent<CFX_InspectorHelp>();
        var sparks = Obj("Sparks", effects);
        sparks.AddComponent<ParticleSystem>().duration = 1f;
        sparks.AddComponent<CFX_AutoDestructShuriken>();

        var parked = Obj("Parked");
        parked.AddComponent<ClearComponents>();
        var parkedCar = Obj("ParkedCar", parked);
        parkedCar.AddComponent<Rigidbody>();
        parkedCar.AddComponent<BoxCollider>();
        parkedCar.AddComponent<Light>();
        parkedCar.AddComponent<RCCWheelCollider>();
        Obj("Smoke", parkedCar).AddComponent<ParticleSystem>();

        var levelObjects = Obj("LevelObjects");
        var storyOnLevel = levelObjects.AddComponent<SetObjActiveOnLevel>();
        storyOnLevel.story = true;
        // One slot more than the level count, so the array is indexed by level number; here only
        // level 1 has an object.
        storyOnLevel.setActiveObj = new GameObject[PlayerData.allLevelCount + 1];
        storyOnLevel.setActiveObj[1] = Obj("StorySign", levelObjects, false);
        storyOnLevel.setInactiveObj = new SetObjActiveOnLevel.InactiveObjects[0];
        var careerOnLevel = levelObjects.AddComponent<SetObjActiveOnLevel>();
        careerOnLevel.setActiveObj = new GameObject[PlayerData.allLevelCount + 1];
        careerOnLevel.setActiveObj[1] = Obj("CareerSign", levelObjects, false);
        // The story component has an empty inactive list, while the career one has a slot per
        // level and hides Billboard on level 1.
        careerOnLevel.setInactiveObj = new SetObjActiveOnLevel.InactiveObjects[PlayerData.allLevelCount + 1];
        careerOnLevel.setInactiveObj[1] = new SetObjActiveOnLevel.InactiveObjects { objects = new[] { Obj("Billboard", levelObjects) } };

        // The tasks of all 40 levels, story and career.
        taskController.win_screen = winScreen;
        taskController.lose_screen = lose;
        taskController.textManager = textManager;
        taskController.gameGUI = gui;
        taskController.missionTextOnPause = missionOnPause;
        taskController.arrow = arrow.transform;
        taskController.timer = timer;
        taskController.story = new Task[PlayerData.allLevelCount];
        taskController.career = new Task[PlayerData.allLevelCount];
        // Levels count from 1 while task arrays count from 0, hence the level - 1 index when
        // storing.
        for (int level = 1; level <= PlayerData.allLevelCount; level++)
        {
            for (int s = 0; s < 2; s++)
            {
                bool story = s == 0;
                int kind = Levels.Kind(level);
                // For example, level 6 gives (6 - 1) % 4 = 1, so that task runs from K5 to K0.
                int route = (level - 1) % Routes.GetLength(0);
                var on = new List<GameObject>();
                var off = new List<GameObject>();
                // Night levels turn the night lights on and the sun off, in story and career
                // alike.
                if (kind == Levels.LogsAtNight)
                {
                    on.Add(nightLights);
                    off.Add(sun);
                }
                if (kind == Levels.Tow && story)
                    on.Add(towMission);
                // Story tasks finish at the route's key point; career tasks take a delivery in
                // turn, so level 4 goes to D0 and level 5 to D1.
                var finishPoint = keys[Routes[route, 1]].transform;
                if (!story)
                {
                    finishPoint = deliveries[(level - 1) % deliveries.Count].transform;
                    on.Add(finishPoint.gameObject);
                }
                // The reward rises by 10 per level, from 110 at level 1 to 500 at level 40. Only
                // Timed and Tow levels need a timer, with 60 seconds for Timed and 120 for Tow.
                // The "\\n" in the description is a backslash followed by n, not a line break.
                var task = new Task
                {
                    startPosition = keys[Routes[route, 0]].transform,
                    finishPosition = finishPoint,
                    radius = kind == Levels.NoZone ? 0 : 20,
                    reward = 100 + 10 * level,
                    description = "Level " + level + ": take the " + (kind == Levels.Tow && story ? "broken car" : "cargo") + " to the target.\\nDrive carefully!",
                    night = kind == Levels.LogsAtNight,
                    carType = Levels.StoryCar(level),
                    actionRequired = kind == Levels.LogsAtNight ? ItemType.LogDelivery : kind == Levels.Barrels ? ItemType.BarrelDelivery : ItemType.Default,
                    isNeedTimer = kind == Levels.Timed || kind == Levels.Tow,
                    timeForMission = kind == Levels.Timed ? 60 : 120,
                    isDelicateCargo = kind == Levels.Delicate,
                    damageCount = 3,
                    setObjectsActiveForTask = new ObjectSet { objects = on.ToArray() },
                    setObjectsInactiveForTask = new ObjectSet { objects = off.ToArray() },
                    setObjectsInactiveAfterTask = new ObjectSet { objects = new GameObject[0] },
                    setObjectsActiveAfterTask = new ObjectSet { objects = new GameObject[0] }
                };
                // Each level gets a story task on the first pass and a career task on the second,
                // built from the same kind and route.
                if (story)
                    taskController.story[level - 1] = task;
                else
                    taskController.career[level - 1] = task;
            }
        }
        // GameManager gets the task controller last, once both arrays are filled.
        gm.taskController = taskController;
    }

    /// <summary>
    /// An object with a trigger collider and the script that waits for its messages.
    /// </summary>
    static T Zone<T>(string name, GameObject parent, Vector3 position) where T : Component
    {
        // The trigger collider is added before T, so the script is created on an object that
        // already has it.
        var zone = Obj(name, parent, position);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        return zone.AddComponent<T>();
    }
}
