/*
 * Garage upgrade screen. On enable it picks the car to upgrade: the current car in Career, or the
 * car of the menu's selected type otherwise. It shows that car only in Free mode, turns on the
 * garage camera and toggles the mode-specific buttons. UpdateValues fills the labels from the
 * car's three upgrade levels and the PlayerData price lists. Each upgrade handler checks that the
 * level is below the list length and that gold covers the price at that level, then deducts the
 * gold, raises the level, refreshes the labels, saves and plays the upgrade sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController : MonoBehaviour
{
    public MenuController menu;
    public Text moneyText;

    public Text engineText;
    public Text breaksText;
    public Text steerText;
    public Text engineLevelText;
    public Text breaksLevelText;
    public Text steerLevelText;

    public GameObject missionButton;
    public GameObject garageButton;

    public GameObject garageCamera;

    public Button engineButton;
    public Button breaksButton;
    public Button towButton;
    public Button go;
    
    /// <summary>
    /// Assigned in OnEnable; UpdateValues and the upgrade handlers expect it to be set.
    /// </summary>
    private PlayerCar plCar;
    

    private void OnEnable()
    {
        if (menu.gameRegime == GameRegime.Career)
        {
            plCar = PlayerData.instance.GetCurrentCar();

            go.gameObject.SetActive(false);
        }
        else
        {
            go.gameObject.SetActive(true);
            plCar = PlayerData.instance.GetCarOfType(menu.carType);
        }

        // All cars are hidden first, so at most the Free-mode car is visible, and Career and Story
        // leave every car hidden.
        for (int i = 0; i < menu.gm.CarList.Count; i++)
        {
            menu.gm.CarList[i].SetActive(false);
        }
        garageCamera.SetActive(true);

        switch (menu.gameRegime)
        {
            case GameRegime.Free:
                menu.gm.CarList[(int)menu.carType].SetActive(true);
                break;
            case GameRegime.Career:
                break;
            default:
                break;
        }

        missionButton.SetActive(menu.gameRegime == GameRegime.Story);
        garageButton.SetActive(menu.gameRegime == GameRegime.Career);


        UpdateValues();
    }

    private void UpdateValues()
    {
        moneyText.text = PlayerData.Gold.ToString();

        // Each price list is indexed by the current level, so level 2 shows the price at index 2,
        // which is the cost of the next upgrade.
        engineText.text = PlayerData.EngineUpgrade[plCar.EngineUpgrade].ToString();
        breaksText.text = PlayerData.BreaksUpgrade[plCar.BrakeUpgrade].ToString();
        steerText.text = PlayerData.SteerUpgrade[plCar.SteerUpgrade].ToString();
        
        engineLevelText.text = "LEVEL " + plCar.EngineUpgrade.ToString(); 
        breaksLevelText.text = "LEVEL " + plCar.BrakeUpgrade.ToString();
        steerLevelText.text = "LEVEL " + plCar.SteerUpgrade.ToString();

        // A level equal to the list length means every step is bought, so the button hides; with 5
        // prices, level 5 hides it.
        if (plCar.EngineUpgrade == PlayerData.EngineUpgrade.Count)
        {
            engineButton.gameObject.SetActive(false);
        }
        else
        {
            engineButton.gameObject.SetActive(true);
        }
        if (plCar.BrakeUpgrade == PlayerData.BreaksUpgrade.Count)
        {
            breaksButton.gameObject.SetActive(false);
        }
        else
        {
            breaksButton.gameObject.SetActive(true);
        }
        if (plCar.SteerUpgrade == PlayerData.SteerUpgrade.Count)
        {
            // towButton serves as the steering upgrade button here.
            towButton.gameObject.SetActive(false);
        }
        else
        {
            towButton.gameObject.SetActive(true);
        }
    }

    public void UpgradeEngine()
    {
        // The length check runs first, so the price lookup stays inside the list. For example,
        // with 100 gold and a price of 80 at level 1, gold drops to 20 and the level becomes 2.
        if (plCar.EngineUpgrade < PlayerData.EngineUpgrade.Count
                   && PlayerData.EngineUpgrade[plCar.EngineUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.EngineUpgrade[plCar.EngineUpgrade];
            
                plCar.EngineUpgrade++;
            UpdateValues();
            // Saving comes after both the gold and the level have changed, so the stored data
            // reflects the completed purchase.
            PlayerData.instance.SaveData();
            TapSound.Instance.PlayUpgradeSound();
        }
    }

    public void UpgradeBreaks()
    {
        if (plCar.BrakeUpgrade < PlayerData.BreaksUpgrade.Count
            && PlayerData.BreaksUpgrade[plCar.BrakeUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.BreaksUpgrade[plCar.BrakeUpgrade];
            
            plCar.BrakeUpgrade++;
            UpdateValues();
            PlayerData.instance.SaveData();
            TapSound.Instance.PlayUpgradeSound();
        }
    }

    public void UpgradeSteering()
    {
        if (plCar.SteerUpgrade < PlayerData.SteerUpgrade.Count
            && PlayerData.SteerUpgrade[plCar.SteerUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.SteerUpgrade[plCar.SteerUpgrade];
            
            plCar.SteerUpgrade++;
            UpdateValues();
            PlayerData.instance.SaveData();
            TapSound.Instance.PlayUpgradeSound();
        }
    }
}
