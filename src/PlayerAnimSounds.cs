/*
 * Plays the "hydraulic" clip through the shared AudioManager and stops it again; the play call
 * stops the current clip first.
 */
using UnityEngine;

public class PlayerAnimSounds : MonoBehaviour
{
    public void PlayTowSound()
    {
        AudioManager.instance.StopSoundClip();
        AudioManager.instance.PlaySoundClip("hydraulic", true);
    }

    public void StopTowSound()
    {
        AudioManager.instance.StopSoundClip();
    }
}
