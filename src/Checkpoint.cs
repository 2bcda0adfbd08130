/*
 * One checkpoint in a chain: the first time a Player-tagged collider enters it, it passes its next
 * target and itself to the task controller. It then either activates the next checkpoint and hides
 * itself, or hides the navigation arrow when no next target is set.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    [SerializeField]
    public Transform newTarget;

    /// <summary>
    /// Set on the first player entry so that later entries do nothing, even while this object is
    /// still active.
    /// </summary>
    bool reached;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !reached)
        {
            reached = true;
            GameManager.instance.taskController.SetNewTarget(newTarget, this);

            // A null newTarget marks the last checkpoint, so there is nothing left for the arrow
            // to point at.
            if (newTarget == null)
            {
                GameManager.instance.taskController.arrow.gameObject.SetActive(false);
            }
            else
            {
                newTarget.gameObject.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }
}
