/*
 * Base for vehicle tuning. On Start it reads the player car's upgrade levels, turns them into
 * bonuses and hands them to DoModification, which subclasses override to apply them their own way.
 */
using UnityEngine;

[RequireComponent(typeof(RCCCarControllerV2))]
public abstract class Modifications : MonoBehaviour
{
    protected RCCCarControllerV2 rcc;

    protected float engineModification;
    protected float brakeModification;
    protected float steerModification;

    private void Start()
    {
        rcc = gameObject.GetComponent<RCCCarControllerV2>();
        var car = PlayerData.instance.GetCarOfType(GameManager.instance.playerCar.type);

        steerModification = car.SteerUpgrade / 10f;
         
        // Each engine or brake level adds 5% of the controller's value as read here, so torque
        // 1000 at level 3 gives 1000 * 3 * 0.05 = 150 extra, and steering level 4 gives 0.4.
        engineModification = rcc.engineTorque * car.EngineUpgrade * 0.05f;
        brakeModification = rcc.brake * car.BrakeUpgrade * 0.05f;

        DoModification();
    }

    protected virtual void DoModification()
    {
        rcc.steerHelper = steerModification;
        rcc.engineTorque += engineModification;
        rcc.brake += brakeModification;
    }
}
