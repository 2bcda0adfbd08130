/*
 * Sets up the gameplay scene and handles how a run ends. Awake registers the static instance, then
 * initialises the pool, the task controller, the player car, damage, weather, day-night, the
 * message popup and bots, in that order. Start links mission completion to the win screen, loads
 * player data, binds the gold label, applies steering and loads the task's cargo. Winning and
 * losing both set Time.timeScale to 0, and the scene-loading methods set it back to 1. The
 * diff-lock and low-gear toggles change the player's RCCCarControllerV2 and swap their on/off
 * buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Animals;
using System.Linq;
using DG.Tweening;
using DigitalRuby.RainMaker;
using UnityEngine.Serialization;


public class GameManager : MonoBehaviour
{
    public GameObject loading;
    public MapPopup map;
    public ShowExactMessage showExactMessage;

    /// <summary>
    /// Assigned in Awake; triggers, checkpoints and debug helpers reach the manager through this
    /// field, so a later Awake replaces it.
    /// </summary>
    public static GameManager instance;

    public BotController botController;

    public MonoPull pull;

    [Tooltip("Mission regime win menu")]
    public WinScreen winMenu;
    [Tooltip("FreeRide regime win menu")]
    public WinScreen taskCompletionMenu;


    public TaskController taskController;

    public Text moneyText;

    public TextManager textManager;

    [Header("Tutorials")]
    public GameObject tutorialObject;
    public GameObject tutorialLogging;
    public GameObject tutorialTow;

    [Header("GUIs")]
    [Tooltip("Shared between all cars GUI")]
    public GameObject commonGUI;
    [Tooltip("Shared between all cars car GUI")]
    public GameObject commonCarGUI;

    public Button loggingTruckSwitchButton;

    public GameObject lowOnButton, lowOffButton;
    /// <summary>
    /// True while low gear is applied; LowGear flips it and uses it to undo its own torque and
    /// speed changes.
    /// </summary>
    bool lowGear;

    public GameObject diffLockOnButton, diffLockOffButton;

    public bool rain;

    /// <summary>
    /// True while the diff lock is applied; DiffLock flips it on each call.
    /// </summary>
    bool diffLock;

    /// <summary>
    /// Set by ChooseCar during Awake; Popup, SetStereringType, DiffLock, LowGear and
    /// InvokedSetKinematic all read it, so they need ChooseCar to have run first.
    /// </summary>
    public Transform playerTransform;

    [Header("Offroad Settings")]
    public bool inDirt;
    public Image DirtImage;
    public AudioSource MudAudioSource;
    public AudioSource SplashAudioSource;

    /// <summary>
    /// Candidate cars; in the Mission and Career regimes every view is hidden and only the chosen
    /// playerCar is shown again.
    /// </summary>
    public CarView[] cars;
    public CarView playerCar;

    [Tooltip("Respawn points")]
    public Transform[] resPoints;

    [Header("For Lose")]
    public GameObject lose_screen;
    public Text loseInfoText;

    [Header("Damage")]
    public DamageController damageController;

    [Header("DayNight")]
    public DayNightController dayNightController;

    [Header("Weather")]
    public RainScript rainController;

    void Awake()
    {
        // Set before any Init call, because ChooseCar and other code reach the manager through
        // GameManager.instance during this same Awake.
        instance = this;

        pull.Init();

        taskController.Init();

        // Reads taskController.currentTask, so it runs after taskController.Init, and before the
        // damage, weather and day-night setup.
        ChooseCar();

        taskController.InitDamage();

        taskController.InitWeather();

        taskController.InitDayNight();

        showExactMessage.Init();

        botController.Init();
    }

    void Start()
    {
        MIBEVO_Show.Instance.ShowNow();

        // Mission completion leads to ShowWinMenu, which pauses the game and pays the reward.
        taskController.MissionCompleted += ShowWinMenu;

        PlayerData.instance.LoadData();

        moneyText.text = PlayerData.Gold.ToString();

        // GoldChanged is reached through the type, so this handler is not tied to the scene; the
        // null check skips it once the label has been destroyed by a scene load.
        PlayerData.GoldChanged += () =>
        {
            if (moneyText != null)
                moneyText.text = PlayerData.Gold.ToString();
        };

        // Needs playerTransform, which ChooseCar set in Awake.
        SetStereringType(PlayerData.steeringType);

        CheckTutorialComplition();

        // A log delivery task starts with the logs loaded and the truck switch button disabled; a
        // barrel delivery task only shows the barrels.
        if (taskController.currentTask.actionRequired == ItemType.LogDelivery)
        {
            playerCar.logs.SetActive(true);

            loggingTruckSwitchButton.interactable = false;
        }
        
        if (taskController.currentTask.actionRequired == ItemType.BarrelDelivery)
        {
            playerCar.barrels.SetActive(true);
        }

        // The timed ShowNow calls are turned on only in the Career regime.
        MIBEVO_Show.Instance.show_on_timer = PlayerData.GameRegime == GameRegime.Career;

        map.Init();
    }

    /// <summary>
    /// Picks and activates the player's car. In the Mission regime it matches the task's carType;
    /// in Career it matches the current car from player data. If no car matches, a random one is
    /// used, since Random.Range with ints excludes the upper bound and so returns 0 to Length-1. In
    /// any other regime the playerCar already assigned is kept and no view is hidden.
    /// </summary>
    void ChooseCar()
	{
        if (GameRegime.Mission == PlayerData.GameRegime)
        {
            foreach (var car in cars)
            {
                car.view.SetActive(false);
            }

            playerCar = cars.FirstOrDefault(car => car.type == taskController.currentTask.carType);

            if (playerCar == null) playerCar = cars[UnityEngine.Random.Range(0, cars.Length)];
        }
        else if (PlayerData.GameRegime == GameRegime.Career)
        {
            // Career also disables every car controller and particle object, so only the chosen
            // car drives and emits.
            foreach (var car in cars)
            {
                car.view.SetActive(false);

                car.carController.enabled = false;

                var emitters = car.view.GetComponentsInChildren<ParticleSystem>();

                foreach (var carEmitter in emitters)
                {
                    carEmitter.gameObject.SetActive(false);
                }
            }


            playerCar = cars.FirstOrDefault(car => car.type == PlayerData.instance.GetCurrentCar().type);
            if (playerCar == null) playerCar = cars[UnityEngine.Random.Range(0, cars.Length)];
        }

        playerCar.view.SetActive(true);

        playerCar.carController.enabled = true;

        // Night tasks start with the headlights on.
        if (taskController.currentTask.night)
            playerCar.GetComponent<RCCCarControllerV2>().headLightsOn = true;

        var emitter = playerCar.view.GetComponentsInChildren<ParticleSystem>();

        foreach (var particleEmitter in emitter)
        {
            particleEmitter.transform.gameObject.SetActive(true);
        }

        // Only a direct child named DirtParticles is searched; when it exists all its children are
        // switched on and inDirt starts false.
        var dirtParticle = playerCar.transform.Find("DirtParticles");

        if (dirtParticle != null)
        {
            for (var i = 0; i < dirtParticle.childCount; i++)
            {
                dirtParticle.GetChild(i).gameObject.SetActive(true);
            }
            instance.inDirt = false;
        }

        playerTransform = playerCar.transform;
        // Both camera scripts are pointed at the chosen car.
        FindObjectOfType<RCCCarCamera>().playerCar = playerTransform;
        FindObjectOfType<RCCCameraOrbit>().target = playerTransform;
        commonGUI.SetActive(true);
        commonCarGUI.SetActive(true);

        // With no start position the car stays where it was placed in the scene and is never
        // released from kinematic by the Invoke below.
        if (taskController.currentTask.startPosition != null)
        {
            if (PlayerData.GameRegime != GameRegime.Career)
            {
				// A long path from the start to the finish waypoint is built only outside the
				// Career regime.
				MainController.instance.GetController<NavigationController>().GetLongPathFromAToB(taskController.currentTask.startPosition.GetComponent<WayPoint>(), taskController.currentTask.finishPosition.GetComponent<WayPoint>());
			}
            // The car is raised by the suspension distance of the first WheelCollider found; for
            // example, a start at y = 5 with a 0.3 suspension puts it at y = 5.3.
            instance.playerCar.view.transform.position = taskController.currentTask.startPosition.position + playerTransform.GetComponentInChildren<WheelCollider>().suspensionDistance * Vector3.up;
            instance.playerCar.view.transform.rotation = taskController.currentTask.startPosition.rotation;
            playerTransform.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
            // Invoke counts scaled time, so these two seconds stop while Time.timeScale is 0.
            Invoke("InvokedSetKinematic", 2);
        }
    }

    void InvokedSetKinematic()
    {
        playerTransform.GetComponent<Rigidbody>().isKinematic = false;
    }

    void CheckTutorialComplition()
    {
        // The tutorial appears only when it has never been completed and the player is on mission
        // level 1.
        if (PlayerData.tutorialCompleted == 0)
		{
            if (PlayerData.missionLevel == 1)
            {
                tutorialObject.SetActive(true);
            } 
		}
    }

    public void TutorialCompleted()
	{
        PlayerData.instance.TutorialCompleted();
        PlayerData.instance.SaveData();
    }

    /// <summary>
    /// Runs on mission completion: it asks for a rating at levels 5, 7 and 9, plays the win sound,
    /// pauses, unlocks the next level, pays the reward, saves, then swaps the game GUI for the win
    /// menu.
    /// </summary>
    void ShowWinMenu()
    {
        var reward = instance.taskController.currentTask.reward;
        Debug.Log(PlayerData.missionLevel);
        if (PlayerData.missionLevel == 5 || PlayerData.missionLevel == 7 || PlayerData.missionLevel == 9)
		{
            AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
        }
        AudioManager.instance.PlaySound("win");
        MIBEVO_Show.Instance.ShowNow();
        Pause();

        // Unlocks only when the current level is the highest one reached and more levels exist;
        // with HighestLevel 4, missionLevel 4 and 10 levels in all, HighestLevel becomes 5, while
        // replaying level 2 changes nothing.
        if (PlayerData.missionLevel == PlayerData.HighestLevel && PlayerData.missionLevel < PlayerData.allLevelCount)
        {
            PlayerData.HighestLevel++;
        }

        taskController.AddGold(reward);
        PlayerData.instance.SaveData();

        taskController.gameGUI.SetActive(false);


        winMenu.Show(reward);
        commonGUI.SetActive(false);
        PlayerData.instance.SaveData();
    }

    /// <summary>
    /// Toggles the diff lock. The buttons are switched from the state before the toggle, and only
    /// one of the two ifs runs because diffLock is not changed between them.
    /// </summary>
    public void DiffLock()
    {
        if (instance.diffLock == true)
        {
            diffLockOnButton.SetActive(false);
            diffLockOffButton.SetActive(true);
        }

        if (instance.diffLock == false)
        {
            diffLockOnButton.SetActive(true);
            diffLockOffButton.SetActive(false);
        }

        RCCCarControllerV2 CC = playerTransform.GetComponent<RCCCarControllerV2>();

        // Turning the lock on also turns automatic gears off, and turning it off turns them back
        // on. LowGear writes automaticGear too, so whichever toggle runs last decides it.
        if (diffLock)
        {
            CC.automaticGear = true;
            CC.difflock = false;
            diffLock = false;
        }
        else
        {
            CC.automaticGear = false;
            CC.difflock = true;
            diffLock = true;
        }
    }
    /// <summary>
    /// Toggles low gear, which doubles engine torque and halves top speed, and reverses both when
    /// switched off; for example, 400 torque and 100 max speed become 800 and 50, then return to
    /// 400 and 100.
    /// </summary>
    public void LowGear()
    {
        if (instance.lowGear == true)
        {
            lowOnButton.SetActive(false);
            lowOffButton.SetActive(true);
        }

        if (instance.lowGear == false)
        {
            lowOnButton.SetActive(true);
            lowOffButton.SetActive(false);
        }

        RCCCarControllerV2 CC = playerTransform.GetComponent<RCCCarControllerV2>();

        if (lowGear)
        {
            CC.automaticGear = true;
            CC.engineTorque = CC.engineTorque / 2;
            CC.maxspeed = CC.maxspeed * 2;
            lowGear = false;
        }
        else
        {
            // Entering low gear resets the gear to 0 unless the car is in reverse.
            if (!CC.reverseGear)
                CC.currentGear = 0;
            CC.automaticGear = false;
            CC.engineTorque = CC.engineTorque * 2;
            CC.maxspeed = CC.maxspeed / 2;
            lowGear = true;
        }
    }
    /// <summary>
    /// Ends the run with a loss: it counts the loss, shows the lose screen with a text for this
    /// loss type, pauses, and hides the game GUIs.
    /// </summary>
    public void GameOver(LoseType loseType)
    {
        PlayerData.instance.counterOfLoses++;

        SetGameOverText(loseType);

        Pause();
        taskController.gameGUI.SetActive(false);
        instance.commonGUI.SetActive(false);
        AudioManager.instance.PlaySound("fail");

        MIBEVO_Show.Instance.ShowNow();

        // At exactly the third loss a special message is shown and the counter goes back to 0, so
        // it appears again only after three more losses.
        if (PlayerData.instance.counterOfLoses == 3)
        {
            ShowOn3Loses();
        }
    }
    void SetGameOverText(LoseType loseType)
    {
        lose_screen.SetActive(true);

        loseInfoText.text = textManager.GetLoseTextByType(loseType);
    }

    /// <summary>
    /// Waits two seconds of unscaled time, so the wait still finishes while Pause has
    /// Time.timeScale at 0.
    /// </summary>
    IEnumerator InvokeAdOnLevelEnded()
    {
        float timeElapsed = 0.0f;

        while (timeElapsed < 2)
        {
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        MIBEVO_Show.Instance.ShowNow();
    }

    public void Pause()
    {
        Time.timeScale = 0;
    }

    public void Play()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Restart, Menu and NextLevel restore the time scale before loading, because Time.timeScale is
    /// global and would otherwise leave the new scene frozen.
    /// </summary>
    public void Restart()
    {
        loading.SetActive(true);
        Play();
        SceneManager.LoadScene("game");
    }

    public void Menu()
    {
        loading.SetActive(true);
        Play();
        SceneManager.LoadScene("menu");
    }

    public void NextLevel()
    {
        loading.SetActive(true);
        // Once the last level is reached, the next level button goes to the menu and missionLevel
        // stays unchanged.
        if (PlayerData.missionLevel >= PlayerData.allLevelCount)
        {
            Menu();
        }
        else
        {
            Play();
            PlayerData.missionLevel++;
            PlayerData.instance.SaveData();
            SceneManager.LoadScene("game");
        }
    }

    /// <summary>
    /// Shows the popup on the ShowExactMessage object with the three-losses text and clears the
    /// loss counter.
    /// </summary>
    void ShowOn3Loses()
    {
        showExactMessage.GetComponent<Popup>().Show();

        showExactMessage.SetNewText(textManager.on3LoseText);

        PlayerData.instance.counterOfLoses = 0;
    } 

    /// <summary>
    /// Available from the Inspector context menu; it jumps to the highest unlocked level without
    /// restoring the time scale.
    /// </summary>
    [ContextMenu("LoadHigest")]
    public void LoadLast()
    {
        PlayerData.missionLevel = PlayerData.HighestLevel;
        PlayerData.instance.SaveData();
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// Stores the steering mode and applies it to the player's controller: 1 uses the steering
    /// wheel, 2 the accelerometer, 3 neither. Any other value is saved but leaves the controller as
    /// it was.
    /// </summary>
    public void SetStereringType(int i)
    {
        PlayerData.steeringType = i;


        RCCCarControllerV2 CC = instance.playerTransform.GetComponent<RCCCarControllerV2>();

        if (PlayerData.steeringType == 1)
        {
            CC.steeringWheelControl = true;
            CC.useAccelerometerForSteer = false;
        }
        if (PlayerData.steeringType == 2)
        {
            CC.steeringWheelControl = false;
            CC.useAccelerometerForSteer = true;
        }

        if (PlayerData.steeringType == 3)
        {
            CC.useAccelerometerForSteer = false;
            CC.steeringWheelControl = false;
        }

        // A failed save only writes a log line, so the new steering mode still applies for this
        // session.
        try
        {
            PlayerData.instance.SaveData();
        }
        catch (System.Exception)
        {
            Debug.Log("SaveException");
        }
    }

    /// <summary>
    /// Takes a pooled Popup, shows it in white at the player's position, then moves it 0.2 units
    /// along the player's local up axis.
    /// </summary>
    public void Popup(string message)
    {
        var popup = pull.Pop("Popup").GetComponent<InGamePopup>();
        popup.Show(playerTransform.position, Color.white, message, 0);
        popup.transform.Translate(0.0f, 0.2f, 0.0f, playerTransform);
    }

    public void LoseGame_ForDebug()
    {
        GameOver(LoseType.crush);
    }

    public void ResetCountOfLoses()
    {
        PlayerData.instance.counterOfLoses = 0;
    }
}
