using UnityEngine;

/// <summary>
/// The logging truck's crane; the steering upgrade raises its sensitivity.
/// </summary>
public class LoggingTruckManipulator : MonoBehaviour
{
    public float sensitivity = 1f;
}
