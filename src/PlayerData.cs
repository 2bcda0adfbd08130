/*
 * Keeps the player's progress in static fields held by a singleton that survives scene loads, and
 * saves it in two places: gold under a PlayerPrefs key, and everything else as JsonUtility JSON in
 * a file under persistentDataPath. Awake loads the data once, while OnApplicationQuit and
 * SetSteeringType save it. Per-car upgrade levels and the highest level are stored twice, once per
 * game regime, and are read through properties that pick the copy from PlayerData.GameRegime at
 * the moment of the call. A first run is assumed only when the gold key is missing from
 * PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flat copy of the static progress fields for JSON. JsonUtility matches fields by name, so
/// renaming a field leaves it at its default when an older save is loaded.
/// </summary>
[Serializable]
public class GameData
{
    public int currentCar;
    public int playerLevel; // current
    public int missionLevel; // current
    public int highestLevelStory;
    public int highestLevelCareer;
    public int steeringType;
    public int tutorialCompleted;
    public int tutorialCompletedLogging;
    public int tutorialCompletedTow;
    public int menuSteeringChoose;
    public int isFirstStart;
    public PlayerCar[] cars;
}

/// <summary>
/// The upgrade properties route by the current PlayerData.GameRegime. For example, setting
/// EngineUpgrade to 3 in Story changes only engineUpgradeStory, and the Career copy stays at 1.
/// </summary>
[Serializable]
public class PlayerCar
{
    public CarType type;
    public int engineUpgradeStory;
    public int engineUpgradeCareer;
    public int brakeUpgradeStory;
    public int brakeUpgradeCareer;
    public int steerUpgradeStory;
    public int steerUpgradeCareer;
    public int price;
    public bool bought;
    public bool current;

    public int EngineUpgrade
    {
        get => PlayerData.GameRegime == GameRegime.Story ? engineUpgradeStory : engineUpgradeCareer;
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                engineUpgradeStory = value;
            else
                engineUpgradeCareer = value;
        }
    }

    public int BrakeUpgrade
    {
        get => PlayerData.GameRegime == GameRegime.Story ? brakeUpgradeStory : brakeUpgradeCareer;
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                brakeUpgradeStory = value;
            else
                brakeUpgradeCareer = value;
        }
    }

    public int SteerUpgrade
    {
        get => PlayerData.GameRegime == GameRegime.Story ? steerUpgradeStory : steerUpgradeCareer;
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
                steerUpgradeStory = value;
            else
                steerUpgradeCareer = value;
        }
    }

    /// <summary>
    /// Every upgrade level starts at 1 in both regimes, and a new car is never the current one.
    /// </summary>
    public PlayerCar(CarType type, int price, bool bought = false)
    {
        this.type = type;
        this.price = price;
        this.bought = bought;
        engineUpgradeStory = 1;
        engineUpgradeCareer = 1;
        brakeUpgradeStory = 1;
        brakeUpgradeCareer = 1;
        steerUpgradeStory = 1;
        steerUpgradeCareer = 1;
        current = false;
    }
}

public class PlayerData : MonoBehaviour
{
    public static PlayerData instance;

    [Header("Start Data")] public int startGold = 500;

    /// <summary>
    /// These statics are shared by every scene; SaveToBinaryFile copies them into GameData, and
    /// LoadBinaryFile writes them back.
    /// </summary>
    public static int playerLevel; // current
    public static int missionLevel; // current
    public static int highestLevelStory; // current
    public static int highestLevelCareer; // current
    public static int steeringType;
    public static int tutorialCompleted; //current
    public static int tutorialCompletedLogging; //current
    public static int tutorialCompletedTow; //current
    public static int menuSteeringChoose; //current

    /// <summary>
    /// Raised by the Gold setter on every assignment, even when the value does not change.
    /// </summary>
    public static System.Action GoldChanged;
    public static System.Action TutorialComplitedEvent;

    public PlayerCar[] playerCars;
    public static int currentCar;

    /// <summary>
    /// Appended to persistentDataPath; the leading slash supplies the path separator.
    /// </summary>
    string savePath = "/playerDatav0_1.dat";

    /// <summary>
    /// Stays 1 until ShowOnFirstStart sets it to 0, and is saved and loaded with the rest of the
    /// data.
    /// </summary>
    public int isFirstStart;
    public int counterOfLoses;
    public ShowExactMessage showExact;

    public static int allLevelCount = 40;

    public static int HighestLevel
    {
        get => GameRegime == GameRegime.Story ? highestLevelStory : highestLevelCareer;
        set
        {
            if (GameRegime == GameRegime.Story)
                highestLevelStory = value;
            else
                highestLevelCareer = value;
        }
    }

    /// <summary>
    /// Not part of GameData, so it is never saved and starts at the enum's default value on each
    /// launch.
    /// </summary>
    public static GameRegime GameRegime { get; set; }

    /// <summary>
    /// LoadData and LoadDefault write this backing field directly, so loading does not raise
    /// GoldChanged.
    /// </summary>
    private static int gold;
    public static int Gold
    {
        get => gold;
        set
        {
            gold = value;
            if (GoldChanged != null)
            {
                GoldChanged();
            }
        }
    }

    /// <summary>
    /// Keys 1 to 10 each map to 100 times the key; indexing with any other key throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, int> EngineUpgrade = new Dictionary<int, int>
    {
        {1, 100},
        {2, 200},
        {3, 300},
        {4, 400},
        {5, 500},
        {6, 600},
        {7, 700},
        {8, 800},
        {9, 900},
        {10, 1000},
    };

    public static Dictionary<int, int> BreaksUpgrade = new Dictionary<int, int>
    {
        {1, 100},
        {2, 200},
        {3, 300},
        {4, 400},
        {5, 500},
        {6, 600},
        {7, 700},
        {8, 800},
        {9, 900},
        {10, 1000},
    };

    public static Dictionary<int, int> SteerUpgrade = new Dictionary<int, int>
    {
        {1, 100},
        {2, 200},
        {3, 300},
        {4, 400},
        {5, 500},
        {6, 600},
        {7, 700},
        {8, 800},
        {9, 900},
        {10, 1000},
    };

    /// <summary>
    /// The first instance keeps itself and loads the data; a copy found in a later scene destroys
    /// itself, so only the first instance's inspector values, such as startGold and showExact, are
    /// used.
    /// </summary>
    void Awake()
    {
        if (instance == null)

        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            LoadData();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Picks the popup text from isFirstStart, which was just loaded, and does nothing when
    /// showExact is not assigned.
    /// </summary>
    private void Start()
    {
        if (showExact != null)
        {
            if (isFirstStart == 1)
            {
                ShowOnFirstStart();
            }
            else
            {
                ShowInTheBeginning();
            }
        }
    }

    /// <summary>
    /// The presence of the gold key alone decides between defaults and the save file; taking the
    /// defaults writes nothing until the next SaveData.
    /// </summary>
    public void LoadData()
    {
        if (!PlayerPrefs.HasKey("GoldCurrent"))
        {
            LoadDefault();
        }
        else
        {
            gold = PlayerPrefs.GetInt("GoldCurrent");
            LoadBinaryFile();
        }
    }

    /// <summary>
    /// missionLevel, steeringType and the logging and tow tutorial flags are not set here, so they
    /// keep their current static values, which are 0 on a fresh launch.
    /// </summary>
    private void LoadDefault()
    {
        gold = startGold;
        playerLevel = 1;
        highestLevelStory = 1;
        highestLevelCareer = 1;
        tutorialCompleted = 0;
        menuSteeringChoose = 1;
        isFirstStart = 1;
        Initialize();
    }

    /// <summary>
    /// Only the change from 0 to 1 raises TutorialComplitedEvent, so repeated calls do nothing;
    /// nothing is saved here.
    /// </summary>
    public void TutorialCompleted()
    {
        if (tutorialCompleted == 0)
        {
            tutorialCompleted = 1;
            TutorialComplitedEvent?.Invoke();
        }
    }

    /// <summary>
    /// Writes the gold to PlayerPrefs first and then rewrites the JSON file.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("GoldCurrent", gold);
        PlayerPrefs.Save();
        SaveToBinaryFile();
    }

    void OnApplicationQuit()
    {
        SaveData();
    }

    public void SetSteeringType(int type)
    {
        steeringType = type;
        instance.SaveData();
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
        Initialize();
    }

    /// <summary>
    /// File.CreateText overwrites the file with JSON text. The car number is read from
    /// GarageMenu.instance rather than from the static currentCar field.
    /// </summary>
    void SaveToBinaryFile()
    {
        using (StreamWriter writer = File.CreateText(Application.persistentDataPath + savePath))
        {
            Debug.Log("<b>File saved at: </b>" + Application.persistentDataPath + savePath);
            var sendData = new GameData
            {
                playerLevel = playerLevel,
                missionLevel = missionLevel,
                highestLevelStory = highestLevelStory,
                highestLevelCareer = highestLevelCareer,
                steeringType = steeringType,
                tutorialCompleted = tutorialCompleted,
                tutorialCompletedLogging = tutorialCompletedLogging,
                tutorialCompletedTow = tutorialCompletedTow,
                menuSteeringChoose = menuSteeringChoose,
                cars = playerCars,
                currentCar = GarageMenu.instance.numberCar,
                isFirstStart = isFirstStart
            };

            writer.Write(JsonUtility.ToJson(sendData));
        }
    }

    /// <summary>
    /// Replaces the statics and playerCars with the file's values. A missing file leads to the
    /// default cars, which are written to disk at once.
    /// </summary>
    void LoadBinaryFile()
    {
        if (File.Exists(Application.persistentDataPath + savePath))
        {
            using (StreamReader reader = File.OpenText(Application.persistentDataPath + savePath))
            {
                var getData = JsonUtility.FromJson<GameData>(reader.ReadToEnd());

                playerLevel = getData.playerLevel;
                missionLevel = getData.missionLevel;
                highestLevelStory = getData.highestLevelStory;
                highestLevelCareer = getData.highestLevelCareer;
                steeringType = getData.steeringType;
                tutorialCompleted = getData.tutorialCompleted;
                tutorialCompletedLogging = getData.tutorialCompletedLogging;
                tutorialCompletedTow = getData.tutorialCompletedTow;
                menuSteeringChoose = getData.menuSteeringChoose;
                playerCars = getData.cars;
                currentCar = getData.currentCar;
                isFirstStart = getData.isFirstStart;
            }

            print(currentCar.ToString() + " <- currentCar");
        }
        else
        {
            Initialize();
            SaveToBinaryFile();
        }
    }

    /// <summary>
    /// The array gets one slot per CarType name, but only the first seven are filled by index, so
    /// any further slots stay null. No car is bought or current, so GetCurrentCar returns null
    /// until some car's current flag is set.
    /// </summary>
    void Initialize()
    {
        playerCars = new PlayerCar[Enum.GetNames(typeof(CarType)).Length];

        playerCars[0] = new PlayerCar(CarType.car1, 2500, false);
        playerCars[1] = new PlayerCar(CarType.car2, 3850, false);
        playerCars[2] = new PlayerCar(CarType.car3, 5000, false);
        playerCars[3] = new PlayerCar(CarType.car4, 4100, false);
        playerCars[4] = new PlayerCar(CarType.car5, 1000, false);
        playerCars[5] = new PlayerCar(CarType.car6, 3500, false);
        playerCars[6] = new PlayerCar(CarType.car7, 4600, false);
    }

    void ShowInTheBeginning()
    {
        showExact.GetComponent<Popup>().Show();
        showExact.SetNewText("Get to work, we have some cargo to deliver!");
    }


    /// <summary>
    /// Clearing the flag here means the next save records that the first-start message was shown.
    /// </summary>
    void ShowOnFirstStart()
    {
        showExact.GetComponent<Popup>().Show();
        showExact.SetNewText("We need a good driver. Prove us you are the man for the job!");
        isFirstStart = 0;
    }

    /// <summary>
    /// Both lookups return the first matching car, or null when none matches.
    /// </summary>
    public PlayerCar GetCarOfType(CarType type)
    {
        return playerCars.FirstOrDefault(car => car.type == type);
    }

    public PlayerCar GetCurrentCar()
    {
        return playerCars.FirstOrDefault(car => car.current);
    }
}
