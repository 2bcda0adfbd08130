using UnityEngine;

/// <summary>
/// A car of the game scene, on the car's own object. GameManager switches on and places the view
/// of the chosen car and enables its controller.
/// </summary>
public class CarView : MonoBehaviour
{
    public GameObject view;
    public CarType type;
    public RCCCarControllerV2 carController;

    [Header("Cargo")]
    public GameObject logs;
    public GameObject barrels;
}
