/*
 * Drives the garage screen. While enabled, it swaps the garage camera in for the main one, lets
 * the player step through the cars in PlayerData, and shows the selected car's model, stats and
 * buy-or-go button. numberCar indexes CarList, Brakes, Tires and Clearance in parallel with
 * PlayerData.instance.playerCars, and SetCurrentCar flags only the chosen car as current. In
 * Career mode an unbought car must be bought with gold; otherwise the button saves and starts the
 * game through MenuController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GarageMenu : MonoBehaviour
{
    public static GarageMenu instance;

    //UI Elements
    public Text MoneyText;
    public Text CostText;
    public Text EngineText;
    public Text BreaksText;
    public Text TiresText;
    public Text InfoText;

    public Button EarnButton; //Active only in Casrier mode
    public Button UpgradeButton;
    public Button LeftButton;
    public Button RightButton;

    public GameObject cheatButton;

    //Car System
    public GameObject CameraGameObject;
    public GameObject MainCamera;
    public List<GameObject> CarList;

    public List<int> Brakes;
    public List<int> Tires;
    public List<int> Clearance;

    public int upgradeBrake;
    public int upgradeTires;
    public int upgradeClearance;

    public int numberCar;

    int countCar; //Count all cars
    /// <summary>
    /// Makes the first ShowSelectCar reload the index from PlayerData.currentCar, overriding any
    /// earlier value.
    /// </summary>
    bool firstStart;

    private PlayerCar playerCurrentCar;
    private MenuController menu;

    //backgrounds
    public GameObject bg, par1, par2, par3, gold;

    #region Upgrade
    [Header("Buying")]
    [SerializeField] private Button buyButton;
    [SerializeField] private Text buyButtonCostText;
    [SerializeField] private Image buyButtonCoinImage;
    #endregion

    void Awake()
    {
        instance = this;
        firstStart = true;
    }

    void Start()
    {
        countCar = PlayerData.instance.playerCars.Length;
        menu = FindObjectOfType<MenuController>();
        numberCar = PlayerData.currentCar;
    }

    void OnEnable()
    {
        cheatButton.SetActive(Debug.isDebugBuild);
        if (CameraGameObject != null)
        {
            CameraGameObject.SetActive(true);
        }
        if (MainCamera != null)
        {
            MainCamera.SetActive(false);
        }

        countCar = PlayerData.instance.playerCars.Length;
        // Picks the car already flagged current, so the selection carries over between garage
        // visits.
        SetInitialCarNumber();

        SetCurrentCar(numberCar);
        ShowSelectCar();

        bg.SetActive(false);
    }

    void OnDisable()
    {
        if (MainCamera != null)
        {
            MainCamera.SetActive(true);
        }
        if (CameraGameObject != null)
        {
            CameraGameObject.SetActive(false);
        }

        LeftButton.gameObject.SetActive(true);
        RightButton.gameObject.SetActive(true);
        par1.gameObject.SetActive(true);
        par2.gameObject.SetActive(true);
        par3.gameObject.SetActive(true);
        gold.gameObject.SetActive(true);

        bg.SetActive(true);
    }

    public void ClickButtonArrow(int direction)
    {
        // Direction 0 steps left and any other value steps right. ShowSelectCar disables the arrow
        // at each end to keep the index in range.
        if (direction == 0)
        {
            numberCar--;
        }
        else
        {
            numberCar++;
        }
        ShowSelectCar();
    }

    public void UpdateMoneyText()
    {
        MoneyText.text = PlayerData.Gold.ToString();
    }

    public void ShowSelectCar()
    {
        if (firstStart)
        {
            numberCar = PlayerData.currentCar;
            firstStart = false;
        }

        // With 5 cars, index 0 disables Left and index 4 disables Right.
        LeftButton.interactable = numberCar > 0;
        RightButton.interactable = numberCar < countCar - 1;

        SetCurrentCar(numberCar);

        foreach (GameObject item in CarList)
        {
            item.SetActive(false);
        }
        CarList[numberCar].SetActive(true);

        InfoText.gameObject.SetActive(PlayerData.GameRegime == GameRegime.Story);
        EarnButton.gameObject.SetActive(PlayerData.GameRegime == GameRegime.Career);

        UpdateMoneyText();

        // Only Career mode sells cars. An unbought car shows its price, in red when gold is short,
        // and upgrades stay locked until it is bought.
        if (!playerCurrentCar.bought && PlayerData.GameRegime == GameRegime.Career)
        {
            buyButtonCostText.text = playerCurrentCar.price.ToString();
            buyButtonCostText.color = playerCurrentCar.price <= PlayerData.Gold ? Color.white : Color.red;
            buyButtonCoinImage.gameObject.SetActive(true);
            UpgradeButton.interactable = false;
        }
        else
        {
            //если машина хавается то просто пишем GO вместо цены
            buyButtonCostText.text = "GO";
            buyButtonCostText.color = Color.white;
            buyButtonCoinImage.gameObject.SetActive(false);
            UpgradeButton.interactable = true;
        }

        int brake = GetValue(Brakes[numberCar], playerCurrentCar.BrakeUpgrade, 10f);
        int tire = GetValue(Tires[numberCar], playerCurrentCar.SteerUpgrade, 10f);
        int engine = GetValue(Clearance[numberCar], playerCurrentCar.EngineUpgrade, 10f);

        BreaksText.text = "BREAKS: " + brake;
        TiresText.text = "TIRES: " + tire;
        EngineText.text = "ENGINE: " + engine;
    }

    /// <summary>
    /// Adds proc percent of startValue for each upgrade past the first, truncated to int. For
    /// example, base 50, upgradeCount 3 and proc 10 give 50 + 0.5*10*2 = 60, and upgradeCount 0
    /// gives 45.
    /// </summary>
    int GetValue(float startValue, int upgradeCount, float proc)
    {
        int max_upg = upgradeCount - 1;
        float percent = (startValue / 100) * proc * max_upg;
        return (int)(startValue + percent);
    }

	void SetInitialCarNumber ()
	{
		// -1 marks "none found"; if no car is flagged current, car 0 is chosen and flagged.
		numberCar = -1;
		for (int i = 0; i < PlayerData.instance.playerCars.Length; i++) 
		{
			if (PlayerData.instance.playerCars [i].current) 
			{
				numberCar = i;
				break;
			}
		}
		if (numberCar == -1) 
		{
			numberCar = 0;
			PlayerData.instance.playerCars[0].current = true;
		}
	}

    public void SetCurrentCar(int carNumber)
    {
        // Reset first so an out-of-range number leaves no current car; every other car's flag is
        // cleared.
        playerCurrentCar = null;

        for (int i = 0; i < PlayerData.instance.playerCars.Length; i++)
        {
            if (i == carNumber)
            {
                playerCurrentCar = PlayerData.instance.playerCars[i];
                PlayerData.instance.playerCars[i].current = true;
            }
            else
            {
                PlayerData.instance.playerCars[i].current = false;
            }
        }
    }

    public void ClickButtonBuy()
    {
        // A bought car, or any car in Story mode, acts as GO: data is saved and the game started,
        // but only if Start found a MenuController.
        if (playerCurrentCar.bought || PlayerData.GameRegime == GameRegime.Story) //Select car
        {
            if (menu)
            {
                PlayerData.instance.SaveData();
                menu.StartGame();
            }
        }
        else if (PlayerData.Gold >= playerCurrentCar.price) //buy car
        {
            playerCurrentCar.bought = true;
            PlayerData.Gold = PlayerData.Gold - playerCurrentCar.price;
            ShowSelectCar();
            PlayerData.instance.SaveData();
            TapSound.Instance.PlayBuySound();
        }
    }

    public void ClickButtonCheat()
    {
        // Reachable through the cheat button, which OnEnable shows only in debug builds. Adds
        // 10000 gold without saving.
        PlayerData.Gold = PlayerData.Gold + 10000;
        ShowSelectCar();
    }

}
