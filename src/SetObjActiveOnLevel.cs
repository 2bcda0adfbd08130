/*
 * On Start, when the game regime matches the story flag, activates the object for the current
 * missionLevel and deactivates that level's group of objects. Both arrays are indexed by
 * missionLevel, so each needs an entry for every level it is used on.
 */
using UnityEngine;

public class SetObjActiveOnLevel : MonoBehaviour
{
    public GameObject[] setActiveObj;
    public InactiveObjects[] setInactiveObj;
    public bool story;
    
    /// <summary>
    /// Wrapping the array in a serializable class lets the inspector edit one group of objects per
    /// level, since Unity does not serialize nested arrays directly.
    /// </summary>
    [System.Serializable]
    public class InactiveObjects
    {
        public GameObject[] objects;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // && binds tighter than ||, so this runs for Story with story set, or Career with story
        // cleared. Example: with missionLevel 2, setActiveObj[2] is activated and every object in
        // setInactiveObj[2] is deactivated.
        if (PlayerData.GameRegime == GameRegime.Story && story == true || PlayerData.GameRegime == GameRegime.Career && story == false)
        {
            if (setActiveObj[PlayerData.missionLevel] != null)
            {
                setActiveObj[PlayerData.missionLevel].SetActive(true);
            }
            if (setInactiveObj.Length != 0)
            {
                if (setInactiveObj[PlayerData.missionLevel] != null)
                {
                    GameObject[] objects = setInactiveObj[PlayerData.missionLevel].objects;

                    foreach (GameObject item in objects)
                    {
                        item.SetActive(false);
                    }
                }
            }
        }
    }
}
