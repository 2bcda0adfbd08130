/*
 * Declares an empty component, so adding it to an object adds no behaviour.
 */
using UnityEngine;

public class PlaySoundOnTrigger : MonoBehaviour
{
    
}
