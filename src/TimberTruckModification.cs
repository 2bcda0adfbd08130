/*
 * Applies stored upgrades to a timber truck: torque and brake bonuses go to the controller, and a
 * fifth of the steering bonus goes to manipulator sensitivity.
 */
using UnityEngine;

[RequireComponent(typeof(TimberTruckManipulator))]
public class TimberTruckModification : Modifications
{
    protected override void DoModification()
    {
        rcc.engineTorque += engineModification;
        rcc.brake += brakeModification;

        TimberTruckManipulator manipulator = gameObject.GetComponent<TimberTruckManipulator>();
        manipulator.sensitivity += steerModification / 5;
    }
}
