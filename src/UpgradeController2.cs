/*
 * Upgrade shop panel for the current car. Each time it is enabled, it loads the car and refreshes
 * prices, levels and gold. The three buy methods share one pattern: check that the level is below
 * the list's Count and that the price is affordable, then deduct gold, raise the level, refresh
 * the panel and save. A button is disabled once its level equals its list's Count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController2 : MonoBehaviour
{
    public Text moneyText;

    public Text engineText;
    public Text breaksText;
    public Text steerText;

    public Text engineLevelText;
    public Text breaksLevelText;
    public Text steerLevelText;

    public Button engineButton;
    public Button breaksButton;
    public Button towButton;

    PlayerCar plCar;

    /// <summary>
    /// Re-read on every enable, so switching cars before reopening the panel shows the new car's
    /// levels.
    /// </summary>
    void OnEnable()
    {
        plCar = PlayerData.instance.GetCurrentCar();
        UpdateValues();
    }

    void UpdateValues()
    {
        moneyText.text = PlayerData.Gold.ToString();
        // Each upgrade list is keyed by level from 1 to its Count, so the current level reads the
        // price of its next step.
        engineText.text = PlayerData.EngineUpgrade[plCar.EngineUpgrade].ToString();
        breaksText.text = PlayerData.BreaksUpgrade[plCar.BrakeUpgrade].ToString();
        steerText.text = PlayerData.SteerUpgrade[plCar.SteerUpgrade].ToString();

        engineLevelText.text = "LEVEL " + plCar.EngineUpgrade.ToString();
        breaksLevelText.text = "LEVEL " + plCar.BrakeUpgrade.ToString();
        steerLevelText.text = "LEVEL " + plCar.SteerUpgrade.ToString();

        if (plCar.EngineUpgrade == PlayerData.EngineUpgrade.Count)
        {
            engineButton.interactable = false;
        }
        else
        {
            engineButton.interactable = true;
        }
        if (plCar.BrakeUpgrade == PlayerData.BreaksUpgrade.Count)
        {
            breaksButton.interactable = false;
        }
        else
        {
            breaksButton.interactable = true;
        }
        // The steering upgrade is controlled by the button named towButton.
        if (plCar.SteerUpgrade == PlayerData.SteerUpgrade.Count)
        {
            towButton.interactable = false;
        }
        else
        {
            towButton.interactable = true;
        }
    }

    public void UpgradeEngine()
    {
        // With gold 500 and a price of 300, the level is bought and 200 remains; a price of 600
        // does nothing.
        if (plCar.EngineUpgrade < PlayerData.EngineUpgrade.Count && PlayerData.EngineUpgrade[plCar.EngineUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.EngineUpgrade[plCar.EngineUpgrade];
            plCar.EngineUpgrade++;
            UpdateValues();
            PlayerData.instance.SaveData();
        }
    }

    public void UpgradeBreaks()
    {
        if (plCar.BrakeUpgrade < PlayerData.BreaksUpgrade.Count && PlayerData.BreaksUpgrade[plCar.BrakeUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.BreaksUpgrade[plCar.BrakeUpgrade];
            plCar.BrakeUpgrade++;
            UpdateValues();
            PlayerData.instance.SaveData();
        }
    }

    public void UpgradeSteering()
    {
        if (plCar.SteerUpgrade < PlayerData.SteerUpgrade.Count && PlayerData.SteerUpgrade[plCar.SteerUpgrade] <= PlayerData.Gold)
        {
            PlayerData.Gold -= PlayerData.SteerUpgrade[plCar.SteerUpgrade];
            plCar.SteerUpgrade++;
            UpdateValues();
            PlayerData.instance.SaveData();
        }
    }
}
