/*
 * Drives an Animator bool parameter from trigger contacts: it becomes true when a Player-tagged
 * collider enters this trigger and false when one leaves.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {

    public Animator Animator;
    public string NameOfTrigger; 

    //Анимация выезда из завода
    void OnTriggerEnter(Collider coll)
    {
        print(coll.gameObject.tag);
        if (coll.gameObject.CompareTag("Player"))
        {
            Animator.SetBool(NameOfTrigger, true);
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            Animator.SetBool(NameOfTrigger, false);
        }
    }
}
