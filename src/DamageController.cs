/*
 * Tracks the player car's remaining hits: Init resets the counter and routes every DamageDetecter
 * under the car view to HandleDamage, which shows a popup, updates the counter text and ends the
 * game at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageController : MonoBehaviour
{
    public GameObject damageObj;
    public Text damageText;
    public bool damageActive;
    public int collisionsCount = 3;
    public float minimumCollisionForce = 5f;

    private int durability;

    public void Deactivate()
    {
        damageObj.SetActive(false);
    }

    public void Init()
    {
        durability = collisionsCount;
        damageObj.SetActive(false);
        damageActive = true;
        damageText.text = durability + "/" + collisionsCount;
        DamageDetecter[] damageDetecters = GameManager.instance.playerCar.view.GetComponentsInChildren<DamageDetecter>();
        foreach(DamageDetecter dd in damageDetecters)
        {
            Debug.Log("add HandleDamage");
            // Assignment replaces any earlier handler, so calling Init again does not stack
            // callbacks.
            dd.OnGetDamage = HandleDamage;
        }
    }


    public void HandleDamage()
    {
        GameManager.instance.Popup("Damaged");
        durability--;
        damageText.text = durability + "/" + collisionsCount;
        // With collisionsCount 3, the third hit shows 0/3 and triggers GameOver.
        if (durability <= 0)
        {
            Debug.Log("Lose at damage controller");
            GameManager.instance.GameOver(LoseType.cargoCrush);
        }
    }
}
