/*
 * Exposes a Button field, nextButton, for scene wiring.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideNextButton : MonoBehaviour
{
    public Button nextButton;
	
    public void OnEnable()
    {
    }
}
