/*
 * Reports a hit to OnGetDamage when this object collides at a relative speed at or above the
 * damage controller's minimumCollisionForce.
 */
using UnityEngine;

public class DamageDetecter : MonoBehaviour
{
    public System.Action OnGetDamage;
    private void OnCollisionEnter(Collision collision)
    {
        Debug.LogFormat("OnGetDamage={0} collision.contacts.Length={1} collision.relativeVelocity.magnitude={2}", OnGetDamage, collision.contacts.Length, collision.relativeVelocity.magnitude);
        // With a threshold of 5, an impact at 4.2 is ignored, and collisions without contact
        // points are ignored too.
        if (OnGetDamage == null || collision.contacts.Length < 1 || collision.relativeVelocity.magnitude < GameManager.instance.damageController.minimumCollisionForce)
        {
            return;
        }
        //get damage!
        if (OnGetDamage != null)
        {
            Debug.Log("get damage at DamageDetecter " + this.ToString());
            OnGetDamage();
        }
    }
}
