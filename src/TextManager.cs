/*
 * Shows mission messages on a shared text panel and maps a lose reason to the text configured for
 * it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    [SerializeField]
    private GameObject textObject;

    private Text textMessage;

    [Header("For Lose")]
    [SerializeField] LoseInfo[] loseInfos;
    public string on3LoseText;

    void Start()
    {
        textMessage = textObject.GetComponentInChildren<Text>();
    }

    public void ShowText(string text)
    {
        // Null or empty text leaves the panel as it was.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        textObject.SetActive(true);
        textObject.GetComponentInChildren<Text>().text = text;
    }

    public string GetLoseTextByType(LoseType loseType)
    {
        // The first entry with a matching type wins; if none matches, an error is logged and an
        // empty string is returned.
        var loseInfo = loseInfos.FirstOrDefault(x => x.loseType == loseType);
        if (loseInfo == null)
        {
            Debug.LogErrorFormat("GetLoseTextByType cant find -{0}- in loseInfos", loseType);
            return string.Empty;
        }

        return loseInfo.GetText();
    }
}
