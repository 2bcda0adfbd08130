// Stand-in for the car-controller package (RCC): vehicle physics is not rebuilt. These classes hold
// what the game sets and reads, and the dashboard's tow button switches towing on the player's car.
using System;
using UnityEngine;

/// <summary>
/// A car's controller: engine, brakes, gears and the switches the game sets.
/// </summary>
public class RCCCarControllerV2 : MonoBehaviour
{
    public float engineTorque = 1000f;
    public float maxspeed = 120f;
    public float brake = 2000f;
    public float steerHelper = 0.1f;
    public bool automaticGear = true;
    public int currentGear;
    public bool changingGear;
    public bool reverseGear;
    public bool difflock;
    public bool headLightsOn;
    public bool steeringWheelControl;
    public bool useAccelerometerForSteer;
    public bool towOn;
    public bool towCoupled;
}

/// <summary>
/// The chase camera that follows playerCar.
/// </summary>
public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public float distance = 10f;
    public float height = 5f;

    /// <summary>
    /// Nothing to set up without a renderer.
    /// </summary>
    public void Init()
    {
    }
}

/// <summary>
/// The camera that orbits target.
/// </summary>
public class RCCCameraOrbit : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// Nothing to set up without a renderer.
    /// </summary>
    public void Init()
    {
    }
}

public class RCCWheelCollider : MonoBehaviour
{
}

public class RCCTruckTrailer : MonoBehaviour
{
}

/// <summary>
/// The dashboard's tow button. A press switches towOn of the player's car, the enabled car
/// controller; switching it off raises CarDecouple.
/// </summary>
public class RCCUIDashboardButton : MonoBehaviour
{
    public event Action CarDecouple;

    public void OnClicked()
    {
        foreach (var car in FindObjectsOfType<RCCCarControllerV2>())
        {
            if (!car.enabled)
                continue;
            car.towOn = !car.towOn;
            if (!car.towOn && CarDecouple != null)
                CarDecouple();
            return;
        }
    }
}
