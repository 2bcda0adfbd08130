using UnityEngine;
using Animals;

public class NavigationArrow : Controller
{
    private static NavigationArrow _instance;

    /// <summary>
    /// Looks the arrow up in the scene on first use and caches it; Unity's null check triggers a
    /// new lookup after the cached one is destroyed.
    /// </summary>
    public static NavigationArrow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<NavigationArrow>();
            }

            return _instance;
        }
    }

    public Transform targetPos;

    public void StartArrow(Transform target)
    {
        // Setting the target and activating the object together makes Update start steering the
        // arrow on the next frame.
        targetPos = target;
        gameObject.SetActive(true);
    }

    public void OffArrow()
    {
        targetPos = null;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (targetPos != null)
        {
            transform.LookAt(targetPos);
            // Only the yaw from LookAt is kept; pitch is fixed at -25 degrees, which tilts the
            // forward axis upward, and roll is 0.
            transform.rotation = Quaternion.Euler(-25, transform.eulerAngles.y, 0);

        }
    }   
}
