/*
 * Runs the reward-doubling panel around MIBEVO_Show's incentivized content. While enabled, it
 * subscribes to the completion event, points the button at ShowIncentivized and polls availability
 * to show or hide the button. On completion, the task reward is added to gold and saved, the panel
 * shows twice that amount, and the button is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DoubleReward : MonoBehaviour
{
    public Text money;
    public Button doubleReward;

    private int reward;
    private int reward2;

    public ScaleObject scaleObject;

    private float money_anim_time = 1f;

    public void Show2(int reward)
    {
        GameManager.instance.Pause();
        gameObject.SetActive(true);
        this.reward2 = reward;
    }

    public void DoubleReaward()
    {
        Debug.Log("INSIDE DOUBLE REWARD");
        reward = GameManager.instance.taskController.currentTask.reward;
        print("PlayerData.missionLevel = " + PlayerData.missionLevel);
        print("reward = " + reward);
        // A zero task reward falls back to 150, so a reward of 0 adds 150 gold and the label shows
        // 300.
        if (reward != 0)
        {
            reward2 = reward;
        }
        else
        {
            reward2 = 150;
        }
        PlayerData.Gold += reward2;
        PlayerData.instance.SaveData();
        money.text = (reward2*2).ToString();
        Show2(reward2);
        doubleReward.interactable = false;
        scaleObject.StopScale();
    }

    IEnumerator UpdateThis()
    {
        // Debug builds always show the button; other builds follow availability, rechecked every
        // 0.5 seconds.
        while (enabled || !MIBEVO_Show.IncentivizedAvailable)
        {
            yield return new WaitForSeconds(0.5f);
            if (Debug.isDebugBuild)
            {
                doubleReward.gameObject.SetActive(true);
            }
            else
            {
                doubleReward.gameObject.SetActive(MIBEVO_Show.IncentivizedAvailable);
            }
        }
    }

    void OnEnable()
    {
        MIBEVO_Show.IncentivizedComplited += DoubleReaward;
        // Clearing listeners first keeps repeated enables from stacking duplicate click handlers.
        doubleReward.onClick.RemoveAllListeners();
        doubleReward.onClick.AddListener(GetDoubleReward);
        StartCoroutine(UpdateThis());
    }

    void OnDisable()
    {
        MIBEVO_Show.IncentivizedComplited -= DoubleReaward;
    }

    public void GetDoubleReward()
    {
        MIBEVO_Show.Instance.ShowIncentivized();
    }

    public void AE_ShowMoney_FENVELOR()
    {
        StartCoroutine("cr_MoneyTick_FENVELOR");
    }

    /// <summary>
    /// Counts the label up from 0 to reward over money_anim_time in unscaled time, so it also runs
    /// at time scale zero. It then shows reward2 and adds reward2 minus reward to gold; after
    /// DoubleReaward with a nonzero task reward, that difference is 0.
    /// </summary>
    IEnumerator cr_MoneyTick_FENVELOR()
    {
        float t = 0f;

        int val_at_tick = 0;

        while (t < money_anim_time)
        {
            float percent = t / money_anim_time;

            val_at_tick = (int)(reward * percent);
            money.text = val_at_tick.ToString();

            t += Time.unscaledDeltaTime;

            yield return null;
        }

        money.text = reward2.ToString();
        PlayerData.Gold += reward2 - reward;
        PlayerData.instance.SaveData();
    }
}
