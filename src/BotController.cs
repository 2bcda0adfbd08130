using UnityEngine;

/// <summary>
/// The scene's bot cars; Init switches them on.
/// </summary>
public class BotController : MonoBehaviour
{
    public GameObject[] bots;

    public void Init()
    {
        foreach (var bot in bots)
        {
            bot.SetActive(true);
        }
    }
}
