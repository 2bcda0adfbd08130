/*
 * Runs a story-mode mission countdown. Start looks for a levelTimeData entry matching the current
 * mission level and, only in story regime, shows the timer and starts a coroutine that ticks once
 * per second. When the count reaches zero, TimeRunOut fires and the mission is lost as out of
 * time, unless the task controller has already reported completion, in which case the timer object
 * is hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StoryTimer : MonoBehaviour
{
    public Text timerText;
    public GameObject timerObj;
    public float residualTime;
    public bool timerActive;
    public MissionTimeData[] levelTimeData;
    bool missionComplete;

    void Start()
    {
        timerText.gameObject.SetActive(false);
        timerObj.SetActive(false);
        timerActive = false;
        int storyMissionNumber = -1;
        for (int i = 0; i < levelTimeData.Length; i++)
        {
            // If several entries match, the last matching index is the one counted down.
            if (PlayerData.missionLevel == levelTimeData[i].level && PlayerData.GameRegime == GameRegime.storyRegime)
            {
                storyMissionNumber = i;
                timerText.gameObject.SetActive(true);
                timerObj.SetActive(true);
                timerActive = true;
                TimeRunOut += OnTimeRunOut;
            }
        }

        if (storyMissionNumber != -1)
        {
            StartCountDown(levelTimeData[storyMissionNumber].time);
        }

        GameManager.instance.taskController.MissionCompleted += PlayerCompletedMission;
    }

    void PlayerCompletedMission()
    {
        missionComplete = true;
    }

    private void OnTimeRunOut()
    {
        if (!missionComplete)
        {
            GameManager.instance.GameOver(LoseType.outOfTime);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void StartCountDown(float seconds)
    {
        residualTime = seconds;
        TimeSpan t = TimeSpan.FromSeconds(residualTime);
        // Only minutes and seconds are shown, so 95 seconds reads "01:35" and hours are dropped.
        timerText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        StartCoroutine(CountDown());
    }

    public event Action TimeRunOut;

    IEnumerator CountDown()
    {
        // The loop re-reads residualTime each tick, so AddTime or outside changes apply at the
        // next second; 2.5 seconds ticks to 1.5, then 0.5, then -0.5, which UpdateText clamps to
        // 0.
        while (residualTime > 0)
        {
            yield return new WaitForSeconds(1f);
            residualTime--;
            UpdateText();
        }
        TimeRunOut();
    }

    void UpdateText()
    {
        if (residualTime < 0)
        {
            residualTime = 0;
        }
        TimeSpan t = TimeSpan.FromSeconds(residualTime);
        timerText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
    }

    public void AddTime(float amountOfTime)
    {
        residualTime += amountOfTime;
    }
}
