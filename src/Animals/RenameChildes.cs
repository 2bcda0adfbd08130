/*
 * Editor context-menu tool that renames each direct child to buttonText plus its one-based
 * position, e.g. "Play [1]".
 */
using UnityEngine;


namespace Animals
{
    public class RenameChildes : MonoBehaviour
    {

        public string buttonText;

        [ContextMenu("Rename buttons")]
        public void RenameButtons()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).name = buttonText + " [" + (i + 1) + "]";
            }
        }
    }
}
