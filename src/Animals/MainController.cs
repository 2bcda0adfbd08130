using UnityEngine;

namespace Animals
{
    /// <summary>
    /// Gives the scene's controllers, which sit under its object. Found lazily, so it answers
    /// whatever order the scene's objects wake in.
    /// </summary>
    public class MainController : MonoBehaviour
    {
        private static MainController _instance;

        public static MainController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<MainController>();
                }
                return _instance;
            }
        }

        public T GetController<T>() where T : Controller
        {
            return GetComponentInChildren<T>();
        }
    }
}
