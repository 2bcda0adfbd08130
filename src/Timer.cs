/*
 * Mission countdown shared with TaskController. SetCountDown arms it with a time and subscribes to
 * mission completion, StartCountDown later runs the coroutine that ticks once per second, and
 * TurnOff stops and hides it. When the time runs out, the mission is lost as out of time unless it
 * was completed first, in which case the timer object is hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a mission level with its time limit in seconds, as read by StoryTimer.
/// </summary>
[Serializable]
public class MissionTimeData
{
    public int level;
    public int time;
}

public class Timer : MonoBehaviour
{
    public Text timerText;
    public GameObject timerObj;
    public float residualTime;
    public bool timerActive;
    public MissionTimeData[] levelTimeData;
    bool missionComplete;
    int missionNumber;

    public void TurnOff()
    {
        // Stopping the coroutine means a turned-off timer can no longer raise TimeRunOut.
        StopAllCoroutines();
        timerText.gameObject.SetActive(false);
        timerObj.SetActive(false);
        timerActive = false;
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

    /// <summary>
    /// Each call subscribes once and starts a new mission, so an earlier completion does not count.
    /// </summary>
    public void SetCountDown(float seconds)
    {
        residualTime = seconds;
        TimeSpan t = TimeSpan.FromSeconds(residualTime);
        timerText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

        timerObj.SetActive(true);
        missionComplete = false;
        TimeRunOut -= OnTimeRunOut;
        TimeRunOut += OnTimeRunOut;
        GameManager.instance.taskController.MissionCompleted -= PlayerCompletedMission;
        GameManager.instance.taskController.MissionCompleted += PlayerCompletedMission;
    }

    public void StartCountDown()
    {
        StartCoroutine(CountDown());
    }

    public event Action TimeRunOut;

    IEnumerator CountDown()
    {
        // The value is re-read each second, so AddTime or deductions such as the 30 seconds taken
        // on hard impacts apply at the next tick.
        while (residualTime > 0)
        {
            yield return new WaitForSeconds(1f);
            residualTime--;
            UpdateText();

            // The timer display is shown again on every tick.
            timerObj.SetActive(true);
            timerText.gameObject.SetActive(true);
            timerText.enabled = true;
        }

        if(TimeRunOut != null)
        {
            TimeRunOut();
        }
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
