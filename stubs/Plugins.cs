// Stand-ins for outside plug-ins that are not rebuilt: the ad service (MIBEVO_Show), the store's
// rating dialog (AppAdvisory.VSRATE) and the rain effect (DigitalRuby.RainMaker). They print what
// would show.
using System;
using UnityEngine;

/// <summary>
/// The ad service. A rewarded ad stands for one watched to its end.
/// </summary>
public class MIBEVO_Show
{
    static MIBEVO_Show instance;

    public static MIBEVO_Show Instance
    {
        get
        {
            if (instance == null)
                instance = new MIBEVO_Show();
            return instance;
        }
    }

    public static event Action IncentivizedComplited;

    public static bool IncentivizedAvailable
    {
        get { return true; }
    }

    public bool show_on_timer;

    public void ShowNow()
    {
        Debug.Log("Ad: an interstitial ad would show");
    }

    public void ShowIncentivized()
    {
        Debug.Log("Ad: a rewarded ad was watched");
        if (IncentivizedComplited != null)
            IncentivizedComplited();
    }
}

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsMessage()
        {
            Debug.Log("Rate us: the store's rating dialog would ask for a rating");
        }
    }
}

namespace DigitalRuby.RainMaker
{
    public class RainScript : MonoBehaviour
    {
    }
}
