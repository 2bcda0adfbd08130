/*
 * Lets the tow vehicle couple to another car. Two Tow trigger tips each track a car tagged
 * CarToEvacuate. Each frame, Update first breaks a joint that should no longer exist, then offers
 * ATTACH while both tips touch the same car. It couples that car through a ConfigurableJoint when
 * the player pressed attach within the last second and three seconds have passed since the last
 * break. Hard impacts also cost 30 seconds of mission time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tow : MonoBehaviour
{
    /// <summary>
    /// Holds the last car that entered this trigger, and is cleared when any such car leaves.
    /// </summary>
    public GameObject carToEvacuate;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CarToEvacuate")
        {
            carToEvacuate = other.gameObject;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "CarToEvacuate")
        {
            carToEvacuate = null;
        }
    }
}

public class TowController : MonoBehaviour
{
    public float uralX;
    public float uralY = 4f;
    public float uralZ = 9f;
    public GameObject carHand;
    [SerializeField]
    private Timer timer;
    public Button attachCar;
    public Tow towTipRight;
    public Tow towTipLeft;
    public Action<string> CarCoupled;
    public Action CarDecoupled;

    public CarEvacuation car;

    ConfigurableJoint joint1;
    ConfigurableJoint joint2;

    RCCCarControllerV2 rcc;

    RCCUIDashboardButton towButton;

    /// <summary>
    /// Seconds since the last penalised impact; a new penalty needs more than 5.
    /// </summary>
    float damageTimer;
    /// <summary>
    /// Seconds since the last joint break; coupling needs more than 3.
    /// </summary>
    float cullDownTimer;

    [SerializeField]
    private Collider towCollider;

    [SerializeField]
    private GameObject towObject;

    Text attachCarText;
    const string ATTACH = "ATTACH";
    const string DETACH = "DETACH";

    void Start()
    {
        // Starting at the thresholds means the first impact and the first coupling are not delayed
        // beyond a single frame.
        damageTimer = 5f;
        cullDownTimer = 3f;
        attachCarText = attachCar.GetComponentInChildren<Text>();
        towButton = towObject.GetComponent<RCCUIDashboardButton>();
        towButton.CarDecouple += () =>
        {
            if(CarDecoupled != null)
                CarDecoupled();
        };
        rcc = gameObject.GetComponent<RCCCarControllerV2>();
    }

    bool canAttach;
    /// <summary>
    /// Opens a one-second window in which Update may couple, so the press need not land on the
    /// frame where the car is in reach.
    /// </summary>
    public void ClickedAttach()
    {
        canAttach = true;
        Invoke("CantBeAttached", 1f);
    }

    void CantBeAttached()
    {
        canAttach = false;
    }

    void Update()
    {
        damageTimer += Time.deltaTime;
        cullDownTimer += Time.deltaTime;

        // Every branch needs an existing joint. It is torn down when towing is off, when its body
        // is gone, or when towing is on but not marked coupled, and the break restarts the
        // cooldown.
        if ((!rcc.towOn && joint1) || (joint1 && joint1.connectedBody == null || (rcc.towOn && !rcc.towCoupled && joint1)))
        {
            if (car != null)
                car = null;
            if (joint1 != null)
                Destroy(joint1);
            cullDownTimer = 0f;
            rcc.towCoupled = false;
            return;
        }

        if(towTipLeft.carToEvacuate != null && (towTipRight.carToEvacuate != null))
        {
            if (joint1 == null || joint1.connectedBody == null)
            {
                // Both tips must touch the same car, so a car caught by only one tip is not
                // offered.
                if (towTipLeft.carToEvacuate == towTipRight.carToEvacuate)
                {
                    attachCar.interactable = true;
                    attachCarText.text = ATTACH;
                    if (cullDownTimer > 3f && canAttach)
                    {
                        canAttach = false;
                        rcc.towCoupled = true;
                        Debug.Log("сцепить");
                        if (joint1 == null)
                        {
                            joint1 = carHand.AddComponent<ConfigurableJoint>();
                        }
                        SetUpJoint(joint1);
                        car = towTipLeft.carToEvacuate.GetComponent<CarEvacuation>();
                        CarCoupled(towTipLeft.carToEvacuate.name);
                    }
                    // Returning keeps the button on ATTACH instead of letting the code below
                    // disable it.
                    return;
                }
            }
        }

        if (rcc.towCoupled)
        {
            attachCar.interactable = true;
            attachCarText.text = DETACH;
        }
        else
        {
            attachCar.interactable = false;
            attachCarText.text = ATTACH;
        }
    }

    private void SetUpJoint(ConfigurableJoint joint)
    {

        // By default the hitch acts as a ball joint: position locked and rotation free about every
        // axis.
        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.yMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;

        joint.angularXMotion = ConfigurableJointMotion.Free;
        joint.angularYMotion = ConfigurableJointMotion.Free;
        joint.angularZMotion = ConfigurableJointMotion.Free;

        joint.axis = Vector3.right;
        joint.autoConfigureConnectedAnchor = false;
        joint.connectedAnchor = new Vector3(0.993f, 3.4f, 7.2f);

        joint.secondaryAxis = Vector3.up;

        // Cars named FullUral, or with HarvesterTo in the name, get their own anchors,
        // spring-damped vertical play, pitch within plus or minus 60 degrees and roll within 5.
        if (towTipLeft.carToEvacuate.GetComponent<Rigidbody>().name == "FullUral")
        {
            joint.connectedAnchor = new Vector3(0, 0.0f, 8.96f);
            joint.anchor = new Vector3(0, -1.99f, 0);
            joint.yMotion = ConfigurableJointMotion.Limited;

            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            JointDrive driv = new JointDrive();
            driv.positionSpring = 50;
            driv.positionDamper = 5;

            joint.yDrive = driv;

            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60f };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60f };
            joint.angularZLimit = new SoftJointLimit() { limit = 5f };
            joint.enablePreprocessing = false;
        }
        else if (towTipLeft.carToEvacuate.GetComponent<Rigidbody>().name.Contains("HarvesterTo"))
        {
            joint.connectedAnchor = new Vector3(0f, 2.34f, 8.2f);

            joint.yMotion = ConfigurableJointMotion.Limited;

            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            JointDrive driv = new JointDrive();
            driv.positionSpring = 50;
            driv.positionDamper = 5;

            joint.yDrive = driv;

            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60f };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60f };
            joint.angularZLimit = new SoftJointLimit() { limit = 5f };
            joint.enablePreprocessing = false;
        }

        Debug.Log(towTipLeft.carToEvacuate.GetComponent<Rigidbody>().name);

        joint.connectedBody = towTipLeft.carToEvacuate.GetComponent<Rigidbody>();
        // The towed body is made non-kinematic so the joint can move it.
        joint.connectedBody.isKinematic = false;
    }


    void OnCollisionEnter(Collision collision)
    {
        // Only impacts with a contact point and a relative speed of at least 7 count.
        if (collision.contacts.Length < 1 || collision.relativeVelocity.magnitude < 7f)
            return;

        if (damageTimer > 5f)
        {
            damageTimer = 0f;
            Debug.Log("Boom");
            if (timer.timerActive)
            {
                // Subtracts 30 seconds but never goes below zero: 45 leaves 15, and 20 leaves 0.
                if (timer.residualTime > 30)
                {
                    timer.residualTime -= 30;
                }
                else
                {
                    Debug.Log("set timer at 0 by TowController");
                    timer.residualTime = 0;
                }

                GameManager.instance.Popup("-30 sec");
            }
        }
    }
}
