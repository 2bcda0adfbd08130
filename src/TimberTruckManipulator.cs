using UnityEngine;

/// <summary>
/// The timber truck's crane; the steering upgrade raises its sensitivity.
/// </summary>
public class TimberTruckManipulator : MonoBehaviour
{
    public float sensitivity = 1f;
}
