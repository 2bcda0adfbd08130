using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The countdown before a timed mission. It counts its seconds down, then raises OnTimerEnd, on
/// which TaskController starts the mission timer.
/// </summary>
public class ReversTimer : MonoBehaviour
{
    public static System.Action OnTimerEnd;

    public Text timerText;
    public int seconds = 3;

    void Start()
    {
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        timerText.gameObject.SetActive(true);
        for (int i = seconds; i > 0; i--)
        {
            timerText.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }
        timerText.gameObject.SetActive(false);

        if (OnTimerEnd != null)
        {
            OnTimerEnd();
        }
    }
}
