/*
 * Runs the main menu. Choosing Story or Career stores the regime in PlayerData, and choosing a
 * scene unlocks level buttons up to the saved highest level for that regime. The public
 * LoadLevel(int) records the level and must run before OnLevelButtonClick and StartGame, since
 * both read currentLevel. Story mode fixes the car per level from storyModeCarTypes and hides the
 * garage controls. StartGame then saves the regime and level and loads the chosen scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Sprite lvl_opened;
    public Sprite lvl_completed;
    public Sprite lvl_blocked;
    public Button[] lvl_buttons;
    public GameObject levelsContainer;

    //Garage parameters
    public GameObject garage;
    public GameObject[] garageUI;
    public GarageMenu gm;
    private int thisIsCar;
    private int currentLevel;
    public CarType carType;

    //Loading scene
    public GameObject loading;
    public GameRegime gameRegime;

    private static MenuController _instance;

    [SerializeField] private CarType[] storyModeCarTypes;

    public string levelName = string.Empty;

    /// <summary>
    /// Found in the scene on first access, then cached.
    /// </summary>
    public static MenuController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MenuController>();
            }
            return _instance;
        }
    }

    private void ForGarage()
    {
        // The CarType value is used directly as the garage car index.
        gm.numberCar = (int)carType;
        gm.ShowSelectCar();
    }

    public int getThisCar()
    {
        return thisIsCar;
    }

    /// <summary>
    /// Story mode picks the car for the level and hides the garage controls. Career opens the
    /// garage with all controls shown. Any other regime does nothing here.
    /// </summary>
    public void OnLevelButtonClick()
    {
        if (gameRegime == GameRegime.Story)
        {
            CarType defaultCar;
            // Levels are 1-based: level 3 reads storyModeCarTypes[2]. A level beyond the array
            // logs an error and falls back to car1.
            var indexOfCurrentLevel = currentLevel - 1;
            if(indexOfCurrentLevel < storyModeCarTypes.Length)
            {
                defaultCar = storyModeCarTypes[indexOfCurrentLevel];
            }
            else
            {
                Debug.LogErrorFormat("set default car. try to set car type from story mode car types. but currentLevel={0}  storyModeCarTypes.Lenght={1}", currentLevel, storyModeCarTypes.Length);
                defaultCar = CarType.car1;
            }

            SetCarType(defaultCar);
            garage.SetActive(true);
            foreach (var item in garageUI)
            {
                item.SetActive(false);
            }
            ForGarage();
        }
        else if (gameRegime == GameRegime.Career)
        {
            garage.SetActive(true);
            foreach (var item in garageUI)
            {
                item.SetActive(true);
            }
        }
    }

    public void SetGameRegimeCareer()
    {
        gameRegime = GameRegime.Career;
        PlayerData.GameRegime = gameRegime;
    }

    public void SetGameRegimeStory()
    {
        gameRegime = GameRegime.Story;
        PlayerData.GameRegime = gameRegime;
    }

    void Start()
    {

    }

    public void OnSceneChonsen(string sceneName)
    {
        levelName = sceneName;

        // Other regimes leave the level buttons untouched.
        switch (gameRegime)
        {
            case GameRegime.Story:
                OpenLevelsStory();
                break;
            case GameRegime.Career:
                OpenLevelsCareer();
                break;
        }
    }

    public void OpenLevelsCareer()
    {
        OpenLevels(PlayerData.highestLevelCareer);
    }

    public void OpenLevelsStory()
    {
        OpenLevels(PlayerData.highestLevelStory);
    }

    void OpenLevels(int curMaxLevel)
    {
        int openLevels=0;

        // Debug builds unlock every level.
        if (Debug.isDebugBuild)
        {
            openLevels = PlayerData.allLevelCount;
        }
        else
        {
            openLevels = curMaxLevel;
        }

        // Unlocked buttons hide their lock image (child 1) and show their label; locked ones do
        // the reverse.
        for (int i = 0; i < lvl_buttons.Length; i++)
        {
            if (i < openLevels)
            {
                lvl_buttons[i].interactable = true;
                lvl_buttons[i].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
                lvl_buttons[i].GetComponentInChildren<Text>().enabled = true;
            }
            else
            {
                lvl_buttons[i].interactable = false;
                lvl_buttons[i].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = true;
                lvl_buttons[i].GetComponentInChildren<Text>().enabled = false;
            }
        }

        // A stored highest level of 0 is treated as 1. For example, highest 4 marks button index 3
        // as opened.
        if (curMaxLevel - 1 < 0) curMaxLevel++;

        lvl_buttons[curMaxLevel - 1].interactable = true;
        lvl_buttons[curMaxLevel - 1].GetComponent<Image>().sprite = lvl_opened;

        // The first level's button always shows as unlocked, whatever the progress.
        lvl_buttons[0].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
        lvl_buttons[0].GetComponentInChildren<Text>().enabled = true;

    }

    public void SetCarType(string type) //Null method just for the button's prefab
    {

    }

    public void SetCarType(CarType type)
    {
        carType = type;
        thisIsCar = (int)type;
    }

    public void StartGame()
    {
        loading.SetActive(true);
        LoadLevel(currentLevel, levelName);
    }

    /// <summary>
    /// Only records the level and plays a tap; StartGame uses the level later.
    /// </summary>
    public void LoadLevel(int lvl)
    {
        currentLevel = lvl;
        TapSound.Instance.PlayTapSound();
    }

    /// <summary>
    /// Saves the regime and mission level before loading the scene by name.
    /// </summary>
    void LoadLevel(int lvl, string scene)
    {
        PlayerData.GameRegime = gameRegime;
        PlayerData.missionLevel = lvl;
        PlayerData.instance.SaveData();
        SceneManager.LoadScene(scene);
        TapSound.Instance.PlayTapSound();
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        // Wipes all PlayerPrefs, not just this menu's data.
        PlayerPrefs.DeleteAll();
    }
}
