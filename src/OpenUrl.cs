/*
 * Opens the configured link through Application.OpenURL when OpenLink is called.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public string link;
    public void OpenLink() 
    { 
        Application.OpenURL(link); 
    }
}
