/*
 * Reads and replaces the text of one UI Text. Init stores the first instance that calls it in a
 * static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowExactMessage : MonoBehaviour {
    private static ShowExactMessage instance;
    public Text textToChange;

    public void Init()
    {
        if (!instance)
            instance = this;
    }

    public void SetNewText(string text)
    {
        textToChange.text = text;
    }

    public string GetNewText()
    {
        return textToChange.text;
    }
}
