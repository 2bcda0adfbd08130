/*
 * Scene singleton for UI sound effects. Instance looks the component up with FindObjectOfType when
 * its cached value is null or destroyed. The play methods send the assigned clips through one
 * AudioSource with PlayOneShot, so overlapping sounds do not cut each other off.
 */
using UnityEngine;

public class TapSound : MonoBehaviour
{
    public static TapSound Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TapSound>();
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    private static TapSound _instance;

    public AudioSource audioSource;
    public AudioClip tap;
    public AudioClip buy;
    public AudioClip upgrade;

    public void PlayTapSound()
    {
        audioSource.PlayOneShot(tap);
    }

    public void PlayBuySound()
    {
        audioSource.PlayOneShot(buy);
    }

    public void PlayUpgradeSound()
    {
        audioSource.PlayOneShot(upgrade);
    }
}
