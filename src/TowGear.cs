/*
 * Runs the tow vehicle's forward/reverse switch. The button flips a two-position scrollbar, and
 * ChangeGear sets the controller to automatic forward driving at 0 or to reverse in gear 0 at 1.
 * For car1, car2 and car3 it also turns on diff lock and low gear through GameManager and hides
 * their on/off buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowGear : MonoBehaviour
{
    public Scrollbar gearBoxScrollbar;
    public Button gearBoxButton;

    private RCCCarControllerV2 rcc;

    void Start()
    {
        rcc = GameManager.instance.playerTransform.GetComponent<RCCCarControllerV2>();

        // Clearing listeners first leaves this handler as the button's only one.
        gearBoxButton.onClick.RemoveAllListeners();
        gearBoxButton.onClick.AddListener(() =>
        {
            // The switch works only while currentGear is below 2.
            if (rcc.currentGear < 2)
            {
                // The value is rounded first, so 0.4 counts as 0 and flips to 1, which is reverse.
                gearBoxScrollbar.value = Mathf.RoundToInt(gearBoxScrollbar.value) == 0 ? 1 : 0;
                ChangeGear(gearBoxScrollbar.value);
            }
        });
        CarType cType = GameManager.instance.playerCar.type;
        if (cType == CarType.car1 || cType == CarType.car2 || cType == CarType.car3)
        {
            GameManager.instance.DiffLock();
            GameManager.instance.LowGear();
            GameManager.instance.lowOnButton.SetActive(false);
            GameManager.instance.lowOffButton.SetActive(false);
            GameManager.instance.diffLockOnButton.SetActive(false);
            GameManager.instance.diffLockOffButton.SetActive(false);
        }
    }

    void ChangeGear(float val)
    {
        int v = Mathf.RoundToInt(val);
        if (v == 0)
        {
            gearBoxScrollbar.value = 0;
            rcc.changingGear = false;
            rcc.automaticGear = true;
            rcc.reverseGear = false;
        }
        else
        {
            gearBoxScrollbar.value = 1;
            rcc.changingGear = false;
            rcc.automaticGear = false;
            rcc.currentGear = 0;
            rcc.reverseGear = true;
        }
    }
}
