/*
 * On Start, subscribes to the player's TowController so that each CarCoupled event, whatever car
 * name it carries, passes newTarget to the task controller and activates it.
 */
using UnityEngine;

public class SetNewTarget : MonoBehaviour
{
    [SerializeField] private Transform newTarget;
    
    private TowController tow;
    // Start is called before the first frame update
    void Start()
    {
        tow = GameManager.instance.playerTransform.GetComponent<TowController>();
        tow.CarCoupled += (string name) =>
        {
            GameManager.instance.taskController.SetNewTarget(newTarget, this);
            newTarget.gameObject.SetActive(true);
        };
    }
}
