using UnityEngine;

namespace Animals
{
    /// <summary>
    /// Base of the scene's controllers; MainController hands them out by type.
    /// </summary>
    public abstract class Controller : MonoBehaviour
    {
    }
}
