using UnityEngine;

/// <summary>
/// Plays the game's named sounds: one-shot sounds, and one clip at a time on a source of its own.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource soundSource;
    public AudioSource clipSource;
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
    }

    AudioClip GetClip(string name)
    {
        foreach (var clip in clips)
        {
            if (clip.name == name)
                return clip;
        }
        Debug.LogErrorFormat("AudioManager has no clip -{0}-", name);
        return null;
    }

    public void PlaySound(string name)
    {
        soundSource.PlayOneShot(GetClip(name));
    }

    /// <summary>
    /// Replaces the clip on the clip source, so only one such clip plays at a time.
    /// </summary>
    public void PlaySoundClip(string name, bool loop)
    {
        clipSource.clip = GetClip(name);
        clipSource.loop = loop;
        clipSource.Play();
    }

    public void StopSoundClip()
    {
        clipSource.Stop();
    }
}
