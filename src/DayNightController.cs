using UnityEngine;

/// <summary>
/// The scene's day and night settings.
/// </summary>
public class DayNightController : MonoBehaviour
{
}
