/*
 * Drives the current mission. SetMission picks a task from the story or career list, places a
 * trigger sphere at its finish point and points an on-screen arrow at it, and entering or leaving
 * that sphere flips correct_zone. It also arms the shared Timer, toggles task objects and shows
 * the description, while separate Init calls set up damage tracking. CompleteMission raises
 * MissionCompleted, which the timers listen to, and unlocks the next level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SphereCollider))]
public class TaskController : MonoBehaviour
{
    public WinScreen win_screen;
    public GameObject lose_screen;
    public TextManager textManager;
    public GameObject gameGUI;

    public Text missionTextOnPause;

    public Transform arrow;

    public Timer timer;

    /// <summary>
    /// True while the player is inside the finish sphere, and from the start when the task has no
    /// zone (radius 0).
    /// </summary>
    public bool correct_zone;

    public Task[] career;

    public Task[] story;

    public Task currentTask;

    public System.Action MissionCompleted;
    public System.Action<ItemType> ItemIncremented;

    /// <summary>
    /// Chosen on every read from the current regime: story mode uses the story list and any other
    /// regime the career list.
    /// </summary>
    private Task[] tasks
    {
        get
        {
            if (PlayerData.GameRegime == GameRegime.storyRegime)
            {
                return story;
            }
            else
            {
                return career;
            }
        }
    }

    private int ID;

    private int currentTreesChoped;
    public int CurrentTreesChoped
    {
        get { return currentTreesChoped; }
        set { currentTreesChoped = value; }
    }

    private int currentTreeDelivered;
    public int CurrentTreeDelivered
    {
        get { return currentTreeDelivered; }
        set { currentTreeDelivered = value; }
    }

    private int currentLogInCar;
    public int CurrentLogInCar
    {
        get { return currentLogInCar; }
        set { currentLogInCar = value; }
    }

    /// <summary>
    /// Scratch copy, because a Transform's eulerAngles must be read, edited and assigned back as a
    /// whole.
    /// </summary>
    private Vector3 tmpVect3 = new Vector3();

    /// <summary>
    /// SetMission runs first so currentTask is set; the arrow coroutine starts only when the task
    /// has a finish point and a nonzero radius.
    /// </summary>
    public void Init()
    {
        SetMission(PlayerData.missionLevel);
        if(currentTask.finishPosition != null && currentTask.radius != 0)
            StartCoroutine(CrUpdateArrow());
    }

    /// <summary>
    /// Moves the trigger sphere, and with it the arrow's target, without changing its radius.
    /// </summary>
    public void SetNewTarget(Transform target, MonoBehaviour sender)
    {
        if (target)
            transform.position = target.position;
        else
            Debug.LogErrorFormat("set target is null; sender={0}", sender);
    }

    IEnumerator CrUpdateArrow()
    {
        // Runs every frame while the task keeps a zone; the arrow faces the sphere centre, but its
        // pitch is pinned at 60 degrees.
        while (currentTask.radius != 0)
        {
            arrow.LookAt(transform);
            tmpVect3 = arrow.eulerAngles;
            tmpVect3.x = 60f;
            arrow.eulerAngles = tmpVect3;
            yield return null;
        }
    }

    public void SetMission(int id)
    {
        // Mission numbers are 1-based, so mission 1 reads tasks[0].
        id--;
        currentTask = tasks[id];
        ID = id;
        // A radius of 0 means no destination: the sphere is disabled and the zone counts as
        // reached from the start.
        if(currentTask.radius == 0)
        {
            GetComponent<SphereCollider>().enabled = false;
            correct_zone = true;
            if (arrow != null)
                arrow.gameObject.SetActive(false);
        }
        else
        {
            GetComponent<SphereCollider>().enabled = true;
            arrow.gameObject.SetActive(true);

            if (currentTask.finishPosition != null)
                transform.position = currentTask.finishPosition.position;
            GetComponent<SphereCollider>().radius = currentTask.radius;
            Debug.Log(currentTask.radius);

            correct_zone = false;
        }


        missionTextOnPause.text = currentTask.description;

        SetTimer();

        foreach (GameObject obj in currentTask.setObjectsActiveForTask.objects)
        {
            obj.SetActive(true);
        }

        foreach (GameObject obj in currentTask.setObjectsInactiveForTask.objects)
        {
            obj.SetActive(false);
        }

        // Descriptions hold a literal backslash-n, which is turned into a real line break for
        // display.
        textManager.ShowText(missionTextOnPause.text.Replace("\\n", "\n"));
    }

    void SetTimer()
    {
        if(currentTask.isNeedTimer == false)
        {
            timer.TurnOff();
        }
        else
        {
            // The countdown is only armed here; it runs once ReversTimer.OnTimerEnd fires.
            timer.SetCountDown(currentTask.timeForMission);

            // Clearing the delegate first leaves only this handler, so the countdown starts once
            // even after repeated SetMission calls.
            ReversTimer.OnTimerEnd = null;
            ReversTimer.OnTimerEnd += () =>
            {
                timer.StartCountDown();
            };
        }
    }

    public void InitDamage()
    {
        SetDamage();
    }

    private void SetDamage()
    {
        DamageController damageController = GameManager.instance.damageController;
        // Non-delicate tasks switch damage tracking off; delicate ones pass damageCount to the
        // damage controller as its collision count before Init.
        if (currentTask.isDelicateCargo == false)
        {
            damageController.Deactivate();
        }
        else
        {
            damageController.collisionsCount = currentTask.damageCount;
            damageController.Init();
        }
    }

    public void InitWeather()
    {
        SetWeather();
    }

    void SetWeather()
    {
    }

    public void InitDayNight()
    {
        SetDayNight();
    }

    void SetDayNight()
    {
    }

    public void AddGold(int reward)
    {
        PlayerData.Gold += reward;
    }

    void OnTriggerEnter(Collider col)
    {
        // Only a collider tagged Player changes the zone state.
        if (col.tag != "Player")
            return;

        correct_zone = true;
        arrow.gameObject.SetActive(false);
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag != "Player")
            return;

        correct_zone = false;
        arrow.gameObject.SetActive(true);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1,0,0,0.5f);
        // Editor preview: a half-transparent red sphere of the task radius at the zone centre.
        Gizmos.DrawSphere(transform.position, currentTask.radius);
    }

    public void CompleteMission()
    {
        MissionCompleted();

        // The next level unlocks only when the player is on the highest unlocked level and it is
        // not the last one; mission 5 with highest 5 of 10 raises highest to 6 and saves.
        if (PlayerData.missionLevel == PlayerData.HighestLevel && PlayerData.missionLevel < PlayerData.allLevelCount)
        {
            PlayerData.HighestLevel++;
            PlayerData.instance.SaveData();
        }

        AudioManager.instance.PlaySound("win");
        GameManager.instance.commonGUI.SetActive(false);
    }

    /// <summary>
    /// Reset count: log in car, tree chopped, tree delivered
    /// </summary>
    public void ResetTaskCounters()
    {
        CurrentLogInCar = 0;
        CurrentTreeDelivered = 0;
        CurrentTreesChoped = 0;
    }

    public void IncrementItem(ItemType item, int quantity = 1)
    {
        switch (item)
        {
            case ItemType.Default:
                break;
            case ItemType.No:
                break;
            default:
                break;
        }
    }
}

[System.Serializable]
public class Task
{
    public Transform startPosition;
    public Transform finishPosition;
    /// <summary>
    /// Radius of the finish sphere; 0 means the task has no destination zone.
    /// </summary>
    [Tooltip("set not 0 pls")]
    public float radius;
    public int reward;

    public string description;

    public int quantityActionRequired;

    public bool rain;
    public bool night;

    [Header("For Story Mode")]
    public CarType carType;

    [Header("For Delivery Task")]
    public ItemType actionRequired;

    [Header("For Set Time For Task")]
    public bool isNeedTimer;
    public float timeForMission;

    [Header("For Set Delicate Task")]
    public bool isDelicateCargo;
    public int damageCount;

    [Header("For Set Objects At Start Task")]
    public ObjectSet setObjectsActiveForTask;
    public ObjectSet setObjectsInactiveForTask;
    public ObjectSet setObjectsInactiveAfterTask;
    public ObjectSet setObjectsActiveAfterTask;
}

[System.Serializable]
public class ObjectSet
{
    public GameObject[] objects;
}
