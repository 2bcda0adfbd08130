/*
 * Applies stored upgrades to a logging truck: torque and brake bonuses go to the controller, and a
 * fifth of the steering bonus goes to manipulator sensitivity.
 */
using UnityEngine;

[RequireComponent(typeof(LoggingTruckManipulator))]
public class LoggingTruckModification : Modifications
{
    protected override void DoModification()
    {
        rcc.engineTorque += engineModification;
        rcc.brake += brakeModification;

        LoggingTruckManipulator manipulator = gameObject.GetComponent<LoggingTruckManipulator>();
        manipulator.sensitivity += steerModification / 5;
    }
}
