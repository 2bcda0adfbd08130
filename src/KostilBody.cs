/*
 * Stabilises a rigidbody through a coroutine that runs once every two physics steps. Sudden jumps
 * in velocity are pulled back toward the previous velocity and yaw spin is clamped. A body with a
 * blocked CarEvacuation has its velocity changes slowed further. A trailer's rotation is frozen
 * while its towing car is not moving forward.
 */
using UnityEngine;
using System.Collections;

public class KostilBody : MonoBehaviour
{
    public Rigidbody SelfRigidbody;
    public bool isTrailer;
    public Rigidbody carRigidbody;
    /// <summary>
    /// Reference velocity for the blocked-evacuation smoothing; set in OnEnable and updated at the
    /// end of each blocked pass.
    /// </summary>
    Vector3 currentVel;
    CarEvacuation carEv;

    public Vector3 curentVelosVector3 = new Vector3();
    public Vector3 oldVelosVector3 = new Vector3();
    /// <summary>
    /// A velocity change above this amount counts as a jump; above twice this amount it is damped
    /// twice as hard.
    /// </summary>
    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;
    /// <summary>
    /// Largest yaw angular speed allowed in either direction.
    /// </summary>
    public float angularChange = 0.1f;
    public bool isBot = true;
    void OnEnable()
    {
        carEv = GetComponent<CarEvacuation>();
        SelfRigidbody = GetComponent<Rigidbody>();
        currentVel = SelfRigidbody.velocity;
        StartCoroutine(updte());
    }
    /// <summary>
    /// Each pass samples the velocity, waits one physics step, compares that sample with the
    /// velocity saved at the end of the previous pass, and then waits one more physics step.
    /// </summary>
    IEnumerator updte()
    {
        while (true)
        {
            curentVelosVector3 = SelfRigidbody.velocity;
            yield return new WaitForFixedUpdate();
            float distansDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);

            // With the defaults 0.5 and 0.9: old (10,0,0) and sample (10.7,0,0) differ by 0.7, so
            // the velocity becomes (9,0,0); a sample of (11.5,0,0) differs by 1.5, so it becomes
            // (8.1,0,0).
            if (distansDelta > RangeLimitChange)
            {
                if (distansDelta < RangeLimitChange * 2)
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y * downChange, oldVelosVector3.z * downChange);
                }
                else
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange * downChange, oldVelosVector3.y * downChange * downChange, oldVelosVector3.z * downChange * downChange);
            }
            // Saved after the correction, so the next comparison starts from the damped velocity.
            oldVelosVector3 = SelfRigidbody.velocity;

            // For example, a yaw of 0.3 becomes 0.1 and -0.4 becomes -0.1 with the default limit;
            // the x and z spin are left alone.
            if (SelfRigidbody.angularVelocity.y > angularChange)
                SelfRigidbody.angularVelocity = new Vector3(SelfRigidbody.angularVelocity.x, angularChange, SelfRigidbody.angularVelocity.z);

            if (SelfRigidbody.angularVelocity.y < -angularChange)
                SelfRigidbody.angularVelocity = new Vector3(SelfRigidbody.angularVelocity.x, -angularChange, SelfRigidbody.angularVelocity.z);

            // Runs only when a CarEvacuation component exists and reports block.
            if (carEv && carEv.block)
            {
                if (isBot)
                {
                    if (Mathf.Abs(Mathf.Abs(currentVel.x) - Mathf.Abs(SelfRigidbody.velocity.x)) > 0.01f)
                    {

                        // Each axis moves only 0.5% of the way from the reference toward the
                        // current value and is clamped to [-1, 1]; a reference x of 0 and a
                        // current x of 4 give 0.02.
                        float newSpeed = Mathf.Lerp(currentVel.x, SelfRigidbody.velocity.x, 0.005f);

                        newSpeed = Mathf.Clamp(newSpeed, -1, 1);
                        SelfRigidbody.velocity = new Vector3(newSpeed, SelfRigidbody.velocity.y, SelfRigidbody.velocity.z);
                    }
                }
                if (isBot)
                {
                    if (Mathf.Abs(Mathf.Abs(currentVel.y) - Mathf.Abs(SelfRigidbody.velocity.y)) > 0.01f)
                    {

                        float newSpeed = Mathf.Lerp(currentVel.y, SelfRigidbody.velocity.y, 0.005f);

                        newSpeed = Mathf.Clamp(newSpeed, -1, 1);
                        SelfRigidbody.velocity = new Vector3(SelfRigidbody.velocity.x, newSpeed, SelfRigidbody.velocity.z);
                    }
                }
                if (isBot)
                {
                    if (Mathf.Abs(Mathf.Abs(currentVel.z) - Mathf.Abs(SelfRigidbody.velocity.z)) > 0.01f)
                    {

                        float newSpeed = Mathf.Lerp(currentVel.z, SelfRigidbody.velocity.z, 0.005f);

                        newSpeed = Mathf.Clamp(newSpeed, -1, 1);
                        SelfRigidbody.velocity = new Vector3(SelfRigidbody.velocity.x, SelfRigidbody.velocity.y, newSpeed);
                    }
                }
                // The reference is updated even when isBot is false.
                currentVel = SelfRigidbody.velocity;
            }
            if (isTrailer && carRigidbody != null)
            {
                // The trailer stops rotating while the towing car's forward speed rounds to 0,
                // that is, while it is below 0.005 in magnitude.
                if (System.Math.Round(carRigidbody.transform.InverseTransformDirection(carRigidbody.velocity).z, 2) == 0)
                {
                    SelfRigidbody.angularVelocity = Vector3.zero;
                    SelfRigidbody.freezeRotation = true;
                }
                else
                {
                    SelfRigidbody.freezeRotation = false;
                }
            }
            else
            {
                SelfRigidbody.freezeRotation = false;
            }


            yield return new WaitForFixedUpdate();
        }
    }
}
