/*
 * Damps sudden velocity jumps of an assigned rigidbody, once every two physics steps, from a
 * coroutine started on enable. If a sample differs from the saved velocity by more than
 * RangeLimitChange, the velocity is set back to the saved one scaled by downChange, or by
 * downChange squared when the jump is at least twice the limit. With the defaults, a jump from
 * (10,0,0) to (10.7,0,0) gives (9,0,0).
 */
using UnityEngine;
using System.Collections;

public class SimpleKostilBody : MonoBehaviour
{
    /// <summary>
    /// Must be assigned in the Inspector; unlike the fuller variant, nothing here fetches it.
    /// </summary>
    public Rigidbody SelfRigidbody;
    public Vector3 curentVelosVector3 = new Vector3();
    public Vector3 oldVelosVector3 = new Vector3();
    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;
    void OnEnable()
    {
        StartCoroutine(updte());
    }
    IEnumerator updte()
    {
        while (true)
        {
            curentVelosVector3 = SelfRigidbody.velocity;
            yield return new WaitForFixedUpdate();
            float distansDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);

            if (distansDelta > RangeLimitChange)
            {
                if (distansDelta < RangeLimitChange * 2)
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y * downChange, oldVelosVector3.z * downChange);
                }
                else
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange * downChange, oldVelosVector3.y * downChange * downChange, oldVelosVector3.z * downChange * downChange);
            }
            oldVelosVector3 = SelfRigidbody.velocity;
            yield return new WaitForFixedUpdate();
        }
    }
}
