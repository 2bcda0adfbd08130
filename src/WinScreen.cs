/*
 * Victory panel. Show pauses the game, activates the panel and shows the next button unless the
 * last level is reached. It then plays the win sound and animation and starts counting the reward
 * up from zero over money_anim_time seconds. The count-up uses unscaled time, so it keeps running
 * while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour {

    public Text money;
    public Animator anim;

    int reward;
    public Button next;
    float money_anim_time = 1;

    [ContextMenu("Show")]
    public void Show(int reward) {
        GameManager.instance.Pause();
        gameObject.SetActive(true);
        next.gameObject.SetActive(PlayerData.missionLevel != PlayerData.allLevelCount);
        AudioManager.instance.PlaySound("win");
        this.reward = reward;
        anim.Play("WinScreen");       
        AE_ShowMoney();
    }

    public void AE_ShowMoney() {
        StartCoroutine("cr_MoneyTick");
    }

    IEnumerator cr_MoneyTick() {
        float t = 0;
        int val_at_tick = 0;
        // With a reward of 500, the label shows 250 at t = 0.5. Since t never reaches the end
        // inside the loop, the exact reward is written once the loop finishes.
        while (t < money_anim_time) {
            float percent = t / money_anim_time;
            val_at_tick = (int)(reward * percent);
            money.text = val_at_tick.ToString();
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        money.text = reward.ToString();
    }
}
