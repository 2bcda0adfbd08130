/*
 * Offers a task when the player drives into its trigger, unless the mission is blocked. Listeners
 * of TaskCanBeStarted receive this giver. ResetTask clears the block again after a 300-second
 * wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskGiver : MonoBehaviour
{
    public Task task;
    
    public event System.Action<TaskGiver> TaskCanBeStarted;

    public bool BlockMission { get; set; }


    private void Start()
    {
        BlockMission = false;
        // Hides the giver for the whole scene when the current car's type differs from the car
        // type the task needs.
        if (PlayerData.instance.GetCurrentCar().type != task.carType)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && !BlockMission)
        {
            TaskCanBeStarted?.Invoke(this);
        }
    }

    public void ResetTask()
    {
        StartCoroutine(SetBlockOff());
    }
    
    /// <summary>
    /// WaitForSeconds counts scaled time, and the coroutine stops if this object is disabled before
    /// the wait ends, leaving the block in place.
    /// </summary>
    IEnumerator SetBlockOff()
    {
        
        yield return new WaitForSeconds(300f);
        BlockMission = false;
    }
}
