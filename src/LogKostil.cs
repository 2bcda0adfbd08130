/*
 * Holds an array of log rigidbodies and caches the CarEvacuation component on this object at
 * Start.
 */
using UnityEngine;

public class LogKostil : MonoBehaviour
{
    private CarEvacuation ce;
    public Rigidbody[] logs;

    void Start()
	{
        ce = GetComponent<CarEvacuation>();
	}

    void FixedUpdate()
	{
	}
}
